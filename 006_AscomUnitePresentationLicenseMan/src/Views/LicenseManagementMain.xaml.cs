using System.Windows.Controls;
using System.Windows.Input;
using Prism.Events;
using Prism.Regions;
using System.ComponentModel.Composition;
using Ascom.Unite.Presentation.Common.CompositeEvents;
using Ascom.Unite.Presentation.LicenseManagement.ViewModels;
using Ascom.Unite.Presentation.Events;

namespace Ascom.Unite.Presentation.LicenseManagement.Views
{
    /// <summary>
    /// Interaction logic for LicenceManagementMain.xaml
    /// </summary>
    [ViewExport("LicenseManagementMain")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class LicenseManagementMain : UserControl
    {
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="LicenseManagementMain"/> class.
        /// </summary>
        public LicenseManagementMain()
        {
            InitializeComponent();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the ViewModel.
        /// </summary>
        /// <value>
        /// The ViewModel.
        /// </value>
        [Import]
        public LicenseManagementMainViewModel ViewModel
        {
            // Returns null while the data context is unset or holds another type.
            get
            {
                return DataContext as LicenseManagementMainViewModel;
            }

            set
            {
                DataContext = value;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Handles the PreviewMouseWheel event of the ScrollViewer control.
        /// This solves a problem with the combination of ScrollViewer and a WPF DataGrid, where normal scrolling doesn't work.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseWheelEventArgs"/> instance containing the event data.</param>
        private void ScrollViewerPreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Only wired to a ScrollViewer in the XAML, so the cast holds.
            var scrollViewer = (ScrollViewer)sender;
            // Wheel delta is positive when scrolling up, so subtracting it moves the content up;
            // one notch of 120 shifts by 120 pixels.
            scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset - e.Delta);
            // Marking the event handled stops the inner DataGrid from swallowing the wheel, which
            // otherwise blocks scrolling of the outer viewer.
            e.Handled = true;
        }
        #endregion
    }
}
