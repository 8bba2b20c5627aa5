using Ascom.Unite.Assign.Models;
using Ascom.Unite.Presentation.Facades.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ascom.Unite.Assign.Data;
using Ascom.Unite.Assign.Services;
using Ascom.Unite.Services.Enumerations;
using Ascom.Unite.Assign.Common;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Assign.ApplicationParts.Main
{
    public partial class MainViewModel : ViewModelBase
    {
        protected static string installedEventViewVersion = string.Empty;

        /// <summary>
        /// Returns one entry per cell-server assignment that covers a location no companion covers;
        /// returns an empty array when there are no cell-server assignments.
        /// </summary>
        private async Task<AssignmentValidationModel[]> ValidateAssignments(IReadOnlyList<RoleAssignmentModel> unitRoleAssignments,
            IReadOnlyList<LocationRoleAssignmentModel> locationRoleAssignments)
        {
            var validationresult = new List<AssignmentValidationModel>();

            var locations = (await UniteFacade.Locations.GetLocationsByOrganization(ShellViewModel.CurrentUnit.Id)).ToList();

            // Pairs every event with every unit location and keeps an event only when its first
            // location is one of them; events with no locations are dropped, and Distinct removes
            // repeats.
            var events = UniteFacade.Events.Models.SelectMany(eve => locations, (eve, loc) => new { eve, loc }).Where(x => x.eve.Locations.Any() && x.eve.Locations.First().Id == x.loc.Id).Select(x => x.eve).Distinct().ToList();

            var locationIdsWithPatients = LocationsWithRoles
                .Where(locationWithRoles => locationWithRoles.Patients.Count != 0)
                .Select(locationWithRoles => locationWithRoles.Id);

            var roleAssignmentsWhereRoleIsCellServer = unitRoleAssignments.Where(assignment => assignment.StaffRoleType == RoleType.CellServer).ToList();
            // Location cell-server assignments count only where the location has at least one
            // patient; companion assignments below have no such filter.
            var locationRoleAssignmentsWhereRoleIsCellServer = locationRoleAssignments.Where(assignment => locationIdsWithPatients.Contains(assignment.LocationWithRoles.Location.Id)).Where(assignment => assignment.StaffRoleType == RoleType.CellServer).ToList();
            var roleAssignmentsWhereRoleIsCompanion = unitRoleAssignments.Where(assignment => assignment.StaffRoleType == RoleType.Companion).ToList();
            var locationRoleAssignmentsWhereRoleIsCompanion = locationRoleAssignments.Where(assignment => assignment.StaffRoleType == RoleType.Companion).ToList();

            if (locationRoleAssignmentsWhereRoleIsCellServer.Count > 0 || roleAssignmentsWhereRoleIsCellServer.Count > 0)
            {
                foreach (var loc in locations.ToList())
                {
                    // Unit-wide cell-server assignments are concatenated for every location, so
                    // each of them is checked again under each location and can be reported more
                    // than once.
                    var assignmentsWhereRoleIsCellServerForLocation = locationRoleAssignmentsWhereRoleIsCellServer.Where(role => role.LocationWithRoles.Location.Id == loc.Id).Concat(roleAssignmentsWhereRoleIsCellServer).ToList();
                    var collidingLocationIdsWhereRoleIsCellServer = assignmentsWhereRoleIsCellServerForLocation.SelectMany(role => role.Locations.Select(l => l.Id)).Distinct().ToList();

                    if (collidingLocationIdsWhereRoleIsCellServer.Count == 0)
                    {
                        continue;
                    }

                    // Unit-wide companion assignments cover locations for every location, just as
                    // unit-wide cell-server assignments are added to every location.
                    var validLocationIdsWhereRoleIsCompanion = locationRoleAssignmentsWhereRoleIsCompanion.Where(role => role.LocationWithRoles.Location.Id == loc.Id).Concat(roleAssignmentsWhereRoleIsCompanion).SelectMany(role => role.Locations.Select(l => l.Id)).Distinct().ToList();
                    // Locations covered by a cell server but by no companion; for example
                    // cell-server ids {1,2,3} minus companion ids {2} leaves {1,3}.
                    var unassignedLocationIds = collidingLocationIdsWhereRoleIsCellServer.Except(validLocationIdsWhereRoleIsCompanion).ToList();

                    foreach (var role in assignmentsWhereRoleIsCellServerForLocation.Where(assignment => assignment.Locations.Any(l => unassignedLocationIds.Contains(l.Id))).ToList())
                    {
                        // Each affected cell-server assignment is reported with all events whose
                        // first location is unassigned, not only those of that assignment's own
                        // locations.
                        validationresult.Add(new AssignmentValidationModel(role, events.Where(x => unassignedLocationIds.Contains(x.Locations.First().Id))));
                    }
                }
            }

            return validationresult.ToArray();
        }

        /// <summary>
        /// First value: some assignment in scope needs log-on. Second value: all such assignments
        /// need it, with none exempt.
        /// </summary>
        private (bool, bool) ValidateLoggedInUsers(IReadOnlyList<RoleAssignmentModel> unitRoleAssignments, IReadOnlyList<LocationRoleAssignmentModel> locationRoleAssignments)
        {
            var locationIdsToCheck = LocationsWithRoles
                                    .Where(locWithRole => !locWithRole.IsHidden)
                                    .Where(locWithRole => !UniteFacade.Patients.HasEHRInformation || !locWithRole.Patients.IsEmpty)
                                    .Select(locWithRole => locWithRole.Location.Id);

            var unitRoleAssignmentsOfUnitRolesToCheck = unitRoleAssignments.Where(assignment => assignment.NeedsLogOn).ToList();
            var locationAssignmentsOfUnitRolesToCheck = locationRoleAssignments.Where(assignment => locationIdsToCheck.Contains(assignment.LocationWithRoles.Location.Id)).Where(assignment => assignment.NeedsLogOn).ToList();

            var unitRoleAssignmentsOfUnitRolesToNotCheck = unitRoleAssignments.Where(assignment => assignment.NoNeedToLogOn).ToList();
            var locationAssignmentsOfUnitRolesToNotCheck = locationRoleAssignments.Where(assignment => locationIdsToCheck.Contains(assignment.LocationWithRoles.Location.Id)).Where(assignment => assignment.NoNeedToLogOn).ToList();

            var hasPossibleOpenAssignments = locationAssignmentsOfUnitRolesToCheck.Any() || unitRoleAssignmentsOfUnitRolesToCheck.Any();

            // True only when some assignment needs log-on and no assignment in scope is marked as
            // not needing it.
            var noOpenPossibleAssignments = hasPossibleOpenAssignments
                                                &&
                                                    !locationAssignmentsOfUnitRolesToNotCheck.Any()
                                                    && !unitRoleAssignmentsOfUnitRolesToNotCheck.Any();

            return (hasPossibleOpenAssignments, noOpenPossibleAssignments);
        }

        private bool IsMissingStaff(WorkShiftAssignmentModel wsa)
        {
            // A missing user yields a null id, so an assignment that is not device-only and has no
            // user counts as missing staff.
            return wsa.IsDeviceOnlyAssignment == false && FindStaff(wsa.User?.Id) == null;
        }

        private bool IsMissingDevice(WorkShiftAssignmentModel wsa)
        {
            return wsa.IsDeviceOnlyAssignment && FindFunctionalDevice(wsa.DeviceAddress.Id) == null;
        }

        private bool RoleAssignedToOtherUser(LocationRoleAssignmentModel role)
        {
            return role.IsAssignedToSomeOneElse(LoggedInUserId);
        }

        private bool HasOtherUnit(DeviceWithUserModel user)
        {
            return !user.User.Organizations.Contains(ShellViewModel.CurrentUnit.Id);
        }
    }
}
