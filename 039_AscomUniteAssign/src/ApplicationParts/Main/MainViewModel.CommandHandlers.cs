/*
 * Handles the main view's commands and refresh events: reloading work shifts when the shift
 * selector signals a change, saving and activating assignments, assigning and clearing staff on
 * role assignments, undo, and copying, adding and deleting assignment rows. Most of the editing
 * handlers record the touched assignments in assignmentHistory before they change them, so that
 * undo can restore the earlier values. After a change they set AssignmentsChanged and then
 * recompute HasInvalidAssignments, the staff invalid/assigned state and the assignment counts.
 * SelectedStaff takes precedence over SelectedDevice as the source of what gets assigned. When
 * userCanOnlyHandleItself is set, the bulk and replace handlers do nothing, and single edits skip
 * assignments held by someone else.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ascom.Unite.Assign.ApplicationParts.StaffOverview;
using Ascom.Unite.Assign.ApplicationParts.StaffSelector;
using Ascom.Unite.Assign.Controls;
using Ascom.Unite.Assign.LocalizedResources;
using Ascom.Unite.Assign.Models;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.DataContracts.Notification;
using Ascom.Unite.UtilityLibrary.Extensions;
using Prism.Commands;

namespace Ascom.Unite.Assign.ApplicationParts.Main
{
    public partial class MainViewModel
    {
        /// <summary>
        /// Event handler for the refresh manager. Every reason, including ones the switch does not
        /// list, ends in the same reload: the phone names are cleared, the change flags are reset,
        /// work shifts are loaded and then assignments are refreshed, with IsLoading true across
        /// both awaits.
        /// </summary>
        private async void OnShiftSelectorRefresh(object sender, RefreshReason reason)
        {
            // A refresh that arrives while a warning dialog from an earlier refresh is open is
            // dropped here, because the earlier call is already about to reload.
            if (IsSomeoneWaitingInOnShiftSelectorRefresh())
            {
                return;
            }

            // Show a dialog when the user list changes and (try to) block loading workshifts until this dialog is closed.
            // Because changed users might cause duplicates (but this is not blocked at the moment).
            switch (reason)
            {
                case RefreshReason.EventLocationRelationChanges:
                    // The waiting flag is raised only for the time of the dialog call and lowered
                    // before the reload starts.
                    SetWaitingInOnShiftSelectorRefresh(true);
                    this.ShellViewModel.ShowInformationDialog(Strings.MainView_EventsUpdated_Title,
                                                              Strings.MainView_EventsUpdated_Message,
                                                              FeedbackKind.Warning);
                    SetWaitingInOnShiftSelectorRefresh(false);
                    break;
                case RefreshReason.WorkShiftChanges:
                    SetWaitingInOnShiftSelectorRefresh(true);
                    this.ShellViewModel.ShowInformationDialog(Strings.MainView_ShiftsUpdated_Title,
                                                              Strings.MainView_ShiftsUpdated_Message,
                                                              FeedbackKind.Warning);
                    SetWaitingInOnShiftSelectorRefresh(false);
                    break;
                case RefreshReason.WorkShiftActivation:
                    SetWaitingInOnShiftSelectorRefresh(true);
                    this.ShellViewModel.ShowInformationDialog(Strings.MainView_ShiftsActivated_Title,
                                                              Strings.MainView_ShiftsActivated_Message,
                                                              FeedbackKind.Warning);
                    SetWaitingInOnShiftSelectorRefresh(false);
                    break;
                case RefreshReason.RoleChanges:
                    SetWaitingInOnShiftSelectorRefresh(true);
                    this.ShellViewModel.ShowInformationDialog(Strings.MainView_RolesUpdated_Title,
                                                              Strings.MainView_RolesUpdated_Message,
                                                              FeedbackKind.Warning);
                    SetWaitingInOnShiftSelectorRefresh(false);
                    break;
            }

            // The phone names should be reloaded when the current context changes,
            // which will happen whenever this method runs.
            PhoneChangeNames = null;

            // Pending edits are discarded by the reload, so all three change flags start over as
            // false.
            WorkShiftPartiallyActivated = WorkShiftChanged = AssignmentsChanged = false;
            IsLoading = true;

            // Assignments are refreshed only after the work shifts are loaded, because the
            // assignments belong to the shift being loaded.
            await LoadWorkShifts();
            await RefreshAssignments(false);

            IsLoading = false;
        }

        /// <summary>
        /// Reads the flag under refreshLock, because the refresh event may be raised while another
        /// refresh is still showing its dialog.
        /// </summary>
        private bool IsSomeoneWaitingInOnShiftSelectorRefresh()
        {
            lock (refreshLock)
            {
                return waitingInOnShiftSelectorRefresh;
            }
        }

        /// <summary>
        /// Writes the flag under the same refreshLock that the reader uses.
        /// </summary>
        private void SetWaitingInOnShiftSelectorRefresh(bool value)
        {
            lock (refreshLock)
            {
                waitingInOnShiftSelectorRefresh = value;
            }
        }

        /// <summary>
        /// Detaches this view model from the refresh manager and from every facade event it
        /// handles.
        /// </summary>
        private void StopListeningForModelChanges()
        {
            // With no refresh manager there is nothing to detach, and the facade subscriptions
            // below are also left as they are.
            if (refreshManager == null)
            {
                return;
            }

            // The manager is reset before its handlers are removed, and then the field is set to
            // null so a second call returns early.
            refreshManager.Reset();
            refreshManager.ShiftSelectorRefresh -= OnShiftSelectorRefresh;
            refreshManager.AssignmentsAndLocationsRefresh -= OnAssignmentsAndLocationsRefresh;
            refreshManager = null;

            UniteFacade.Users.Refreshed -= OnUsersRefreshed;
            UniteFacade.DeviceAddresses.Refreshed -= OnDeviceAddressesRefreshed;
            UniteFacade.DeviceAddresses.UserDeviceConnected -= OnUserDeviceConnected;
            UniteFacade.DeviceAddresses.UserDeviceDisconnected -= OnUserDeviceDisconnected;
            UniteFacade.RtlsBadges.Refreshed -= OnRtlsBadgesRefreshed;
            UniteFacade.WorkShifts.Refreshed -= OnWorkShiftsRefreshed;
            UniteFacade.WorkShifts.WorkShiftActivated -= OnWorkShiftActivated;
            UniteFacade.Locations.Refreshed -= OnLocationsRefreshed;
            UniteFacade.Locations.LocationSwingUpdated -= OnLocationSwingUpdated;
            UniteFacade.Locations.HiddenLocationsUpdated -= OnHiddenLocationsUpdated;
            UniteFacade.AssignmentRoles.Refreshed -= OnAssignmentRolesRefreshed;
            UniteFacade.Events.Refreshed -= OnEventsRefreshed;
            UniteFacade.Events.EventLocationRelationsUpdated -= OnEventLocationRelationsRefreshed;
        }

        /// <summary>
        /// Persists the selected work shift's edits with two facade calls in sequence, first the
        /// work-shift assignments and then the user assignments.
        /// </summary>
        private async Task DoSave()
        {
            WorkShiftAssignmentModel[] workShiftAssignments = GetWorkShiftAssignments();
            UserAssignmentLiteModel[] userAssignments = GetUserAssignments();
            // The location ids of the current unit's organization are passed along with the user
            // assignments, which limits that save to those locations.
            var locations = await UniteFacade.Locations.GetLocationsByOrganization(ShellViewModel.CurrentUnit.Id);
            var locationIds = locations.Select(loc => loc.Id).ToArray();

            // Save to database.
            await UniteFacade.WorkShiftAssignments.SetWorkShiftAssignments(SelectedWorkShift.Id, workShiftAssignments);
            await UniteFacade.UserAssignments.SetUserAssignments(SelectedWorkShift.Id, userAssignments, locationIds);
        }

        /// <summary>
        /// Activates the shift's user assignments first and then its badge assignments for the
        /// current site, waiting for each call to finish.
        /// </summary>
        private async Task DoActivation(WorkShiftModel workShift)
        {
            // Activates link in the database if they are currently changed
            await UniteFacade.UserAssignments.ActivateUserAssignments(workShift);
            await UniteFacade.RtlsBadges.ActivateBadgeAssignments(workShift, UniteFacade.CurrentSite);
        }

        /// <summary>
        /// Applies the device and badge choices made in the staff overview dialog to the staff list
        /// and to their assignments.
        /// </summary>
        private void DoOpenStaffOverview()
        {
            StaffOverviewViewModel model = ShellViewModel.ShowStaffOverviewDialog(Staff);
            // When the dialog is cancelled, no assignment changes and no flags are set.
            if (model.WasCanceled)
            {
                return;
            }

            foreach (UserDeviceBadgeModel userDeviceBadge in model.Staff)
            {
                // Entries whose device and badge are both unchanged are skipped.
                if (!userDeviceBadge.IsDeviceChanged && !userDeviceBadge.IsBadgeChanged)
                {
                    continue;
                }

                // Entries are matched to the staff list by user id. A user who is not in the list
                // is skipped.
                DeviceWithUserModel staffListEntry = FindStaff(userDeviceBadge.OriginalModel.User.Id);
                if (staffListEntry == null)
                {
                    continue;
                }

                // Update all assignments that belong to a user.
                UpdateDeviceAndBadgeForUser(staffListEntry, userDeviceBadge.SelectedDevice?.Device, userDeviceBadge.SelectedBadge?.Badge);

                AssignmentsChanged = true;

                // The derived state is recomputed after each changed entry, so a dialog with three
                // changed users runs this block three times.
                HasInvalidAssignments = CheckForAssignmentsWithoutDevice();
                UpdateStaffInvalidAndAssignedState();
                UpdateStaffNumberOfAssignments();
                DeselectStaffAndDevice();
            }
        }

        /// <summary>
        /// Assigns the selected staff member, or the selected device when no staff member is
        /// selected, to one role assignment. Assign-all calls it with addToHistory false and
        /// swingConfirmed true.
        /// </summary>
        private void DoAssign(RoleAssignmentModel assignment, bool addToHistory = true, bool swingConfirmed = false)
        {
            // A user who may only handle their own assignments cannot take over one that is held
            // by someone else.
            if (userCanOnlyHandleItself && assignment.IsAssignedToSomeOneElse(LoggedInUserId))
            {
                return;
            }

            // Check before processing.
            if (SelectedStaff == null && SelectedDevice == null)
            {
                return;
            }

            // The swing confirmation comes first, so declining it leaves the staff list, the
            // history and the assignment untouched. Assign-all confirms its swings up front.
            if (!swingConfirmed && !CheckForSwing(assignment))
            {
                return;
            }

            // The staff selection wins when both a staff member and a device are selected.
            DeviceWithUserModel selectedUserDevice = SelectedStaff ?? SelectedDevice;

            // Ask first because it is also possible to select another one.
            if (!CheckForInvalidUserDevice(selectedUserDevice))
            {
                return;
            }

            // Add to the list if needed.
            if (SelectedStaff != null && FindStaff(SelectedStaff.User.Id) == null)
            {
                AddStaffToList(SelectedStaff);
            }

            if (SelectedDevice != null && FindFunctionalDevice(SelectedDevice.Device.Id) == null)
            {
                AddDeviceToList(SelectedDevice);
            }

            // Process.
            if (addToHistory)
            {
                assignmentHistory.Record(assignment);
                UndoCommand.RaiseCanExecuteChanged();
            }

            if (assignment is LocationRoleAssignmentModel locAssignment)
            {
                // IsUpdated compares the old value with the new one before overwriting it, so
                // assigning the person who is already assigned leaves IsUpdated false.
                locAssignment.IsUpdated = !Equals(locAssignment.Assigned, selectedUserDevice);
                locAssignment.IsHighlighted = true;
                locAssignment.Assigned = selectedUserDevice;
            }
            else
            {
                assignment.IsUpdated = !Equals(assignment.Assigned, selectedUserDevice);
                assignment.IsHighlighted = true;
                assignment.Assigned = selectedUserDevice;
            }

            // For a user limited to themselves, being able to unassign depends on who holds the
            // assignment, so the command state is refreshed.
            if (userCanOnlyHandleItself)
            {
                UnassignCommand.RaiseCanExecuteChanged();
            }

            AssignmentsChanged = true;
            HasInvalidAssignments = CheckForAssignmentsWithoutDevice();
            UpdateStaffInvalidAndAssignedState();
            UpdateStaffNumberOfAssignments();

            // The needed-assignments view is updated only while it is shown.
            if (ShowingNeededAssignments)
            {
                UpdateNeededAssignments();
            }
        }

        /// <summary>
        /// Returns false only when the user cancels the device and badge dialog. In every other
        /// case the assignment may go ahead.
        /// </summary>
        private bool CheckForInvalidUserDevice(DeviceWithUserModel selectedUserDevice)
        {
            // Ask first because it is also possible to select another one.
            if (selectedUserDevice.IsInvalid && WarnOnInvalidAssignment)
            {
                bool? selected = SelectDeviceAndBadgeForUser(selectedUserDevice, true);

                if (selected == null)
                {
                    // The user-device-badge selection dialog is cancelled.
                    return false;
                }

                // A false result means the user chose to assign without a device. Warnings are
                // switched off, so later invalid assignments go ahead without asking.
                if (selected == false)
                {
                    // The user has no device, assigning anyway.
                    // Do not ask again.
                    WarnOnInvalidAssignment = false;
                }
            }

            return true;
        }

        /// <summary>
        /// Asks for confirmation before assigning to a location assignment that is marked as swung.
        /// Every other assignment passes without a dialog.
        /// </summary>
        private bool CheckForSwing(RoleAssignmentModel assignment)
        {
            if (assignment is LocationRoleAssignmentModel locAssignment && locAssignment.IsSwung)
            {
                // The warning message names the current organization of the assignment's location.
                var result = ShellViewModel.ShowConfirmationDialog(Strings.ApplicationName,
                                                                   Strings.MainView_SwingAssignWarning_Message.Args(locAssignment.LocationWithRoles.Location.CurrentOrganization.Name),
                                                                   Strings.MainView_SwingAssignWarning_Query,
                                                                   FeedbackKind.Warning,
                                                                   Strings.Common_Dialog_Label_Yes, Strings.Common_Dialog_Label_No);

                // Answering No returns false, and the callers then leave the assignment unchanged.
                if ((bool)result == false)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Removes the assignee from one role assignment. Unlike assigning, it needs no selected
        /// staff member or device.
        /// </summary>
        private void DoUnassign(RoleAssignmentModel assignment, bool addToHistory = true)
        {
            if (userCanOnlyHandleItself && assignment.IsAssignedToSomeOneElse(LoggedInUserId))
            {
                return;
            }

            if (addToHistory)
            {
                assignmentHistory.Record(assignment);
                UndoCommand.RaiseCanExecuteChanged();
            }

            if (assignment is LocationRoleAssignmentModel locAssignment)
            {
                // IsUpdated is true only if something was assigned before, so clearing an empty
                // assignment does not mark it as updated.
                locAssignment.IsUpdated = locAssignment.Assigned != null;
                locAssignment.IsHighlighted = false;
                locAssignment.Assigned = null;
            }
            else
            {
                assignment.IsUpdated = assignment.Assigned != null;
                assignment.IsHighlighted = false;
                assignment.Assigned = null;
            }

            AssignmentsChanged = true;
            HasInvalidAssignments = CheckForAssignmentsWithoutDevice();
            UpdateStaffInvalidAndAssignedState();
            UpdateStaffNumberOfAssignments();

            if (ShowingNeededAssignments)
            {
                UpdateNeededAssignments();
            }
        }

        /// <summary>
        /// Assigns the selected staff member or device to the given role on every named location
        /// row, as a single undo step.
        /// </summary>
        private void DoAssignAllRoleLocations(AssignmentRoleModel assignmentRole)
        {
            if (userCanOnlyHandleItself)
            {
                return;
            }

            // Check before processing.
            if (SelectedStaff == null && SelectedDevice == null)
            {
                return;
            }

            // Ask first because it is also possible to select another one.
            if (!CheckForInvalidUserDevice(SelectedStaff ?? SelectedDevice))
            {
                return;
            }

            // Rows with an empty location name are left out. Extra rows made by DoAddAssignmentRow
            // get an empty name, so they are skipped here.
            RoleAssignmentModel[] targetAssignments = LocationsWithRoles
                                                     .Where(lwr => lwr.LocationName != string.Empty)
                                                     .Select(lwr => lwr.Roles.FirstOrDefault(role => role.Role.Id == assignmentRole.Id))
                                                     .ToArray();

            // Every swing confirmation is asked before any assignment changes. A single No aborts
            // the whole operation, so nothing is assigned and nothing is recorded.
            foreach (RoleAssignmentModel assignment in targetAssignments)
            {
                if (!CheckForSwing(assignment))
                {
                    return;
                }
            }

            // The whole set is recorded as one history entry, which is why the DoAssign calls
            // below pass addToHistory false.
            assignmentHistory.Record(targetAssignments);
            UndoCommand.RaiseCanExecuteChanged();

            foreach (RoleAssignmentModel assignment in targetAssignments)
            {
                // swingConfirmed is true because the swings were already confirmed above, so the
                // user is not asked a second time.
                DoAssign(assignment, false, true);
            }
        }

        /// <summary>
        /// Clears the given role on every location row as one undo step. Unlike assign-all, rows
        /// with an empty location name are included.
        /// </summary>
        private void DoClearAllRoleLocations(AssignmentRoleModel assignmentRole)
        {
            if (userCanOnlyHandleItself)
            {
                return;
            }

            RoleAssignmentModel[] targetAssignments = LocationsWithRoles
                                                     .Select(lwr => lwr.Roles.FirstOrDefault(role => role.Role.Id == assignmentRole.Id))
                                                     .ToArray();

            assignmentHistory.Record(targetAssignments);
            UndoCommand.RaiseCanExecuteChanged();

            // The per-item history is suppressed because the set was recorded above.
            targetAssignments.ForEach(assignment => DoUnassign(assignment, false));
        }

        /// <summary>
        /// Clears every location-row role and every unit role, recorded as a single history entry.
        /// </summary>
        private void DoClearAll()
        {
            if (userCanOnlyHandleItself)
            {
                return;
            }

            // The unit roles are recorded together with the location roles so that one undo
            // restores both.
            RoleAssignmentModel[] assigns = LocationsWithRoles
                                           .SelectMany(loc => loc.Roles)
                                           .Concat(UnitRoles)
                                           .ToArray();
            assignmentHistory.Record(assigns);
            UndoCommand.RaiseCanExecuteChanged();

            // Assigned is set directly here, so IsUpdated and IsHighlighted are not changed the
            // way DoUnassign changes them. The highlights are reset below.
            foreach (LocationWithRolesModel row in LocationsWithRoles)
            {
                row.Roles.ForEach(assignment =>
                {
                    assignment.Assigned = null;
                });
            }

            foreach (RoleAssignmentModel assignment in UnitRoles)
            {
                assignment.Assigned = null;
            }

            AssignmentsChanged = true;
            HasInvalidAssignments = CheckForAssignmentsWithoutDevice();
            // Passing null removes the highlight from all assignments.
            UpdateHiglightedAssignments(null);
            UpdateStaffInvalidAndAssignedState();
            UpdateStaffNumberOfAssignments();
        }

        /// <summary>
        /// Removes the given staff member from all of their assignments after a confirmation
        /// dialog. Unlike the row and bulk handlers, nothing is recorded in assignmentHistory here.
        /// </summary>
        private void DoClearStaffAssignments(DeviceWithUserModel staffToClear)
        {
            var result = ShellViewModel.ShowConfirmationDialog(Strings.MainView_ClearAssignments_Title,
                                                               Strings.MainView_ClearAssignments_Message.Args(staffToClear.DisplayName),
                                                               "",
                                                               FeedbackKind.Warning,
                                                               Strings.Common_Dialog_ClearAll, null);
            // The dialog result is cast to bool, and only a true result clears the assignments.
            if ((bool)result)
            {
                UpdateAssignmentsForUser(staffToClear, null);
                DeselectStaffAndDevice();
                HasInvalidAssignments = CheckForAssignmentsWithoutDevice();

                UpdateStaffInvalidAndAssignedState();
                UpdateStaffNumberOfAssignments();

                AssignmentsChanged = true;
            }
        }

        /// <summary>
        /// Moves all assignments of one staff member to another person chosen in the select-staff
        /// dialog.
        /// </summary>
        private void DoReplaceStaffAssignments(DeviceWithUserModel staffToBeReplaced)
        {
            if (userCanOnlyHandleItself)
            {
                return;
            }

            // The selection is cleared before the dialog opens, so a previous selection does not
            // carry over into the replacement.
            DeselectStaffAndDevice();
            SelectStaffViewModel model = ShellViewModel.ShowSelectStaffDialog(Staff, Strings.MainView_ReplaceAssignments_Message.Args(staffToBeReplaced.DisplayName));

            // Picking the same user again is treated like cancelling. A dialog that closes without
            // a selection yields null here, so the comparison is false and the update below
            // receives null.
            if (model.WasCanceled ||
                model.SelectedStaff?.User.Id == staffToBeReplaced.User.Id)
            {
                return;
            }
            UpdateAssignmentsForUser(staffToBeReplaced, model.SelectedStaff);
            HasInvalidAssignments = CheckForAssignmentsWithoutDevice();

            UpdateStaffInvalidAndAssignedState();
            UpdateStaffNumberOfAssignments();

            AssignmentsChanged = true;
        }

        /// <summary>
        /// Makes the list entry that matches an assignment's assignee the current selection. A
        /// device-only entry is looked up by device id in the functional device list, and any other
        /// entry by user id in the staff list.
        /// </summary>
        private void DoSelectStaffFromAssignment(DeviceWithUserModel staffToBeSelected)
        {
            if (staffToBeSelected.IsDeviceOnly)
            {
                DeviceWithUserModel selectedDevice = FindFunctionalDevice(staffToBeSelected.Device.Id);
                // When no match is found, the selection is set to null.
                SelectedDevice = selectedDevice;
            }
            else
            {
                DeviceWithUserModel selectedStaff = FindStaff(staffToBeSelected.User.Id);
                SelectedStaff = selectedStaff;
            }
        }

        /// <summary>
        /// Opens the device and badge dialog for an assigned person and then rebinds their
        /// assignments if a functional device was taken from them.
        /// </summary>
        private void DoEditStaff(DeviceWithUserModel user)
        {
            if (user == null)
            {
                return;
            }

            DoSelectStaffFromAssignment(user);

            // Keep a reference to the currently assigned device so the assignment can be updated if something has been changed.
            DeviceAddressModel selectedFunctionalDevice = user.Device;

            // Select again for badge selection.
            DeviceWithUserModel selectedUserDevice = user.IsDeviceOnly ? FindFunctionalDevice(user.Device.Id)
                                                                       : FindStaff(user.User.Id);
            // Passing false opens the dialog as an edit rather than as the invalid-assignment
            // warning used by CheckForInvalidUserDevice.
            bool? selected = SelectDeviceAndBadgeForUser(selectedUserDevice, false);

            // Reselect to get the original device.
            DoSelectStaffFromAssignment(user);

            // This only ever turns the flag on. For example, if changes are pending and the dialog
            // returns null, AssignmentsChanged stays true.
            AssignmentsChanged = selected == true || AssignmentsChanged;

            // To update the right selected functional device, if it has lastname Device or OnCall and there are no other.
            if (user.Device == null && selectedFunctionalDevice != null)
            {
                if (selectedFunctionalDevice.Kind == DeviceAddressKindModel.Functional ||
                    selectedFunctionalDevice.Kind == DeviceAddressKindModel.SharedWithDeviceExtension)
                {
                    DeviceWithUserModel currentFunctionalDevice = FindFunctionalDevice(selectedFunctionalDevice.Id);
                    if (currentFunctionalDevice != null)
                    {
                        UpdateAssignmentsForUser(user, currentFunctionalDevice);
                        DeselectStaffAndDevice();
                    }
                }
            }

            UpdateStaffInvalidAndAssignedState();
            UpdateStaffNumberOfAssignments();
        }

        /// <summary>
        /// Reverts the most recent history entry, which may be a single assignment or a whole set
        /// recorded by a bulk handler.
        /// </summary>
        private void DoUndoAssignment()
        {
            assignmentHistory.Undo();
            UndoCommand.RaiseCanExecuteChanged();
            // The highlights follow the current selection again after the values are restored.
            UpdateHiglightedAssignments(SelectedStaff ?? SelectedDevice);
            HasInvalidAssignments = CheckForAssignmentsWithoutDevice();
            UpdateStaffInvalidAndAssignedState();
            UpdateStaffNumberOfAssignments();
            // Changes count as pending only while history remains. For example, after one assign
            // and one undo the history is empty and the flag is false.
            AssignmentsChanged = !assignmentHistory.IsEmpty;

            if (userCanOnlyHandleItself)
            {
                UnassignCommand.RaiseCanExecuteChanged();
                AssignCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Only the row reference is kept, so a later paste reads the source row's assignments as
        /// they are at paste time.
        /// </summary>
        private void DoCopyAssignmentRow(LocationWithRolesModel row)
        {
            CurrentLocationRoleCopy = row;
        }

        /// <summary>
        /// Copies the assignees of the copied row onto the matching roles of the target row as one
        /// undo step. Nothing happens when no row has been copied.
        /// </summary>
        private void DoPasteAssignmentRow(LocationWithRolesModel row)
        {
            if (CurrentLocationRoleCopy == null)
            {
                return;
            }

            // The target roles are cast to the base type so they can be recorded together as one
            // entry.
            assignmentHistory.Record(row.Roles.Cast<RoleAssignmentModel>().ToArray());
            UndoCommand.RaiseCanExecuteChanged();

            foreach (LocationRoleAssignmentModel sourceRole in CurrentLocationRoleCopy.Roles)
            {
                // Roles are matched by role id. Source roles that the target row does not have are
                // skipped, and target roles that are not in the source keep their assignee.
                LocationRoleAssignmentModel targetRole = row.Roles.FirstOrDefault(role => role.Role.Id == sourceRole.Role.Id);
                if (targetRole != null)
                {
                    targetRole.Assigned = sourceRole.Assigned;
                }
            }

            if (userCanOnlyHandleItself)
            {
                UnassignCommand.RaiseCanExecuteChanged();
                AssignCommand.RaiseCanExecuteChanged();
            }

            AssignmentsChanged = true;
            HasInvalidAssignments = CheckForAssignmentsWithoutDevice();
            UpdateStaffInvalidAndAssignedState();
            UpdateStaffNumberOfAssignments();
        }

        /// <summary>
        /// Inserts an extra row directly after the source row, for the same location and roles but
        /// without any assignees.
        /// </summary>
        private LocationWithRolesModel DoAddAssignmentRow(LocationWithRolesModel sourceRow)
        {
            // Only the roles are copied, not their assignments, so the new row starts out empty.
            var newRow = new LocationWithRolesModel(sourceRow.IsHidden,
                                                    sourceRow.TreeLevel,
                                                    sourceRow.Parent,
                                                    sourceRow.Location,
                                                    sourceRow.Roles.Select(r => r.Role).ToList());
            // The row is initialized before the auto-assigned locations are copied onto it.
            newRow.Initialize(ShellViewModel, UniteFacade);
            sourceRow.AutoAssignLocations.ForEach(aal => newRow.AddAutoAssignedLocation(aal));
            // These flags let the row be copied, pasted and deleted. The empty name keeps it out
            // of assign-all.
            newRow.CanBeCopiedOrPasted = newRow.IsExtraRow = newRow.CanBeDeleted = true;
            newRow.LocationName = "";

            int sourceRowIndex = LocationsWithRoles.IndexOf(sourceRow);
            LocationsWithRoles.Insert(sourceRowIndex + 1, newRow);

            return newRow;
        }

        /// <summary>
        /// Removes a row only when it is marked as deletable, which DoAddAssignmentRow sets on
        /// extra rows. Any other row is ignored, and nothing is recorded in history.
        /// </summary>
        private void DoDeleteAssignmentRow(LocationWithRolesModel row)
        {
            if (row.CanBeDeleted)
            {
                LocationsWithRoles.Remove(row);
            }
        }
    }
}
