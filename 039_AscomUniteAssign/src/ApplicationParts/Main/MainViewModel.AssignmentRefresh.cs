/*
 * Rebuilds the main screen's staff list, device list, location role grid and unit role cells from
 * the stored assignments of the selected work shift. RefreshAssignments first adds missing staff
 * and device rows from the shift assignments. It then checks each staff row against its shift
 * assignment for a shared extension, a phone change and a badge, and links each device row to its
 * user and badge. Unless only shift assignments are requested, it rebuilds extra rows per location
 * and passes each location's rows to SetRoleAssignments, which resolves optional badges through
 * GetRtlsBadge. The in-memory list of stored user assignments is edited during the staff pass, so
 * the grid and unit roles later see the remapped device ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ascom.Unite.Assign.Common;
using Ascom.Unite.Assign.Controls;
using Ascom.Unite.Assign.LocalizedResources;
using Ascom.Unite.Assign.Models;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.UtilityLibrary.Comparers;
using Ascom.Unite.UtilityLibrary.Extensions;

namespace Ascom.Unite.Assign.ApplicationParts.Main
{
    /// <summary>
    /// View model for the main page of the application.
    /// </summary>
    public partial class MainViewModel : ViewModelBase
    {
        /// <summary>
        ///     Refreshes UI for both users and devices (on home screen) using the current work shift assignments.
        /// </summary>
        private async Task RefreshAssignments(bool onlyWorkShiftAssignments = false)
        {
            // Without a selected shift there is no id to query, so the refresh does nothing and
            // the existing rows stay as they are.
            if (SelectedWorkShift == null)
            {
                return;
            }

            var workShiftId = SelectedWorkShift.Id;
            var workShifts = UniteFacade.WorkShiftAssignments;
            var userAssignments = UniteFacade.UserAssignments;

            // Every step runs inside this one try, so a failing facade call in any pass is
            // rethrown below as InitializeViewModelException. Rows already added to Staff or
            // Devices before the failure are not removed.
            try
            {
                //
                // Get staff with assigned devices (no staff only assignments)
                //
                var data = (await workShifts
                                  .GetWorkShiftsAssignments(workShiftId))
                           .Where(wsa => !wsa.IsDeviceOnlyAssignment
                                         && FindStaff(wsa.User?.Id) == null)
                           .Select(wsa =>
                                       new DeviceWithUserModel(wsa.User)).ToList();

                // Staff is kept in display-name order using NaturalSortComparer, while Devices
                // below use ordinal CallId order.
                var naturalSortComparer = new NaturalSortComparer();
                foreach (var user in data)
                {
                    // The row is built from the shift assignment's user and is then replaced by
                    // the record GetUser returns. Later steps read DeviceAddresses,
                    // MainDeviceAddress and Organizations from this record.
                    user.User = await UniteFacade.Users.GetUser(user.User.Id);

                    Staff.AddOrdered(user, (x, y) => naturalSortComparer.Compare(x.DisplayName, y.DisplayName));
                }

                //
                // Get devices with no staff users (no device only assignments)
                //
                data = (await workShifts
                              .GetWorkShiftsAssignments(workShiftId))
                       .Where(wsa => wsa.IsDeviceOnlyAssignment
                                     && FindFunctionalDevice(wsa.DeviceAddress.Id) == null)
                       .Select(wsa =>
                                   new DeviceWithUserModel(wsa.DeviceAddress)).ToList();

                // The second query fetches the shift assignments again and keeps only the
                // device-only ones whose device FindFunctionalDevice does not return. Each device
                // is reloaded and inserted by ordinal CallId, so "100" sorts before "20".
                foreach (var device in data)
                {
                    device.Device = await UniteFacade.DeviceAddresses.GetDeviceAddress(device.Device.Id);
                    Devices.AddOrdered(device, (x, y) => string.CompareOrdinal(x.CallId, y.CallId));
                }

                // Both lists are filled during the staff pass. The names are joined into
                // PhoneChangeNames, and the ids keep phone-changed users from being removed as
                // external staff at the end.
                var phoneChangeNames = new List<string>();
                var phoneChangeUserIds = new List<int>();

                var assignments =
                    await userAssignments.GetUserAssignments(workShiftId);
                // This list is the only source for the later grid and unit-role filling. The staff
                // pass rewrites DeviceAddressId on its items first, so those later steps see the
                // remapped devices.
                var userAssignmentsFormDatabase = new List<UserAssignmentLiteModel>(assignments);
                // True when the shift has at least one stored assignment; zero assignments gives
                // false.
                UserAssignmentsExistInDatabase = userAssignmentsFormDatabase.Any();

                //
                // Look for change of personal devices
                //
                foreach (var deviceWithUser in Staff)
                {
                    // Each staff row goes through ResetToStaffOnly before its device and badge are
                    // worked out again from the shift assignment below.
                    deviceWithUser.ResetToStaffOnly();

                    //
                    // Link both staff and devices that need replacement due to the change of device
                    //
                    var workShiftAssignment = await workShifts
                                                    .GetWorkShiftAssignmentByUser(workShiftId,
                                                                                  deviceWithUser.User.Id);
                    // A row with no shift assignment, or with one that has no user, gets no
                    // further linking after the reset.
                    if (workShiftAssignment?.User != null)
                    {
                        // The assigned device is loaded only when the row has no device, so a
                        // device already on the row is kept.
                        if (deviceWithUser.Device == null && workShiftAssignment.DeviceAddress != null)
                        {
                            deviceWithUser.Device =
                                await UniteFacade.DeviceAddresses.GetDeviceAddress(workShiftAssignment.DeviceAddress
                                                                                                      .Id);
                        }

                        //
                        // Change user of shared extension from 'Staff Device' to 'Staff Only'
                        //
                        if (DeviceWithUserModel.AllowDeviceLessAssignments
                            && !deviceWithUser.User.IsHidden
                            && deviceWithUser.IsSharedExtension)
                        {
                            // Stored assignments on the shared extension's device get
                            // DeviceAddressId 0. SetRoleAssignments loads a device only for ids
                            // above 0, so the grid shows the user without that phone.
                            userAssignmentsFormDatabase
                                .Where(ua => ua.DeviceAddressId == deviceWithUser.Device.Id)
                                .ForEach(ua => ua.DeviceAddressId = 0);

                            deviceWithUser.Device = null;
                            // The warning dialog is raised once for each staff row that meets this
                            // condition.
                            AssignmentsChanged = true;
                            ShellViewModel.ShowInformationDialog(Strings.ApplicationName,
                                                                 Strings.MainView_Staff_Removed_From_Shared_Extension,
                                                                 FeedbackKind.Warning);
                        }

                        // This counts as a phone change only when the user has at least one device
                        // and none of them matches the assigned device. It reads workShiftAssignment.DeviceAddress without a null check,
                        // so an assignment with a user and no device fails here whenever the user
                        // has devices.
                        if (deviceWithUser.User.DeviceAddresses != null
                            && deviceWithUser.User.DeviceAddresses.Any()
                            && deviceWithUser.User.DeviceAddresses.All(da => da.Id != workShiftAssignment.DeviceAddress.Id))
                        {
                            //
                            // User has changed phone
                            //
                            phoneChangeNames.Add(deviceWithUser.DisplayName);
                            // For example, a user whose devices have ids 5 and 7, with assigned
                            // device 9, counts as a phone change. Assigned device 7 would not.
                            phoneChangeUserIds.Add(deviceWithUser.User.Id);

                            // The ids are read before the row's device is replaced, so the old
                            // functional device id is still available for the remap below.
                            var userId = workShiftAssignment.User.Id;
                            var functionalDeviceId = workShiftAssignment.DeviceAddress.Id;
                            var personalDeviceId = deviceWithUser.User.MainDeviceAddress.Id;

                            deviceWithUser.Device = await UniteFacade.DeviceAddresses
                                                                     .GetDeviceAddress(personalDeviceId);

                            // Stored assignments that pair this user with the old device move to
                            // the main device: user 12 on device 9, with main device 5, becomes
                            // user 12 on device 5. Other users on device 9 are left alone.
                            userAssignmentsFormDatabase
                                .Where(ua => ua.UserId == userId
                                             && ua.DeviceAddressId == functionalDeviceId)
                                .ForEach(ua => ua.DeviceAddressId = personalDeviceId);
                        }

                        var rtlsBadgeId = workShiftAssignment.RtlsBadgeId;

                        // A badge already on the row is kept; the assignment's badge is loaded
                        // only when the row has none.
                        if (rtlsBadgeId.HasValue
                            && deviceWithUser.Badge == null)
                        {
                            deviceWithUser.Badge =
                                await UniteFacade.RtlsBadges.GetRtlsBadge(rtlsBadgeId.Value);
                        }
                    }
                }

                PhoneChangeNames = string.Join(", ", phoneChangeNames);

                //
                // Look for code change of personal devices (if wasn't found previously)
                //
                foreach (var deviceWithUser in Devices)
                {
                    // Device rows are reset and then get their user and badge again, so a badge
                    // that is no longer assigned ends up null.
                    deviceWithUser.ResetToDeviceOnly();

                    var workShiftAssignment = await workShifts
                                                    .GetWorkShiftAssignmentByDevice(workShiftId,
                                                                                    deviceWithUser.Device
                                                                                                  .Id);
                    // When the device has a shift assignment, that assignment's user is used as it
                    // is. Otherwise the user linked to the device is reloaded through GetUser.
                    deviceWithUser.User = workShiftAssignment != null
                                              ? workShiftAssignment.User
                                              : await UniteFacade.Users.GetUser(deviceWithUser.Device.User.Id);
                    deviceWithUser.Badge = workShiftAssignment?.RtlsBadgeId != null
                                               ? await UniteFacade.RtlsBadges.GetRtlsBadge(workShiftAssignment.RtlsBadgeId.Value)
                                               : null;
                }

                // With onlyWorkShiftAssignments set, the location grid and the unit roles keep
                // their current contents; only the lists above and the final updates are
                // refreshed.
                if (!onlyWorkShiftAssignments)
                {
                    // remove the extra rows
                    LocationsWithRoles.RemoveWhere(lwr => lwr.IsExtraRow);

                    // create new table
                    var unitRoles = await UniteFacade.AssignmentRoles.GetAll();
                    var unitRolesIdsOnShift = unitRoles
                                              .Where(role => role.AssignmentRoleType == AssignmentRoleTypeEnumModel.Unit)
                                              .Select(role => role.Id)
                                              .ToList();

                    // The extra rows were removed above, so each remaining base row is expanded
                    // from scratch. ToList loops over a snapshot, so rows created inside the loop
                    // are not visited.
                    foreach (var assignmentRow in LocationsWithRoles.ToList())
                    {
                        // get actual user assignments
                        var actualAssignmentsPerRole = userAssignmentsFormDatabase
                                                       .Where(ua => ua.LocationId == assignmentRow.Location.Id)
                                                       .ToList();

                        // chek if a role has more than 1 person assigned
                        var groupedByRole = actualAssignmentsPerRole.GroupBy(ua => ua.AssignmentRoleId).ToList();
                        // For example, role A with 3 assignments at a location and role B with 1
                        // gives 3, which means the base row plus 2 extra rows. A location with no
                        // assignments gives 0, so only the base row is kept.
                        var maxNoOfPeopleAssigned = groupedByRole.Any() ? groupedByRole.Max(grp => grp.Count()) : 0;

                        var assignmentRows = new List<LocationWithRolesModel> { assignmentRow };

                        if (maxNoOfPeopleAssigned > 1)
                        {
                            // we have the need for extra rows in there
                            for (var index = 1; index < maxNoOfPeopleAssigned; index++)
                            {
                                // The count starts at 1 because the base row already holds the
                                // first assignment of each role.
                                var extraRow = DoAddAssignmentRow(assignmentRow);
                                assignmentRows.Add(extraRow);
                            }
                        }

                        // The base row and its extra rows are filled together from the assignments
                        // of this row's location.
                        await SetRoleAssignments(assignmentRows.ToArray(),
                                                 actualAssignmentsPerRole.ToList());

                        // When users may handle only themselves, an extra row can be deleted only
                        // if none of its cells is assigned to someone else. Any such cell also
                        // blocks copying and pasting that row.
                        if (userCanOnlyHandleItself)
                        {
                            foreach (var lwr in assignmentRows)
                            {
                                var isAssignedToSomeOneElseInUserRole = lwr.Roles
                                                                           .Any(role => role.IsAssignedToSomeOneElse(LoggedInUserId));
                                lwr.CanBeDeleted = lwr.IsExtraRow && !isAssignedToSomeOneElseInUserRole;
                                lwr.CanBeCopiedOrPasted = !isAssignedToSomeOneElseInUserRole;
                            }
                        }
                    }

                    //
                    // Populate selected unit with assigned users/devices
                    //
                    foreach (var unitRole in UnitRoles)
                    {
                        // Only the first stored assignment for a unit role is shown; any further
                        // ones for the same role are ignored.
                        var ua = userAssignmentsFormDatabase.FirstOrDefault(x => x.AssignmentRoleId == unitRole.Role.Id);

                        // A missing assignment gives null, which fails this check, just as UserId
                        // 0 does, so the cell is cleared.
                        if (ua?.UserId > 0)
                        {
                            var user = await UniteFacade.Users.GetUser(ua.UserId);
                            var deviceAddress = await UniteFacade.DeviceAddresses.GetDeviceAddress(ua.DeviceAddressId);
                            unitRole.Assigned = new DeviceWithUserModel(deviceAddress, user, await GetRtlsBadge(ua.RtlsBadgeId));
                        }
                        else
                        {
                            unitRole.Assigned = null;
                        }
                    }
                }

                // Staff rows whose user's organizations lack the current unit are removed, unless
                // the user still has a stored assignment in this shift or a phone change. ToList
                // allows Staff to be changed while looping.
                foreach (var externalUser in Staff.Where(user => !user.User.Organizations.Contains(ShellViewModel.CurrentUnit.Id)).ToList())
                {
                    if (userAssignmentsFormDatabase.Any(ua => ua.UserId == externalUser.User.Id) == false &&
                        phoneChangeUserIds.Contains(externalUser.User.Id) == false)
                    {
                        Staff.Remove(externalUser);
                    }
                }

                // The derived views are recomputed only after all lists are final. The highlight
                // follows the selected staff row, or the selected device when no staff row is
                // selected.
                SetPatientInformationForBeds();
                UpdateStaffNumberOfAssignments();
                UpdateAssignmentsNeeded();
                UpdateHiglightedAssignments(SelectedStaff ?? SelectedDevice);

                if (userCanOnlyHandleItself)
                {
                    // Deletion and copy permissions may have changed above, so the commands
                    // re-check whether they can run.
                    UnassignCommand.RaiseCanExecuteChanged();
                    AssignCommand.RaiseCanExecuteChanged();
                }
            }
            catch (Exception ex)
            {
                // The message is formatted with the current unit id and the shift name, and the
                // original exception is kept as the inner exception.
                throw new InitializeViewModelException("MainView",
                                                       nameof(RefreshAssignments),
                                                       string.Format(LocalizedResources.Strings.MainView_ApplyAssignmentsFail_Message,
                                                                     ShellViewModel.CurrentUnit.Id,
                                                                     SelectedWorkShift
                                                                         .Name),
                                                       ex);
            }
        }
    
        /// <summary>
        /// Fills the role cells of a location's rows from its stored assignments: the n-th
        /// assignment of a role goes to the n-th row, and cells without one are cleared.
        /// </summary>
        private async Task SetRoleAssignments(LocationWithRolesModel[] locationsWithRoles, List<UserAssignmentLiteModel> assignments)
        {
            // All cells are cleared first, so a role cell with no stored assignment ends up empty.
            foreach (var roleAssignment in locationsWithRoles.SelectMany(row => row.Roles))
            {
                roleAssignment.Assigned = null;
            }

            // The index restarts for each role. Role 4 with users 1 and 2 puts user 1 in row 0 and
            // user 2 in row 1. The caller creates as many rows as the largest role group, which
            // keeps the index within the array.
            foreach (var roleGroup in assignments.GroupBy(ua => ua.AssignmentRoleId))
            {
                var index = 0;
                foreach (var ua in roleGroup)
                {
                    var cell = locationsWithRoles[index++].Roles.FirstOrDefault(role => role.Role.Id == roleGroup.Key);
                    // An assignment with UserId 0, or a row without this role's cell, leaves that
                    // cell cleared but still uses up a row index.
                    if (cell != null && ua.UserId > 0)
                    {
                        var user = await UniteFacade.Users.GetUser(ua.UserId);
                        // A DeviceAddressId of 0 or below gives a model with a user and no device.
                        var deviceAddress = ua.DeviceAddressId > 0 ? await UniteFacade.DeviceAddresses.GetDeviceAddress(ua.DeviceAddressId) : null;
                        cell.Assigned = new DeviceWithUserModel(deviceAddress, user, await GetRtlsBadge(ua.RtlsBadgeId));
                    }
                }
            }
        }

        /// <summary>
        /// A null id returns null without calling the badge facade.
        /// </summary>
        private async Task<RtlsBadgeModel> GetRtlsBadge(int? rtlsBadgeId)
        {
            return rtlsBadgeId.HasValue ? await UniteFacade.RtlsBadges.GetRtlsBadge(rtlsBadgeId.Value) : null;
        }
    }
}
