/*
 * Dashboard widget for the assignment report, exported as a single shared instance into
 * "ApplicationWidgetRegion" with sort hint "5001" and tagged with a claim and a license
 * requirement. MEF imports its view model, which is kept only as the DataContext.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using Ascom.AssignmentReport.Presentation.Module.WPF.ViewModels;
using Ascom.Unite.Presentation;
using Prism.Regions;

namespace Ascom.AssignmentReport.Presentation.Module.WPF.Views
{
    [ViewExport(RegionName = "ApplicationWidgetRegion")]
    [ViewSortHint("5001")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    [ClaimsAware("urn:claim:unite/service", "UserAssignmentRead")]
    [LicenseAware("46", "nUnitsStaffAlloc")]
    public partial class AssignmentReportWidget : UserControl
    {
        public AssignmentReportWidget()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the view model.
        /// </summary>
        /// <value>The view model.</value>
        [Import]
        public AssignmentReportWidgetViewModel ViewModel
        {
            get
            {
                // Yields null until the import has set a DataContext of the matching type.
                return DataContext as AssignmentReportWidgetViewModel;
            }

            set
            {
                DataContext = value;
            }
        }
    }
}
