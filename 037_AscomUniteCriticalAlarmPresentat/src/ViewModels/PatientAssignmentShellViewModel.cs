/*
 * Shell view model for patient assignment that adds a command to open staff scheduling, enabled
 * only by a widget claim in the current user's identity.
 */
using Ascom.Unite.CriticalAlarm.Presentation.WorkShift.Models;
using Prism.Commands;
using Prism.Events;
using Prism.Regions;
using System;
using System.ComponentModel.Composition;
using System.Linq;
using Ascom.Unite.Presentation.Facades;

namespace Ascom.Unite.CriticalAlarm.Presentation.WorkShift.ViewModels
{
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class PatientAssignmentShellViewModel : WorkShiftShellViewModel
    {
        [ImportingConstructor]
        public PatientAssignmentShellViewModel(
            IRegionManager regionManager,
            IEventAggregator eventAggregator) : base(eventAggregator)
        {
            // Read once at construction, so the command's CanExecute keeps this value for the life
            // of the shared instance.
            var userHasManageStaffWidgetClaim = ClaimsIdentitySessionManager.Current.User.ClaimsIdentity.Claims.Any(item =>
                item.Type == "http://ascom.com/unite/claims/widget" && item.Value == "ManageStaff");

            NavigateToSchedulingCommand = new DelegateCommand(() =>
            {
                // Passes the injected region manager and event aggregator on to the navigation
                // helper.
                Navigator.NavigateToStaffScheduling(regionManager, eventAggregator);
            },
                () => userHasManageStaffWidgetClaim);
        }

        /// <summary>
        ///     Navigates to the staff scheduling screen
        /// </summary>
        public DelegateCommand NavigateToSchedulingCommand { get; private set; }
    }
}
