/*
 * Tests a unit's two status notification settings view models, each built with a null argument and
 * fed role lists directly. The system one offers only dual-mode receiver roles and preselects the
 * ones flagged as system receivers. When mobile devices are on, it blocks saving until enough
 * receivers are chosen. The shift one keeps an unsaved receiver choice across reloads unless a
 * chosen role disappears, and it needs a non-blank message template to save.
 */
using System.Linq;
using Ascom.Unite.CriticalAlarm.Presentation.WorkShift.ViewModels.Settings.StatusNotifications;
using Ascom.Unite.Presentation.Facades.Models;
using Xunit;

namespace Part028.Tests
{
    // The status notification settings of a unit, as the settings screen's status tab shows them
    // (the shell view model they save through needs WPF, so they are built without it).
    public class StatusNotificationTests
    {
        /// <summary>
        /// Role builds a role named "Role " plus its id, with both receiver flags off unless a
        /// caller sets them.
        /// </summary>
        private static AssignmentRoleModel Role(int id, AssignmentRoleTypeEnumModel type, bool systemReceiver = false, bool shiftReceiver = false) =>
            new AssignmentRoleModel { Id = id, Name = "Role " + id, AssignmentRoleType = type, IsSystemStatusNotificationReceiver = systemReceiver, IsShiftStatusNotificationReceiver = shiftReceiver };

        [Fact]
        public void MobileSystemStatusNotificationsNeedTheMinimumNumberOfDualModeReceivers()
        {
            var system = new SystemStatusNotificationsViewModel(null);
            system.LoadAssignmentRoles(new[]
            {
                Role(1, AssignmentRoleTypeEnumModel.DualModeNotificationReceiver, systemReceiver: true),
                Role(2, AssignmentRoleTypeEnumModel.DualModeNotificationReceiver),
                Role(3, AssignmentRoleTypeEnumModel.DualModeNotificationReceiver),
                Role(4, AssignmentRoleTypeEnumModel.Location),
            });

            // Only dual-mode receiver roles are offered; the saved receiver starts selected.
            Assert.Equal(new[] { 1, 2, 3 }, system.SystemStatusReceivers.Select(role => role.Id));
            Assert.Equal(new[] { 1 }, system.SelectedSystemStatusReceivers);

            system.UseMobileDevicesForSystemStatusNotifications = true;
            // With one role selected and MinAssignedReceivers at 3, the message reads "1/3
            // receivers defined." and Save is disabled.
            system.MinAssignedReceivers = 3;
            system.NotifyIfLessThan = 2;
            Assert.Equal("1/3 receivers defined.", system.StatusNotificationsSelectErrorMessage);
            Assert.False(system.SaveCommand.CanExecute());

            system.SelectedSystemStatusReceivers.Add(2);
            system.SelectedSystemStatusReceivers.Add(3);
            // With three selected, the minimum is met: the message clears to null and Save is
            // enabled.
            Assert.Null(system.StatusNotificationsSelectErrorMessage);
            Assert.True(system.SaveCommand.CanExecute());

            // Cancel goes back to the loaded receivers and settings.
            system.CancelCommand.Execute();
            // Cancel restores the loaded state, with only role 1 selected, mobile devices off and
            // no unsaved changes.
            Assert.Equal(new[] { 1 }, system.SelectedSystemStatusReceivers);
            Assert.False(system.UseMobileDevicesForSystemStatusNotifications);
            Assert.False(system.IsDirty);
        }

        [Fact]
        public void AReceiverFlagOnARoleOfAnotherTypeLeavesTheSystemSettingsUnedited()
        {
            var system = new SystemStatusNotificationsViewModel(null);
            system.LoadAssignmentRoles(new[]
            {
                Role(1, AssignmentRoleTypeEnumModel.DualModeNotificationReceiver, systemReceiver: true),
                Role(4, AssignmentRoleTypeEnumModel.Location, systemReceiver: true),
            });

            // Role 4 carries the flag but is a Location role, so it is neither offered nor
            // selected, and the load does not count as an edit.
            Assert.Equal(new[] { 1 }, system.SelectedSystemStatusReceivers);
            Assert.False(system.IsDirty);
        }

        [Fact]
        public void AnEditedShiftReceiverChoiceSurvivesAReloadUnlessItsRoleIsGone()
        {
            var shift = new ShiftStatusNotificationsViewModel(null);
            var nurse = Role(1, AssignmentRoleTypeEnumModel.Unit, shiftReceiver: true);
            var porter = Role(2, AssignmentRoleTypeEnumModel.Unit);
            // LoadAssignmentRoles returns false here and on the next reload. It returns true
            // further down, where a reload throws away an edited choice.
            Assert.False(shift.LoadAssignmentRoles(new[] { nurse, porter }));
            shift.StatusMessageTemplate = "Shift {0} started";
            // A non-blank template is enough to enable Save, with the saved receiver, role 1,
            // selected.
            Assert.True(shift.SaveCommand.CanExecute());

            shift.SelectedShiftStatusReceivers.Add(2);
            // Adding role 3 removes none of the chosen roles, so the edited choice of 1 and 2 is
            // kept.
            Assert.False(shift.LoadAssignmentRoles(new[] { nurse, porter, Role(3, AssignmentRoleTypeEnumModel.Unit) }));
            Assert.Equal(new[] { 1, 2 }, shift.SelectedShiftStatusReceivers);

            // The chosen porter role is deleted elsewhere: the edit is dropped for the saved choice.
            Assert.True(shift.LoadAssignmentRoles(new[] { nurse }));
            Assert.Equal(new[] { 1 }, shift.SelectedShiftStatusReceivers);

            // A template of only whitespace counts as empty and disables Save again.
            shift.StatusMessageTemplate = " ";
            Assert.False(shift.SaveCommand.CanExecute());
        }
    }
}
