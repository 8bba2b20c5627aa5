/*
 * MEF-exported shared view model for the staff-scheduling shell; it adds a command that switches
 * to the staff-assignment screen through Navigator, reusing the injected region manager and event
 * aggregator.
 */
using System.ComponentModel.Composition;
using Ascom.Unite.Presentation;
using Ascom.Unite.Presentation.ViewModels;
using Prism.Commands;
using Prism.Events;
using Ascom.Unite.CriticalAlarm.Presentation.WorkShift.Models;
using Prism.Regions;

namespace Ascom.Unite.CriticalAlarm.Presentation.WorkShift.ViewModels
{
	[Export]
	[PartCreationPolicy(CreationPolicy.Shared)]
	public class ManageStaffShellViewModel : WorkShiftShellViewModel
	{
		[ImportingConstructor]
		public ManageStaffShellViewModel(IRegionManager regionManager, IEventAggregator eventAggregator) : base(eventAggregator)
		{
			// The lambda captures the constructor arguments, so the command needs no fields.
			NavigateToAssignmentCommand = new DelegateCommand(() => Navigator.NavigateToStaffAssignment(regionManager, eventAggregator));
		}

		public DelegateCommand NavigateToAssignmentCommand { get; private set; }
	}
}
