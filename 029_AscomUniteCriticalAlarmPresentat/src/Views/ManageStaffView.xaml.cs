using System.ComponentModel.Composition;
using System.Windows.Controls;
using Ascom.Unite.CriticalAlarm.Presentation.ManageStaff.ViewModels;
using Ascom.Unite.Presentation;

namespace Ascom.Unite.CriticalAlarm.Presentation.ManageStaff.Views
{
    /// <summary>
    /// The staff scheduling page placed in the ManageStaffShell's content region: the shift's
    /// staff next to the unit's users and devices that are dragged onto it.
    /// </summary>
    [ViewExport("ManageStaffView")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class ManageStaffView : UserControl
    {
        public ManageStaffView()
        {
            InitializeComponent();
        }

        [Import]
        public ManageStaffViewModel ViewModel
        {
            get => DataContext as ManageStaffViewModel;
            set => DataContext = value;
        }
    }
}
