using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using Ascom.Unite.Presentation.SystemSetup.ViewModels;

namespace Ascom.Unite.Presentation.SystemSetup.Views
{
    /// <summary>
    ///     Interaction logic for DeviceShell.xaml
    /// </summary>
    [ViewExport("DeviceShell")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class DeviceShell
    {
        #region Constructors

        /// <summary>
        ///     Initializes a new instance of the DeviceShell class.
        /// </summary>
        public DeviceShell()
        {
            // Loads the markup; the view model comes in later by MEF property import.
            InitializeComponent();
        }
        #endregion
        #region Properties

        /// <summary>
        ///     Gets or sets the DataContext for the view.
        /// </summary>
        [Import]
        public DeviceShellViewModel ViewModel
        {
            get => DataContext as DeviceShellViewModel;

            set => DataContext = value;
        }
        #endregion
        /// <summary>
        /// This handler is hooked to the ContentControl's Loaded event in XAML and does nothing.
        /// </summary>
        private void FrameworkElement_OnLoaded(object sender, RoutedEventArgs e)
        {
        }
    }
}
