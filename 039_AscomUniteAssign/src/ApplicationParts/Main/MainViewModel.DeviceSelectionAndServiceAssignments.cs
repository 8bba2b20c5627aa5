/*
 * Handles choosing a device and badge for a staff member and turns the on-screen role assignments
 * into service payloads. SelectDeviceAndBadgeForUser shows the selector dialog and compares the
 * choice with the current state. It passes real changes to UpdateDeviceAndBadgeForUser, which
 * rebinds location and unit assignments, the Devices list and badge holders, then refreshes the
 * tooltip and HasInvalidAssignments. UpdateAssignmentsForUser records the affected assignments in
 * assignmentHistory before moving them to another assignee. GetUserAssignments and
 * GetWorkShiftAssignments flatten LocationsWithRoles, UnitRoles, Staff and Devices into arrays
 * tied to selectedWorkShift.Id, so a work shift must be selected before either is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ascom.Unite.Assign.Data;
using Ascom.Unite.Assign.Models;
using Ascom.Unite.Presentation.Facades.Models;
using Prism.Commands;
using Ascom.Unite.UtilityLibrary.Extensions;
using Ascom.Unite.UtilityLibrary.Comparers;
using Ascom.Unite.Assign.Common;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.Assign.ApplicationParts.DeviceBadgeSelector;

namespace Ascom.Unite.Assign.ApplicationParts.Main
{
    /// <summary>
    /// The view-model of the <see cref="MainView"/>.
    /// </summary>
    public partial class MainViewModel : ViewModelBase
    {
        #region Event handlers

        /// <summary>
        /// Returns null when the dialog is canceled, false when neither the device id nor the badge
        /// id differs, and true otherwise. It still returns true if the user is found in neither
        /// Staff nor the searched staff, and in that case nothing is applied.
        /// </summary>
        private bool? SelectDeviceAndBadgeForUser(DeviceWithUserModel selectedUserDevice, bool requireDeviceSelection)
        {
            SelectDeviceBadgeViewModel selectedDevice = ShellViewModel.ShowDeviceAndBadgeSelectorDialog(
                selectedUserDevice,
                Staff,
                requireDeviceSelection);
            if (selectedDevice.WasCanceled)
            {
                return null;
            }

            // Maps the dialog's "None" choices to null, so that removing a device or badge
            // compares as a null id.
            DeviceAddressModel selectedCleanedDevice = selectedDevice.SelectedDeviceIsNone ? null : selectedDevice.SelectedDevice;
            RtlsBadgeModel selectedCleanedBadge = selectedDevice.SelectedBadgeIsNone ? null : selectedDevice.SelectedBadge;

            // Compares nullable ids, so null against null counts as unchanged. Example: the
            // current device has Id 5 and None is chosen, so null != 5 and the device is changing.
            bool deviceIsChanging = selectedCleanedDevice?.Id != selectedUserDevice.Device?.Id;
            bool badgeIsChanging = selectedCleanedBadge?.Id != selectedUserDevice.Badge?.Id;

            if (!deviceIsChanging && !badgeIsChanging)
            {
                return false;
            }

            // Looks the user up again by id, first in Staff and then in the searched staff, so the
            // list instance is updated rather than the instance passed to the dialog.
            selectedUserDevice = FindStaff(selectedUserDevice.User.Id)
                ?? FindSearchedStaff(selectedUserDevice.User.Id);
            if (selectedUserDevice != null)
            {
                UpdateDeviceAndBadgeForUser(selectedUserDevice, selectedCleanedDevice, selectedCleanedBadge);
            }

            return true;
        }

        private void UpdateDeviceAndBadgeForUser(DeviceWithUserModel toUpdate, DeviceAddressModel device, RtlsBadgeModel badge)
        {
            // Works out the changes again against toUpdate itself, because it may be a different
            // instance from the one the dialog compared.
            bool deviceIsChanging = toUpdate.Device?.Id != device?.Id;
            bool badgeIsChanging = toUpdate.Badge?.Id != badge?.Id;

            if (deviceIsChanging)
            {
                // Clearing the device: assignments bound to the old device keep their assignee but
                // lose the device. Any Devices row currently showing this user goes back to its
                // device's own user.
                if (device == null)
                {
                    // Reads toUpdate.Device before it is overwritten at the end of the device
                    // branch. Moving that assignment earlier would make these lookups use the new
                    // device.
                    IReadOnlyList<LocationRoleAssignmentModel> locationAssignments = FindLocationAssignmentsByDevice(toUpdate.Device?.Id);
                    IReadOnlyList<RoleAssignmentModel> unitAssignments = FindUnitAssignmentsByDevice(toUpdate.Device?.Id);

                    foreach (LocationRoleAssignmentModel assignment in locationAssignments)
                    {
                        assignment.Assigned.Device = null;
                    }
                    foreach (RoleAssignmentModel assignment in unitAssignments)
                    {
                        assignment.Assigned.Device = null;
                    }

                    foreach (DeviceWithUserModel staff in Devices)
                    {
                        if (staff.User?.Id == toUpdate.User.Id)
                        {
                            // Assumes every entry in Devices has a non-null Device.
                            staff.User = staff.Device.User;
                        }
                    }
                }
                else
                {
                    // Update device, bind to device instead on any general assignments ("general" = pure user assignments and/or functional)

                    DeviceWithUserModel deviceBeingRemovedFrom = FindStaffWithDevice(device.Id);
                    // Takes the chosen device away from whoever holds it now. The other staff
                    // entry loses it, device-only assignments are handed to toUpdate, and any
                    // other assignment keeps its assignee but loses the device.
                    IReadOnlyList<LocationRoleAssignmentModel> locationsWithDevice = FindLocationAssignmentsByDevice(device.Id);
                    IReadOnlyList<RoleAssignmentModel> unitsWithDevice = FindUnitAssignmentsByDevice(device.Id);

                    if (deviceBeingRemovedFrom != null || locationsWithDevice.Any() || unitsWithDevice.Any())
                    {
                        if (deviceBeingRemovedFrom != null)
                        {
                            deviceBeingRemovedFrom.Device = null;
                        }

                        foreach (LocationRoleAssignmentModel assignment in locationsWithDevice)
                        {
                            if (assignment.Assigned.IsDeviceOnly)
                            {
                                assignment.Assigned = toUpdate;
                            }
                            else
                            {
                                assignment.Assigned.Device = null;
                            }
                        }
                        foreach (RoleAssignmentModel assignment in unitsWithDevice)
                        {
                            if (assignment.Assigned.IsDeviceOnly)
                            {
                                assignment.Assigned = toUpdate;
                            }
                            else
                            {
                                assignment.Assigned.Device = null;
                            }
                        }
                    }

                    // Binds the new device to every location and unit assignment whose assignee is
                    // this user.
                    IReadOnlyList<LocationRoleAssignmentModel> generalLocationAssignments = FindLocationAssignmentsByUser(toUpdate.User.Id);
                    IReadOnlyList<RoleAssignmentModel> generalUnitAssigments = FindUnitAssignmentsByUser(toUpdate.User.Id);

                    foreach (LocationRoleAssignmentModel assignment in generalLocationAssignments)
                    {
                        assignment.Assigned.Device = device;
                    }
                    foreach (RoleAssignmentModel assignment in generalUnitAssigments)
                    {
                        assignment.Assigned.Device = device;
                    }

                    // If the device is a functional device, Devices rows now showing this user
                    // revert to their device's user first. The functional device row then shows
                    // this user, so the user appears on only that row.
                    DeviceWithUserModel functionalDeviceBeingAddedTo = FindFunctionalDevice(device.Id);
                    if (functionalDeviceBeingAddedTo != null)
                    {
                        foreach (DeviceWithUserModel staff in Devices)
                        {
                            if (staff.User?.Id == toUpdate.User.Id)
                            {
                                staff.User = staff.Device.User;
                            }
                        }
                        functionalDeviceBeingAddedTo.User = toUpdate.User;
                    }
                }

                // Set last, after every lookup that needed the old or new device id.
                toUpdate.Device = device;
            }

            if (badgeIsChanging)
            {
                // A certain badge may only be used by one user
                DeviceWithUserModel staffWithSameBadge = FindStaffWithBadge(badge?.Id);
                // The previous holder loses the badge even when toUpdate keeps a personal badge
                // below.
                if (staffWithSameBadge != null)
                {
                    staffWithSameBadge.Badge = null;
                }

                // A personal badge is never replaced here.
                if (!toUpdate.IsPersonalBadge)
                {
                    toUpdate.Badge = badge;
                }
            }

            UpdateClickToSelectTooltip();
            // Validation is recomputed only after all device and badge changes are in place.
            HasInvalidAssignments = CheckForAssignmentsWithoutDevice();
        }

        /// <summary>
        /// Moves every location and unit assignment of toBeUpdated's user to newAssignee. The state
        /// is recorded in history and UndoCommand is refreshed before any assignment changes.
        /// </summary>
        private void UpdateAssignmentsForUser(DeviceWithUserModel toBeUpdated, DeviceWithUserModel newAssignee)
        {
            IReadOnlyList<LocationRoleAssignmentModel> locationAssignments = FindLocationAssignmentsByUser(toBeUpdated.User.Id);
            IReadOnlyList<RoleAssignmentModel> unitAssignments = FindUnitAssignmentsByUser(toBeUpdated.User.Id);

            assignmentHistory.Record(locationAssignments.Concat(unitAssignments).ToArray());
            UndoCommand.RaiseCanExecuteChanged();

            foreach (LocationRoleAssignmentModel locationAssignment in locationAssignments)
            {
                locationAssignment.Assigned = newAssignee;
            }
            foreach (RoleAssignmentModel unitAssignment in unitAssignments)
            {
                unitAssignment.Assigned = newAssignee;
            }
        }

        private ExportInformationModel GetInformationModel()
        {
            // The first argument is true if there are invalid assignments, changed assignments, a
            // changed or partially activated work shift, or any pending phone name changes.
            return new ExportInformationModel(
            HasInvalidAssignments || AssignmentsChanged || WorkShiftChanged || WorkShiftPartiallyActivated || !PhoneChangeNames.IsNullOrEmpty(),
            WorkShifts.Count,
            SelectedWorkShift,
            LocationsWithRoles,
            UnitRoles);
        }

        #endregion

        #region Methods

        #region Service operation "tool" methods.

        /// <summary>
        /// Builds one row per assigned or inherited location role, plus one per auto-assign
        /// location, plus one per assigned unit role. Every row is marked IsOverride and carries
        /// the selected work shift's id.
        /// </summary>
        private UserAssignmentLiteModel[] GetUserAssignments()
        {
            List<UserAssignmentLiteModel> result = new List<UserAssignmentLiteModel>();

            // Roles are kept only if they are assigned or inherited, and ToList takes a snapshot
            // before the loop starts.
            foreach (LocationRoleAssignmentModel model in LocationsWithRoles.SelectMany(lwr => lwr.Roles).Where(lwr => lwr.IsAssigned || lwr.IsInherited).ToList())
            {
                // A non-null Assigned means an explicit assignment. Otherwise the role passed the
                // filter as inherited, and Inherited must be non-null.
                if (model.Assigned != null)
                {
                    UserAssignmentLiteModel userAssignment = new UserAssignmentLiteModel()
                    {
                        AssignmentRoleId = model.Role.Id,
                        DeviceAddressId = model.Assigned.Device?.Id ?? 0,
                        IsOverride = true,
                        LocationId = model.LocationWithRoles.Location.Id,
                        RtlsBadgeId = model.Assigned.Badge?.Id,
                        UserId = model.Assigned.User.Id,
                        WorkShiftId = selectedWorkShift.Id,
                    };
                    result.Add(userAssignment);
                    // Repeats the same role, user, device and badge for each auto-assign location.
                    // Example: a location with two auto-assign locations yields three rows for one
                    // role.
                    foreach (LocationModel location in model.LocationWithRoles.AutoAssignLocations)
                    {
                        userAssignment = new UserAssignmentLiteModel()
                        {
                            AssignmentRoleId = model.Role.Id,
                            DeviceAddressId = model.Assigned.Device?.Id ?? 0,
                            IsOverride = true,
                            LocationId = location.Id,
                            RtlsBadgeId = model.Assigned.Badge?.Id,
                            UserId = model.Assigned.User.Id,
                            WorkShiftId = selectedWorkShift.Id,
                        };
                        result.Add(userAssignment);
                    }
                }
                else // Inherited
                {
                    // Inherited roles are also sent as overrides, at their own location only,
                    // without the auto-assign locations.
                    UserAssignmentLiteModel userAssignment = new UserAssignmentLiteModel()
                    {
                        AssignmentRoleId = model.Role.Id,
                        DeviceAddressId = model.Inherited.Device?.Id ?? 0,
                        IsOverride = true,
                        LocationId = model.LocationWithRoles.Location.Id,
                        RtlsBadgeId = model.Inherited.Badge?.Id,
                        UserId = model.Inherited.User.Id,
                        WorkShiftId = selectedWorkShift.Id,
                    };
                    result.Add(userAssignment);
                }
            }

            foreach (RoleAssignmentModel model in UnitRoles.Where(ram => ram.IsAssigned))
            {
                // Unit roles are dropped without notice when no location for unit role assignments
                // is set.
                if (locationForUnitRoleAssignments != null)
                {
                    UserAssignmentLiteModel userAssignment = new UserAssignmentLiteModel()
                    {
                        AssignmentRoleId = model.Role.Id,
                        DeviceAddressId = model.Assigned.Device?.Id ?? 0,
                        IsOverride = true,
                        LocationId = locationForUnitRoleAssignments.Id,
                        RtlsBadgeId = model.Assigned.Badge?.Id,
                        UserId = model.Assigned.User.Id,
                        WorkShiftId = selectedWorkShift.Id,
                    };
                    result.Add(userAssignment);
                }
            }

            return result.ToArray();
        }

        /// <summary>
        /// Builds one work shift entry per distinct user, carrying that user's device and badge for
        /// the selected shift.
        /// </summary>
        private WorkShiftAssignmentModel[] GetWorkShiftAssignments()
        {
            List<WorkShiftAssignmentModel> result = new List<WorkShiftAssignmentModel>();

            // Takes Staff entries that have any assignment bound to their user and device, or that
            // hold a badge that is not personal.
            List<DeviceWithUserModel> deviceWithUsersWithAssignments = Staff.Where(userDevice => DeviceWithUserHasAssignments(userDevice) || (userDevice.HasBadge && !userDevice.IsPersonalBadge)).ToList();
            // Takes Devices entries whose user and device appear on any assignment.
            List<DeviceWithUserModel> deviceWithUsersWithoutAssignments = Devices.Where(DeviceWithUserHasAssignments).ToList();

            // Distinct keys on User.Id and keeps the first entry, so Staff entries win over
            // Devices entries for the same user. Every entry must have a non-null User.
            List<DeviceWithUserModel> deviceWithUsers = deviceWithUsersWithAssignments.Concat(deviceWithUsersWithoutAssignments).Distinct(Equality.WithId<DeviceWithUserModel, int>(x => x.User.Id)).ToList();

            foreach (DeviceWithUserModel deviceWithUser in deviceWithUsers.ToList())
            {
                // The shift is sent both as an id and as a WorkShiftModel carrying only that id.
                WorkShiftAssignmentModel workShiftAssignment = new WorkShiftAssignmentModel()
                {
                    DeviceAddress = deviceWithUser.Device,
                    RtlsBadgeId = deviceWithUser.Badge?.Id,
                    User = deviceWithUser.User,
                    WorkShiftId = selectedWorkShift.Id,
                    WorkShift = new WorkShiftModel() { Id = selectedWorkShift.Id },
                };
                result.Add(workShiftAssignment);
            }

            return result.ToArray();
        }
        #endregion

        #region Helper methods.

        /// <summary>
        /// Matches by user alone, whereas DeviceWithUserHasAssignments also requires the device to
        /// match. Because of the short-circuit, unit roles are checked only when no location role
        /// matches.
        /// </summary>
        private bool UserHasAssignments(DeviceWithUserModel deviceWithUser)
        {
            bool result = false;

            // Has any location role assignment?
            result = result || LocationsWithRoles.Any(locationWithRole => locationWithRole.Roles.Any(roleAssignment => roleAssignment.IsUserAssignedTo(deviceWithUser.User)));
            // Has any unit role assignment?
            result = result || UnitRoles.Any(roleAssignment => roleAssignment.IsUserAssignedTo(deviceWithUser.User));

            return result;
        }

        /// <summary>
        /// Tells whether or not the device's user is the assignee of any role assignment, or not.
        /// </summary>
        /// <param name="deviceWithUser">The device in question</param>
        /// <returns>Whether or not the device's user is assigned to any roles in the unit, or not</returns>
        private bool DeviceWithUserHasAssignments(DeviceWithUserModel deviceWithUser)
        {
            // A user with assignments counts here only if the device on this entry also matches,
            // so the same user on a different device returns false.
            bool result = false;

            // Has any location role assignment?
            result = result || LocationsWithRoles.Any(locationWithRole => locationWithRole.Roles.Any(roleAssignment => roleAssignment.IsAssignedTo(deviceWithUser.User, deviceWithUser.Device)));
            // Has any unit role assignment?
            result = result || UnitRoles.Any(roleAssignment => roleAssignment.IsAssignedTo(deviceWithUser.User, deviceWithUser.Device));

            return result;
        }

        #endregion
        #endregion
    }
}
