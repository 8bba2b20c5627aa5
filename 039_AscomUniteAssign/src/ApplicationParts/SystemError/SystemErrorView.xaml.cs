/*
 * Hosts the system error display and sets a new SystemErrorViewModel as its DataContext.
 */
using System.Windows.Controls;

namespace Ascom.Unite.Assign.ApplicationParts.SystemError
{
    public partial class SystemErrorView : UserControl
    {
        public SystemErrorView()
        {
            InitializeComponent();
            ViewModel = new SystemErrorViewModel();
        }

        public SystemErrorViewModel ViewModel
        {
            // Returns null if DataContext holds some other type.
            get => DataContext as SystemErrorViewModel;
            set => DataContext = value;
        }
    }
}
