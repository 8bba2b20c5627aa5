using System.ComponentModel.Composition;

using Ascom.Unite.Presentation.Common.Attributes;
using Ascom.Unite.Presentation.SystemSetup.ViewModels;

namespace Ascom.Unite.Presentation.SystemSetup.Views
{
    /// <summary>Interaction logic for SystemSetupShell.xaml</summary>
    [ViewExport("SystemSetupShell")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class SystemSetupShell
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SystemSetupShell"/> class.
        /// </summary>
        public SystemSetupShell()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Holds the reference to the view model.
        /// </summary>
        [Import]
        public SystemSetupShellViewModel ViewModel
        {
            // MEF sets this import; assigning it makes the shared shell view model the DataContext
            // for the whole setup shell.
            get { return DataContext as SystemSetupShellViewModel; }
            set { DataContext = value; }
        }
    }
}
