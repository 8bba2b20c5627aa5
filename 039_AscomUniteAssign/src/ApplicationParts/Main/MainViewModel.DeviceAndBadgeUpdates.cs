/*
 * Keeps the main screen's device, badge, role and staff lists in step with repository refresh
 * events. Device events arrive through OnDeviceAddressesRefreshed and are split into added,
 * updated and deleted batches. Deleted devices and badges are stripped from every role assignment,
 * staff entry and list that references them, and a single warning dialog is shown when any
 * assignment was affected. A general refresh reloads roles, locations and assignments in sequence.
 * A flag guarded by refreshLock makes a refresh arriving while a warning is pending return without
 * doing anything.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ascom.Unite.Assign.Common;
using Ascom.Unite.Assign.Controls;
using Ascom.Unite.Assign.Data;
using Ascom.Unite.Assign.LocalizedResources;
using Ascom.Unite.Assign.Models;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.UtilityLibrary.Extensions;

namespace Ascom.Unite.Assign.ApplicationParts.Main
{
    public partial class MainViewModel : ViewModelBase
    {
        /// <summary>
        /// Each batch is handled only when it is non-empty, so an event carrying only deletions
        /// does no add or update work.
        /// </summary>
        private void OnDeviceAddressesRefreshed(object sender, RepositoryRefreshEventArgs<DeviceAddressModel> e)
        {
            if (e.Added.Any()) OnDeviceAddressesAdded(e.Added);
            if (e.Updated.Any()) OnDeviceAddressesUpdated(e.Updated);
            if (e.Deleted.Any()) OnDeviceAddressesDeleted(e.Deleted);
        }

        /// <summary>
        /// Only devices whose organization is the current unit are added; devices without an
        /// organization or from other units are ignored.
        /// </summary>
        private async Task OnDeviceAddressesAdded(IReadOnlyList<DeviceAddressModel> added)
        {
            // Add all devices that belong to the unit
            var functionalDevices = added
                .Where(d => d.Organization != null && d.Organization.Id == ShellViewModel.CurrentUnit.Id)
                .ToList();

            foreach (var deviceAddressModel in functionalDevices)
            {
                // Each device is wrapped and dereferenced through UniteFacade one at a time, then
                // inserted so Devices stays sorted by ordinal CallId comparison.
                var device = new DeviceWithUserModel(deviceAddressModel);
                await DereferenceDevice(device, UniteFacade);
                // With existing CallIds "A10" and "B2", a new "A9" goes between them, because
                // ordinal comparison sorts "A10" before "A9".
                Devices.AddOrdered(device, (x, y) => string.CompareOrdinal(x.CallId, y.CallId));
            }

            // Add newly added devices to the search list, if there is a search
            if (ShowSearchDeviceList)
            {
                // The search list gets its own newly built and dereferenced wrappers, so Devices
                // and SearchDevices never share an instance for the same device.
                foreach (var device in functionalDevices.Select(d => new DeviceWithUserModel(d)))
                {
                    await DereferenceDevice(device, UniteFacade);
                    SearchDevices.AddOrdered(device, (x, y) => string.CompareOrdinal(x.CallId, y.CallId));
                }
            }
        }

        private void OnDeviceAddressesUpdated(IReadOnlyList<DeviceAddressModel> updated)
        {
        }

        /// <summary>
        /// Unlike additions, deletions are not filtered by unit; any deleted device with an
        /// organization counts.
        /// </summary>
        private void OnDeviceAddressesDeleted(IReadOnlyList<DeviceAddressModel> deleted)
        {
            // We don't care for devices without an organization
            var deletedIds = deleted
                .Where(d => d.Organization != null)
                .Select(d => d.Id)
                .ToList();

            // With no relevant IDs there is nothing to clear, so the dialog, list updates and the
            // validity check are all skipped.
            if (!deletedIds.Any()) return;

            // Find affected location, staff and unit role assignments
            var affectedDevices = LocationsWithRoles
                .SelectMany(lwr => lwr.Roles)
                .Where(role =>
                {
                    // Affected devices here are assignments held by visible users. Their device is
                    // cleared later, but the user stays assigned.
                    if (role.Assigned?.User == null || role.Assigned.User.IsHidden) return false;
                    if (role.Assigned?.Device == null) return false;
                    return deletedIds.Contains(role.Assigned.Device.Id);
                })
                .Select(role => role.Assigned)
                .Union(LocationsWithRoles
                    .SelectMany(lwr => lwr.Roles)
                    .Where(role =>
                    {
                        // We don't care about location roles with inherited assignment, but we have to remove affected inherited devices
                        if (role.Inherited?.User == null || role.Inherited.User.IsHidden) return false;
                        // Inherited assignments are included so their device reference is cleared
                        // too, even though the location role itself is not unassigned.
                        if (role.Inherited?.Device == null) return false;
                        return deletedIds.Contains(role.Inherited.Device.Id);
                    })
                    .Select(role => role.Inherited)
                )
                .Union(UnitRoles
                    .Where(x =>
                    {
                        if (x.Assigned?.User == null || x.Assigned.User.IsHidden) return false;
                        if (x.Assigned?.Device == null) return false;
                        return deletedIds.Contains(x.Assigned.Device.Id);
                    })
                    .Select(x => x.Assigned)
                )
                .ToList();

            // The opposite case: roles whose assigned user is hidden and uses a deleted device are
            // unassigned entirely rather than left with no device.
            var affectedRoles = LocationsWithRoles
                .SelectMany(lwr => lwr.Roles)
                .Where(x =>
                {
                    if (x.Assigned?.User == null || !x.Assigned.User.IsHidden) return false;
                    if (x.Assigned?.Device == null) return false;
                    return deletedIds.Contains(x.Assigned.Device.Id);
                })
                .Union(UnitRoles
                    .Where(x =>
                    {
                        if (x.Assigned?.User == null || !x.Assigned.User.IsHidden) return false;
                        if (x.Assigned?.Device == null) return false;
                        return deletedIds.Contains(x.Assigned.Device.Id);
                    })
                )
                .ToList();

            // One dialog covers all affected assignments. For deleted ID 7, a visible user holding
            // device 7 keeps the role with no device, while a hidden user holding device 7 loses
            // the role.
            if (affectedDevices.Any() || affectedRoles.Any())
            {
                ShellViewModel.ShowInformationDialog(Strings.MainView_DevicesDeleted_Title,
                    Strings.MainView_DevicesDeleted_Message, FeedbackKind.Warning);

                affectedDevices.ForEach(assignment => assignment.Device = null);
                // Each role is unassigned by DoUnassign with false as its second argument.
                affectedRoles.ForEach(assignment => DoUnassign(assignment, false));
            }

            // Device related values of staff are removed
            Staff.Where(s => s.Device != null && deletedIds.Contains(s.Device.Id)).ForEach(s => s.Device = null);
            // Staff entries in both the main and the search lists drop their reference, whether or
            // not any role assignment was affected.
            SearchStaff.Where(s => s.Device != null && deletedIds.Contains(s.Device.Id)).ForEach(s => s.Device = null);

            // Devices are removed from devices lists
            Devices.RemoveWhere(d => d.Device != null && deletedIds.Contains(d.Device.Id));
            // Wrappers whose Device is null are never matched, so they stay in the lists.
            SearchDevices.RemoveWhere(d => d.Device != null && deletedIds.Contains(d.Device.Id));

            // Recomputed last because clearing devices above can leave assignments without a
            // device.
            HasInvalidAssignments = CheckForAssignmentsWithoutDevice();
        }

        /// <summary>
        /// Only badge deletions are handled; added and updated badges in the event are ignored.
        /// </summary>
        private void OnRtlsBadgesRefreshed(object sender, RepositoryRefreshEventArgs<RtlsBadgeModel> e)
        {
            if (e.Deleted.Any()) OnRtlsBadgesDeleted(e.Deleted);
        }

        /// <summary>
        /// Unlike device deletion, only badges of the current unit count, and there is no early
        /// return. An empty ID list simply matches nothing, so no dialog is shown.
        /// </summary>
        private void OnRtlsBadgesDeleted(IReadOnlyList<RtlsBadgeModel> deleted)
        {
            // We don't care for badges outside our own unit
            var deletedIds = deleted
                .Where(d => d.Organization != null && d.Organization.Id == ShellViewModel.CurrentUnit.Id)
                .Select(d => d.Id)
                .ToList();

            // Find affected location, staff and unit role assignments
            var affectedBadges = LocationsWithRoles
                .SelectMany(lwr => lwr.Roles)
                .Where(role => role.Assigned?.Badge != null && deletedIds.Contains(role.Assigned.Badge.Id))
                .Select(role => role.Assigned)
                .Union(LocationsWithRoles
                    .SelectMany(lwr => lwr.Roles)
                    .Where(role => role.Inherited?.Badge != null && deletedIds.Contains(role.Inherited.Badge.Id))
                    .Select(role => role.Inherited)
                )
                .Union(UnitRoles
                    .Where(x => x.Assigned?.Badge != null && deletedIds.Contains(x.Assigned.Badge.Id))
                    .Select(x => x.Assigned)
                )
                .ToList();

            // Badges are cleared on assigned, inherited and unit-role assignments alike, with no
            // distinction between hidden and visible users.
            if (affectedBadges.Any())
            {
                ShellViewModel.ShowInformationDialog(Strings.MainView_BadgesDeleted_Title,
                    Strings.MainView_BadgesDeleted_Message, FeedbackKind.Warning);

                affectedBadges.ForEach(assignment => assignment.Badge = null);
            }

            // Remove badges from staff
            Staff.Where(s => s.Badge != null && deletedIds.Contains(s.Badge.Id)).ForEach(s => s.Badge = null);
            SearchStaff.Where(s => s.Badge != null && deletedIds.Contains(s.Badge.Id)).ForEach(s => s.Badge = null);
        }

        /// <summary>
        /// Refreshes all assignments and locations.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="reason">The reason for the refresh.</param>
        private async void OnAssignmentsAndLocationsRefresh(object sender, RefreshReason reason)
        {
            // A refresh that arrives while a warning from an earlier refresh is pending is dropped
            // entirely, including the reload below.
            if (IsSomeoneWaitingInOnAssignmentsAndLocationsRefresh()) return;

            switch (reason)
            {
                case RefreshReason.AssignmentChanges:
                    // The flag is raised around the dialog so a refresh arriving during it returns
                    // at the guard above.
                    SetWaitingInOnAssignmentsAndLocationsRefresh(true);
                    ShellViewModel.ShowInformationDialog(Strings.MainView_ConcurrentUpdate_Warning_Title,
                        Strings.MainView_ConcurrentUpdate_Warning_Message, FeedbackKind.Warning);
                    SetWaitingInOnAssignmentsAndLocationsRefresh(false);
                    break;
                case RefreshReason.LocationChanges:
                    SetWaitingInOnAssignmentsAndLocationsRefresh(true);
                    ShellViewModel.ShowInformationDialog(Strings.MainView_LocationsUpdated_Title,
                        Strings.MainView_LocationsUpdated_Message, FeedbackKind.Warning);
                    SetWaitingInOnAssignmentsAndLocationsRefresh(false);
                    break;
                case RefreshReason.EventChanges:
                    SetWaitingInOnAssignmentsAndLocationsRefresh(true);
                    ShellViewModel.ShowInformationDialog(Strings.MainView_EventsUpdated_Title,
                        Strings.MainView_EventsUpdated_Message, FeedbackKind.Warning);
                    SetWaitingInOnAssignmentsAndLocationsRefresh(false);
                    break;
                // Event-location relation and role changes show no warning but still fall through
                // to the full reload.
                case RefreshReason.EventLocationRelationChanges:
                    break;
                case RefreshReason.RoleChanges:
                    break;
            }

            // IsLoading spans all three awaited steps, which run one after another in this order.
            IsLoading = true;

            await LoadAssignmentRoles();
            await LoadLocationsWithRoles();

            // RefreshAssignments runs only after roles and locations with roles have been
            // reloaded.
            await RefreshAssignments(false);

            IsLoading = false;

            // If an assignment of the currently displayed shift was changed - mark as just saved as well
            if (selectedWorkShift != null
                && !selectedWorkShift.IsChanged
                && phoneChangeNames.IsNullOrEmpty()) SetJustSavedState();
        }

        /// <summary>
        /// Reads the flag under refreshLock so the check and the setter use the same lock.
        /// </summary>
        private bool IsSomeoneWaitingInOnAssignmentsAndLocationsRefresh()
        {
            lock (refreshLock)
            {
                return waitingInOnAssignmentsAndLocationsRefresh;
            }
        }

        /// <summary>
        /// Writes under the same lock that IsSomeoneWaitingInOnAssignmentsAndLocationsRefresh reads
        /// under.
        /// </summary>
        private void SetWaitingInOnAssignmentsAndLocationsRefresh(bool value)
        {
            lock (refreshLock)
            {
                waitingInOnAssignmentsAndLocationsRefresh = value;
            }
        }

        /// <summary>
        /// Reads the staff-and-devices flag under the same refreshLock that guards the assignments
        /// flag.
        /// </summary>
        private bool IsSomeoneWaitingInOnStaffAndDevicesRefresh()
        {
            lock (refreshLock)
            {
                return waitingInOnStaffAndDevicesRefresh;
            }
        }

        /// <summary>
        /// Writes the staff-and-devices flag under refreshLock, matching the reader above.
        /// </summary>
        private void SetWaitingInOnStaffAndDevicesRefresh(bool value)
        {
            lock (refreshLock)
            {
                waitingInOnStaffAndDevicesRefresh = value;
            }
        }
    }
}
