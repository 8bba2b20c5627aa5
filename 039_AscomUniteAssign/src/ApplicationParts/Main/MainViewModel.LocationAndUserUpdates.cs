/*
 * Reacts to refresh and change events for locations, events, work shifts, roles and users on
 * behalf of the main view model. Most handlers merge a refresh's Updated, Deleted and Added items.
 * They check whether any of them touch the current unit, the assignment area, the shown roles or
 * the shown locations. If so, they ask refreshManager, with a reason, to refresh the assignments
 * and locations view, the shift selector, or both. User refreshes are applied in place instead:
 * they edit the Staff and SearchStaff lists, notify role rows, sync personal devices and unassign
 * deleted users.
 */
using Ascom.Unite.Assign.Common;
using Ascom.Unite.Assign.Controls;
using Ascom.Unite.Assign.Data;
using Ascom.Unite.Assign.LocalizedResources;
using Ascom.Unite.Assign.Models;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.UtilityLibrary.Comparers;
using Ascom.Unite.UtilityLibrary.Extensions;
using Prism.Commands;
using Prism.Events;
using Prism.Mef.Modularity;
using Prism.Regions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ascom.Unite.Assign.ApplicationParts.Main
{
  public partial class MainViewModel : ViewModelBase
  {
    /// <summary>
    /// Only e.Item2 is read, as a location id. The first location model matching it has its swing
    /// state reloaded, and no match does nothing.
    /// </summary>
    private async void OnLocationSwingUpdated(object sender, Tuple<int, int> e)
    {
      LocationWithRolesModel location = LocationsWithRoles.FirstOrDefault(lwr => lwr.Location.Id == e.Item2);

      if (location != null)
      {
        await location.SetSwingState();
      }
    }

    private void OnHiddenLocationsUpdated(object sender, int assignmentAreaId)
    {
      // Changes to hidden locations in other assignment areas are ignored.
      if (AssignmentArea.Id == assignmentAreaId)
      {
        refreshManager.AssignmentsAndLocationsNeedsRefresh(RefreshReason.LocationChanges);
      }
    }

    private void OnEventLocationRelationsRefreshed(object sender, IReadOnlyList<int> orgIds)
    {
      // The ids are matched against the shell's current unit, and a match flags both the shift
      // selector and the assignments and locations view.
      if (orgIds.Contains(ShellViewModel.CurrentUnit.Id))
      {
        refreshManager.ShiftSelectorNeedsRefresh(RefreshReason.EventLocationRelationChanges);
        refreshManager.AssignmentsAndLocationsNeedsRefresh(RefreshReason.EventLocationRelationChanges);
      }
    }

    private void OnEventsRefreshed(object sender, RepositoryRefreshEventArgs<EventLiteWithLocationLiteModel> e)
    {
      // Each location id referenced by any changed event is taken once. A refresh is requested as
      // soon as one of them is contained in any shown location model; for example, an event
      // touching location 7 triggers it when some model contains 7.
      if (e.Updated
            .Concat(e.Deleted)
            .Concat(e.Added)
            .ToList()
            .SelectMany(@event => @event.LocationIds)
            .Distinct()
            .AnyOccursIn(LocationsWithRoles, (locId, model) => model.ContainsLocation(locId)))
      {
        refreshManager.AssignmentsAndLocationsNeedsRefresh(RefreshReason.EventChanges);
      }
    }

    private void OnWorkShiftsRefreshed(object sender, RepositoryRefreshEventArgs<WorkShiftModel> e)
    {
      // Only non-base work shifts of the current assignment area count, so changes to base shifts
      // never refresh the selector.
      if (e.Updated
            .Concat(e.Deleted)
            .Concat(e.Added)
            .ToList()
            .Any(ws => ws.AssignmentArea.Id == AssignmentArea.Id && !ws.IsBase))
      {
        refreshManager.ShiftSelectorNeedsRefresh(RefreshReason.WorkShiftChanges);
      }
    }

    private void OnLocationsRefreshed(object sender, RepositoryRefreshEventArgs<LocationModel> e)
    {
      // Triggers when any changed location, deleted ones included, lists an organization with the
      // current unit's id.
      if (e.Updated
            .Concat(e.Deleted)
            .Concat(e.Added)
            .ToList()
            .SelectMany(loc => loc.Organizations)
            .Distinct()
            .Any(org => org.Id == ShellViewModel.CurrentUnit.Id))
      {
        refreshManager.AssignmentsAndLocationsNeedsRefresh(RefreshReason.LocationChanges);
      }
    }

    private void OnAssignmentRolesRefreshed(object sender, RepositoryRefreshEventArgs<AssignmentRoleModel> e)
    {
      List<AssignmentRoleModel> events = e.Updated.Concat(e.Added).Concat(e.Deleted).ToList();

      // Location roles are matched on their own Id, but unit roles on their Role.Id.
      if (events.AnyOccursIn(LocationRoles, (role, model) => model.Id == role.Id) ||
          events.AnyOccursIn(UnitRoles, (role, model) => model.Role.Id == role.Id))
      {
        refreshManager.ShiftSelectorNeedsRefresh(RefreshReason.RoleChanges);
        refreshManager.AssignmentsAndLocationsNeedsRefresh(RefreshReason.RoleChanges);
      }
    }

    private void OnUsersRefreshed(object sender, RepositoryRefreshEventArgs<UserModel> e)
    {
      // Each non-empty set is handled separately and in this order: additions, then updates, then
      // deletions.
      if (e.Added.Any())
      {
        OnUsersAdded(e.Added);
      }

      if (e.Updated.Any())
      {
        OnUsersUpdated(e.Updated);
      }

      if (e.Deleted.Any())
      {
        OnUsersDeleted(e.Deleted);
      }
    }

    private void OnUsersAdded(IReadOnlyList<UserModel> added)
    {
      // Added users only go into the search list, and only while it is shown. Each wrapped user is
      // passed to DereferenceStaff and inserted at its natural-sort position by display name, so
      // "Bed 2" lands before "Bed 10".
      if (ShowSearchStaffList)
      {
        NaturalSortComparer sortComparer = new NaturalSortComparer();

        foreach (DeviceWithUserModel d in added.Select(u => new DeviceWithUserModel(u)))
        {
          DereferenceStaff(d, UniteFacade);
          SearchStaff.AddOrdered(d, (x, y) => sortComparer.CompareTo(x.DisplayName, y.DisplayName));
        }
      }
    }

    private void OnUsersUpdated(IReadOnlyList<UserModel> updated)
    {
      NaturalSortComparer sortComparer = new NaturalSortComparer();
      List<int> updatedIds = updated.Select(u => u.Id).ToList();

      // Rows that already show an updated user are told to re-read it.
      Staff.Where(s => updatedIds.Contains(s.User.Id)).ForEach(s => s.NotifyChanged());
      SearchStaff.Where(s => updatedIds.Contains(s.User.Id)).ForEach(s => s.NotifyChanged());

      List<int> staffListIds = Staff.Select(s => s.User.Id).ToList();

      // Updated users who now belong to the current unit but are missing from Staff are inserted
      // in natural display-name order.
      updated.Where(u => !staffListIds.Contains(u.Id) && u.Organizations.Contains(ShellViewModel.CurrentUnit.Id))
             .ForEach(u => Staff.AddOrdered(new DeviceWithUserModel(u), (x, y) => sortComparer.CompareTo(x.DisplayName, y.DisplayName)));

      List<int> doesNotBelongToThisUnit = updated.Where(u => !u.Organizations.Contains(ShellViewModel.CurrentUnit.Id)).Select(u => u.Id).ToList();

      // Users who left the unit leave Staff only when UserHasAssignments is false for them, so
      // users with assignments stay listed.
      Staff.RemoveWhere(s => doesNotBelongToThisUnit.Contains(s.User.Id) && !UserHasAssignments(s));

      // Location role rows showing an updated user as assigned or inherited are notified; unit
      // roles are only checked for the assigned user.
      LocationsWithRoles.SelectMany(lwr => lwr.Roles)
                        .Where(role => (role.Assigned?.User != null && updatedIds.Contains(role.Assigned.User.Id)) ||
                                       (role.Inherited?.User != null && updatedIds.Contains(role.Inherited.User.Id)))
                        .ForEach(role => role.NotifyChanged());

      UnitRoles.Where(x => x.Assigned?.User != null && updatedIds.Contains(x.Assigned.User.Id))
               .ForEach(x => x.NotifyChanged());

      // Users without a main device lose any personal device from their rows in both lists. Users
      // with one get it added or replaced below.
      foreach (UserModel user in updated.Where(u => u.MainDeviceAddress == null))
      {
        RemovePersonalDeviceIfNecessary(FindStaff(user.Id));
        RemovePersonalDeviceIfNecessary(FindSearchedStaff(user.Id));
      }

      foreach (UserModel user in updated.Where(u => u.MainDeviceAddress != null))
      {
        AddPersonalDeviceIfNecessary(user, FindStaff(user.Id));
        AddPersonalDeviceIfNecessary(user, FindSearchedStaff(user.Id));
      }
    }

    private void RemovePersonalDeviceIfNecessary(DeviceWithUserModel staff)
    {
      // A null row (user not in that list) is ignored. The device is cleared, but the row's
      // current badge is kept.
      if (staff != null && staff.IsPersonalDevice)
      {
        UpdateDeviceAndBadgeForUser(staff, null, staff.Badge);
      }
    }

    private void AddPersonalDeviceIfNecessary(UserModel user, DeviceWithUserModel staff)
    {
      if (staff != null)
      {
        // The update runs when the row shows no personal device, or one whose Id differs from the
        // main device address Id. The row's user gets the new main address and a fresh copy of the
        // address list before the device is swapped, badge kept.
        if (!staff.IsPersonalDevice || (staff.IsPersonalDevice && staff.Device.Id != user.MainDeviceAddress.Id))
        {
          staff.User.MainDeviceAddress = user.MainDeviceAddress;
          staff.User.DeviceAddresses.Clear();
          user.DeviceAddresses.ForEach(da => staff.User.DeviceAddresses.Add(da));
          UpdateDeviceAndBadgeForUser(staff, user.MainDeviceAddress, staff.Badge);
        }
      }
    }

    private void OnUsersDeleted(IReadOnlyList<UserModel> deleted)
    {
      // Hidden users are excluded, and if no deleted user remains, nothing changes.
      List<int> deletedIds = deleted.Where(u => !u.IsHidden)
                                    .Select(u => u.Id)
                                    .ToList();

      if (!deletedIds.Any())
      {
        return;
      }

      // Assignments held by a deleted user in location roles or unit roles are merged with Union,
      // so one held in both appears once. If any exist, a single warning dialog is shown and then
      // each is unassigned.
      List<RoleAssignmentModel> personalDevices = LocationsWithRoles.SelectMany(lwr => lwr.Roles)
                                                                    .Where(x => x.Assigned?.User != null && deletedIds.Contains(x.Assigned.User.Id))
                                                                    .Union(UnitRoles.Where(x => x.Assigned?.User != null && deletedIds.Contains(x.Assigned.User.Id)))
                                                                    .ToList();

      if (personalDevices.Any())
      {
        // Show information message
        ShellViewModel.ShowInformationDialog(Strings.MainView_UsersDeleted_Title,
                                             Strings.MainView_UsersDeleted_Message,
                                             FeedbackKind.Warning);

        // unassign user as well as associated personal device from all assignements
        personalDevices.ForEach(assignment => DoUnassign(assignment, false));
      }

      // Remove users from all staff lists
      Staff.RemoveWhere(s => deletedIds.Contains(s.User.Id));
      SearchStaff.RemoveWhere(s => deletedIds.Contains(s.User.Id));

      // Set the user of the devices to the user attached to the device, if any
      Devices.Where(d => d.User != null && deletedIds.Contains(d.User.Id))
             .ForEach(d => d.User = d.Device.User);

      // The search device list gets the same fallback as Devices, so a device with no attached
      // user ends up with none.
      SearchDevices.Where(d => d.User != null && deletedIds.Contains(d.User.Id))
                   .ForEach(d => d.User = d.Device.User);
    }
  }
}
