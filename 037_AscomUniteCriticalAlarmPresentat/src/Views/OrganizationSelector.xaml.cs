/*
 * Code-behind for the organization selector, exported into "OrganizationSelectorRegion" as a
 * shared part. It is tagged with the manage-staff and patient-assignment claims. MEF-injected view
 * model becomes its DataContext.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using Ascom.Unite.CriticalAlarm.Presentation.WorkShift.ViewModels;
using Ascom.Unite.Presentation;

namespace Ascom.Unite.CriticalAlarm.Presentation.WorkShift.Views
{
    [ViewExport(RegionName = "OrganizationSelectorRegion")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    [ClaimsAware(WorkShiftWidgetConstants.ClaimType, WorkShiftWidgetConstants.ManageStaffClaim)]
    [ClaimsAware(WorkShiftWidgetConstants.ClaimType, WorkShiftWidgetConstants.PatientAssignmentClaim)]
    public partial class OrganizationSelector
    {
	    public OrganizationSelector()
	    {
		    InitializeComponent();
	    }

	    private void UnitSelector_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        [Import]
        public OrganizationSelectorViewModel ViewModel
        {
            // Returns null if DataContext holds another type.
            get { return DataContext as OrganizationSelectorViewModel; }
            set { DataContext = value; }
        }
    }
}
