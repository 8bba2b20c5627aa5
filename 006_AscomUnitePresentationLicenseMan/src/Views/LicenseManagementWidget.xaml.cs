using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using Ascom.Unite.Presentation.LicenseManagement.ViewModels;

namespace Ascom.Unite.Presentation.LicenseManagement.Views
{
    /// <summary>
    /// Interaction logic for LicenseManagementWidget.xaml
    /// </summary>
    [ViewExport(RegionName = "ApplicationPopupWidgetRegion"), ClaimsAware("urn:claim:unite/service", "Licensing")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class LicenseManagementWidget : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LicenseManagementWidget"/> class.
        /// </summary>
        public LicenseManagementWidget()
        {
            InitializeComponent();
        }

        [Import]
        public LicenseManagementWidgetViewModel ViewModel
        {
            get
            {
                return DataContext as LicenseManagementWidgetViewModel;
            }

            set
            {
                DataContext = value;
                // ViewModel is read back from DataContext, so this must follow the assignment
                // above or the command would be taken from a null view model.
                LicenseButton.Command = ViewModel.NavigateCommand;
                // The button is only shown once a view model and its command are in place.
                Enable();
            }
        }

        #region Widget members
        /// <summary>
        /// Focus is not supported for this widget.
        /// </summary>
        /// <param name="state">The requested focus state.</param>
        public void SetFocus(bool state)
        {
        }

        /// <summary>
        /// Make widget visible
        /// </summary>
        public void Enable()
        {
            // Visibility is never reset here, so once enabled the button stays visible.
            LicenseButton.Visibility = Visibility.Visible;
        }
        #endregion
    }
}
