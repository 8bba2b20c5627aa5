/*
 * Validation helpers for the main view model's role and shift assignments. ValidateLoggedInUsers
 * keeps only location assignments at visible locations, splits both assignment lists into those
 * that need a log-on and those that do not, and reports the result as two flags. The smaller
 * predicates test single items by looking up staff or devices, comparing against the logged-in
 * user, or checking the current unit.
 */
using Ascom.Unite.Assign.Models;
using Ascom.Unite.Presentation.Facades.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ascom.Unite.Assign.Data;
using Ascom.Unite.Assign.Common;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Assign.ApplicationParts.Main
{
    public partial class MainViewModel : ViewModelBase
    {
        protected static string installedEventViewVersion = string.Empty;

        private async Task<AssignmentValidationModel[]> ValidateAssignments(IReadOnlyList<RoleAssignmentModel> unitRoleAssignments,
            IReadOnlyList<LocationRoleAssignmentModel> locationRoleAssignments)
        {
            // The role model has no staff role kind (cell server, companion) to check, so there is
            // nothing to report.
            var validationresult = new List<AssignmentValidationModel>();

            return validationresult.ToArray();
        }

        private (bool, bool) ValidateLoggedInUsers(IReadOnlyList<RoleAssignmentModel> unitRoleAssignments, IReadOnlyList<LocationRoleAssignmentModel> locationRoleAssignments)
        {
            // When the patients facade has EHR information, only locations with patients count.
            // The query is deferred, so each Contains call below runs it again.
            var locationIdsToCheck = LocationsWithRoles
                                    .Where(locWithRole => !locWithRole.IsHidden)
                                    .Where(locWithRole => !UniteFacade.Patients.HasEHRInformation || !locWithRole.Patients.IsEmpty)
                                    .Select(locWithRole => locWithRole.Location.Id);

            // Unit role assignments are not filtered by location, unlike the location assignments.
            var unitRoleAssignmentsOfUnitRolesToCheck = unitRoleAssignments.Where(assignment => assignment.NeedsLogOn).ToList();
            var locationAssignmentsOfUnitRolesToCheck = locationRoleAssignments.Where(assignment => locationIdsToCheck.Contains(assignment.LocationWithRoles.Location.Id)).Where(assignment => assignment.NeedsLogOn).ToList();

            var unitRoleAssignmentsOfUnitRolesToNotCheck = unitRoleAssignments.Where(assignment => assignment.NoNeedToLogOn).ToList();
            var locationAssignmentsOfUnitRolesToNotCheck = locationRoleAssignments.Where(assignment => locationIdsToCheck.Contains(assignment.LocationWithRoles.Location.Id)).Where(assignment => assignment.NoNeedToLogOn).ToList();

            var hasPossibleOpenAssignments = locationAssignmentsOfUnitRolesToCheck.Any() || unitRoleAssignmentsOfUnitRolesToCheck.Any();

            // Example: one unit assignment needing log-on and none without gives (true, true).
            // Adding any no-log-on assignment gives (true, false). With nothing needing log-on,
            // both flags are false.
            var noOpenPossibleAssignments = hasPossibleOpenAssignments
                                                &&
                                                    !locationAssignmentsOfUnitRolesToNotCheck.Any()
                                                    && !unitRoleAssignmentsOfUnitRolesToNotCheck.Any();

            return (hasPossibleOpenAssignments, noOpenPossibleAssignments);
        }

        private bool IsMissingStaff(WorkShiftAssignmentModel wsa)
        {
            // Device-only assignments never count as missing staff. A null User passes a null id
            // to FindStaff.
            return wsa.IsDeviceOnlyAssignment == false && FindStaff(wsa.User?.Id) == null;
        }

        private bool IsMissingDevice(WorkShiftAssignmentModel wsa)
        {
            // Only device-only assignments can be missing a device.
            return wsa.IsDeviceOnlyAssignment && FindFunctionalDevice(wsa.DeviceAddress.Id) == null;
        }

        private bool RoleAssignedToOtherUser(LocationRoleAssignmentModel role)
        {
            return role.IsAssignedToSomeOneElse(LoggedInUserId);
        }

        private bool HasOtherUnit(DeviceWithUserModel user)
        {
            // True when the user's organizations do not include the unit currently selected in the
            // shell.
            return !user.User.Organizations.Contains(ShellViewModel.CurrentUnit.Id);
        }
    }
}
