/*
 * Keeps one saved shift activation per assignment area and derives assignment logs from activation
 * changes. StoreShiftActivation writes the activated assignment lists as one serialized blob per
 * area. GetActivatedAssignments reads that blob back into lists, and the area-wide queries and
 * team checks build on it, opening one context per area. The logging methods compare previous and
 * current work shift assignments. They add functional phone history rows, keep the current
 * functional phone users table in step, and sync the currently assigned users-with-roles table
 * through batched raw SQL. Every method opens and disposes its own Context, so no tracked state is
 * shared between calls.
 */
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.UtilityLibrary.Comparers;
using Ascom.Unite.UtilityLibrary.DotNet;
using Ascom.Unite.UtilityLibrary.Extensions;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.Entity.Migrations;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;

namespace Ascom.Unite.Services.Data.Repositories
{
    /// <summary>
    /// Every method builds a fresh Context from connectionString, which is inherited from
    /// Repository, so instances hold no per-call state.
    /// </summary>
    public class ShiftActivationRepository : Repository
    {
        #region Constructors

        /// <summary>
        /// Reads the connection string named "Context" from configuration. If that entry is
        /// missing, the indexer returns null and dereferencing it throws before any data access.
        /// </summary>
        public ShiftActivationRepository() : this(ConfigurationManager.ConnectionStrings["Context"].ConnectionString)
        {
        }

        public ShiftActivationRepository(string connectionString) : base(connectionString)
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Inserts or replaces the single activation row of an area. The whole set of seven lists
        /// is serialized together, so each call overwrites the earlier activation completely rather
        /// than merging with it.
        /// </summary>
        public virtual void StoreShiftActivation(int assignmentAreaId, string activatedByUserAccount, List<UserAssignmentLiteDataContract> baseUserAssignments, List<WorkShiftAssignmentSmallDataContract> baseWorkShiftAssignments, List<UserAssignmentLiteDataContract> dynamicUserAssignments, List<WorkShiftAssignmentSmallDataContract> dynamicWorkShiftAssignments, List<UserAssignmentLiteDataContract> staticUserAssignments, List<WorkShiftAssignmentSmallDataContract> staticWorkShiftAssignments, List<UserAssignmentLiteDataContract> pushedUserAssignments, DateTime activationDateTime)
        {
            using (var dbcontext = new Context(connectionString))
            {
                // Serialization runs before any query, so a failure here leaves the database
                // untouched.
                var activatedAssignmentsBlob = ProtobufSerializationHelper.SerializeActivatedAssignments(baseUserAssignments, baseWorkShiftAssignments, dynamicUserAssignments, dynamicWorkShiftAssignments, staticUserAssignments, staticWorkShiftAssignments, pushedUserAssignments);
                // Single throws if the area id does not exist, which stops the save before any row
                // is added.
                var assignmentArea = dbcontext.AssignmentAreas.Single(item => item.Id == assignmentAreaId);

                // SingleOrDefault relies on at most one activation row per area and throws if two
                // exist.
                var existingShiftActivation = dbcontext.ShiftActivations.SingleOrDefault(item => item.AssignmentArea.Id == assignmentAreaId);
                if (existingShiftActivation == null)
                {
                    // BlobKind is always written as 1, and GetActivatedAssignments only
                    // deserializes rows with that kind.
                    dbcontext.ShiftActivations.Add(new ShiftActivation
                    {
                        ActivatedAssignmentsBlob = activatedAssignmentsBlob,
                        BlobKind = 1,
                        ActivatedByUserAccount = activatedByUserAccount,
                        ActivationDateTime = activationDateTime.ToUniversalTime(),
                        AssignmentArea = assignmentArea,
                    });
                }
                else
                {
                    existingShiftActivation.ActivatedAssignmentsBlob = activatedAssignmentsBlob;
                    existingShiftActivation.BlobKind = 1;
                    existingShiftActivation.ActivatedByUserAccount = activatedByUserAccount;
                    // Times are stored in UTC; GetActivatedAssignments converts them back with
                    // ToLocalTime.
                    existingShiftActivation.ActivationDateTime = activationDateTime.ToUniversalTime();
                    existingShiftActivation.AssignmentArea = assignmentArea;
                }

                dbcontext.SaveChanges();
            }
        }

        /// <summary>
        /// Returns the area's activation with all seven lists filled for the given work shift ids.
        /// The lists are created empty up front, so callers get empty collections rather than nulls
        /// when the area has no activation or its BlobKind is not 1.
        /// </summary>
        public virtual ShiftActivationLiteDataContract GetActivatedAssignments(int assignmentAreaId, int baseWorkShiftId, int dynamicWorkShiftId, int staticWorkShiftId)
        {
            using (var dbcontext = new Context(connectionString))
            {
                var asmtsDC = new ShiftActivationLiteDataContract
                {
                    BaseUserAssignments = new List<UserAssignmentLiteDataContract>(),
                    BaseWorkShiftAssignmentsLite = new List<WorkShiftAssignmentLiteDataContract>(),
                    DynamicUserAssignments = new List<UserAssignmentLiteDataContract>(),
                    DynamicWorkShiftAssignmentsLite = new List<WorkShiftAssignmentLiteDataContract>(),
                    StaticUserAssignments = new List<UserAssignmentLiteDataContract>(),
                    StaticWorkShiftAssignmentsLite = new List<WorkShiftAssignmentLiteDataContract>(),
                    PushedUserAssignments = new List<UserAssignmentLiteDataContract>(),
                };

                var existingShiftActivation = dbcontext.ShiftActivations.SingleOrDefault(item => item.AssignmentArea.Id == assignmentAreaId);
                if (existingShiftActivation == null)
                    return asmtsDC;

                asmtsDC.ActivatedByUserAccount = existingShiftActivation.ActivatedByUserAccount;
                // The reverse of the ToUniversalTime applied in StoreShiftActivation.
                asmtsDC.ActivationDateTime = existingShiftActivation.ActivationDateTime.ToLocalTime();
                if (existingShiftActivation.BlobKind == 1)
                {
                    // The as-casts succeed because the properties still hold the List instances
                    // created above; the helper fills those lists in place.
                    ProtobufSerializationHelper.DeserializeActivatedAssignments(existingShiftActivation.ActivatedAssignmentsBlob
                        , baseWorkShiftId, asmtsDC.BaseUserAssignments as List<UserAssignmentLiteDataContract>, asmtsDC.BaseWorkShiftAssignmentsLite as List<WorkShiftAssignmentLiteDataContract>
                        , dynamicWorkShiftId, asmtsDC.DynamicUserAssignments as List<UserAssignmentLiteDataContract>, asmtsDC.DynamicWorkShiftAssignmentsLite as List<WorkShiftAssignmentLiteDataContract>
                        , staticWorkShiftId, asmtsDC.StaticUserAssignments as List<UserAssignmentLiteDataContract>, asmtsDC.StaticWorkShiftAssignmentsLite as List<WorkShiftAssignmentLiteDataContract>
                        , asmtsDC.PushedUserAssignments as List<UserAssignmentLiteDataContract>);
                    // Enriches the pushed user assignments against all three work shift lists and
                    // needs the open dbcontext, so it must run inside this using block.
                    ProtobufSerializationHelper.AddWorkShiftAssignmentDataAndSharedDeviceLoginInfo(asmtsDC.PushedUserAssignments, asmtsDC.DynamicWorkShiftAssignmentsLite.Concat(asmtsDC.StaticWorkShiftAssignmentsLite).Concat(asmtsDC.BaseWorkShiftAssignmentsLite), dbcontext);
                }

                return asmtsDC;
            }
        }

        /// <summary>
        /// A lazy iterator: the area ids are read on the first MoveNext, and every area is then
        /// loaded and deserialized one at a time. An area is yielded when any pushed, dynamic or
        /// static entry matches a given user id or device address id; base work shift assignments
        /// are not checked.
        /// </summary>
        public virtual IEnumerable<int> ActivatedAssignmentAreasForUsersOrDeviceAddresses(int[] userIds, int[] deviceAddressIds)
        {
            List<int> assignmentAreaIds;
            using (var dbcontext = new Context(connectionString))
            {
                // Ids are copied into a list and the context is disposed before the loop, because
                // each GetActivatedAssignments call opens its own context.
                assignmentAreaIds = dbcontext.AssignmentAreas.Select(aa => aa.Id).ToList();
            }

            foreach (var assignmentAreaId in assignmentAreaIds)
            {
                // The work shift ids 1, 2 and 3 are passed as fixed arguments for base, dynamic
                // and static.
                var assignments = GetActivatedAssignments(assignmentAreaId, 1, 2, 3);

                var usersOrDeviceAddressesAreAffected = assignments.PushedUserAssignments.Any(pua => userIds.Contains(pua.UserId) || deviceAddressIds.Contains(pua.DeviceAddressId));
                var affectedViaWorkShiftAssignments = assignments.DynamicWorkShiftAssignmentsLite.Any(wsa => userIds.Contains(wsa.UserId) || deviceAddressIds.Contains(wsa.DeviceAddressId))
                    || assignments.StaticWorkShiftAssignmentsLite.Any(wsa => userIds.Contains(wsa.UserId) || deviceAddressIds.Contains(wsa.DeviceAddressId));

                if (usersOrDeviceAddressesAreAffected || affectedViaWorkShiftAssignments)
                    yield return assignmentAreaId;
            }
        }

        /// <summary>
        /// Checks the dynamic and static lists of the team's area for the team id, either directly
        /// or inside a team-role combination. First throws if no team has this id.
        /// </summary>
        public virtual bool IsTeamUsedInActivatedShift(int teamId)
        {
            using (var dbcontext = new Context(connectionString))
            {
                var assignmentAreaId = dbcontext.Teams.First(t => t.Id == teamId).AssignmentArea.Id;

                // Opens a second context while the outer one is still open; the outer one is used
                // only to find the area id.
                var assignmentsDataContract = GetActivatedAssignments(assignmentAreaId, 1, 2, 3);

                // NullAsEmpty guards the team-role combinations, which may be null on deserialized
                // entries.
                var teamIsUsedInWorkShiftAssignment = assignmentsDataContract.DynamicWorkShiftAssignmentsLite.NullAsEmpty().Any(wsa => teamId == wsa.TeamId || wsa.TeamRoleCombinations.NullAsEmpty().Any(trc => teamId == trc.TeamId))
                    || assignmentsDataContract.StaticWorkShiftAssignmentsLite.NullAsEmpty().Any(wsa => teamId == wsa.TeamId || wsa.TeamRoleCombinations.NullAsEmpty().Any(trc => teamId == trc.TeamId));

                var teamIsUsedInUserAssignment = assignmentsDataContract.DynamicUserAssignments.NullAsEmpty().Any(wsa => teamId == wsa.TeamId) ||
                    assignmentsDataContract.StaticUserAssignments.NullAsEmpty().Any(wsa => teamId == wsa.TeamId);

                return teamIsUsedInWorkShiftAssignment || teamIsUsedInUserAssignment;
            }
        }

        /// <summary>
        /// Gathers dynamic and static work shift assignments from every area into one list, leaving
        /// out base assignments; an area with no activation adds nothing.
        /// </summary>
        public virtual IEnumerable<WorkShiftAssignmentLiteDataContract> GetAllActivatedWorkShiftAssignments()
        {
            var result = new List<WorkShiftAssignmentLiteDataContract>();
            List<AssignmentArea> assignmentAreaIds;
            using (var dbcontext = new Context(connectionString))
            {
                // Whole area entities are loaded, though only Id is used afterwards.
                assignmentAreaIds = dbcontext.AssignmentAreas.ToList();
            }

            foreach (var assignmentAreaId in assignmentAreaIds)
            {
                var assignments = GetActivatedAssignments(assignmentAreaId.Id, 1, 2, 3);
                result.AddRange(assignments.DynamicWorkShiftAssignmentsLite.Concat(assignments.StaticWorkShiftAssignmentsLite));
            }

            return result;
        }

        /// <summary>
        /// Adds history rows for functional phones by comparing by device address id. Example:
        /// previous is device 10 with user A and device 11 with user B; current is device 10 with
        /// user C and device 12 with user D. The result is a row for C on 10 (modified), a row for
        /// D on 12 (new), and a row for 11 with a null user (removed, if B is not hidden).
        /// </summary>
        public void LogShiftActivationFunctionalPhoneAssignments(IEnumerable<WorkShiftAssignmentSmallDataContract> currentWorkshiftAssignments,
            IEnumerable<WorkShiftAssignmentSmallDataContract> previousWorkshiftAssignments,
            DateTime activationDateTime)
        {
            // Assignments without a device address, or with a non-functional one, are ignored on
            // both sides.
            var previousFunctionalAssignments = previousWorkshiftAssignments.Where(assignment => assignment.DeviceAddress != null && assignment.DeviceAddress.Kind == DeviceAddressKindDataContract.Functional);
            var currentFunctionalAssignments = currentWorkshiftAssignments.Where(assignment => assignment.DeviceAddress != null && assignment.DeviceAddress.Kind == DeviceAddressKindDataContract.Functional);

            var removed = previousFunctionalAssignments
                .Where(previous => !previous.User.IsHidden && !currentFunctionalAssignments.Any(current => previous.DeviceAddress.Id == current.DeviceAddress.Id));

            // The join pairs assignments that share a device address id; only pairs whose user
            // changed count as modified, and the current side is kept.
            var modifiedInShift = currentFunctionalAssignments.Join(previousFunctionalAssignments, current => current.DeviceAddress.Id, prev => prev.DeviceAddress.Id, (current, prev) => new { current, prev })
                .Where(joinedSet => joinedSet.current.User.Id != joinedSet.prev.User.Id)
                .Select(joinedSet => joinedSet.current);

            var newInShift = currentFunctionalAssignments.Where(current => !previousFunctionalAssignments.Any(previous => previous.DeviceAddress.Id == current.DeviceAddress.Id));

            // Removed entries pass true so their UserId is written as null.
            var newEntries = modifiedInShift.Concat(newInShift)
                .Select(assignment => ToFunctionalPhoneAssignmentLogEntry(assignment, activationDateTime))
                .Concat(removed.Select(assignment => ToFunctionalPhoneAssignmentLogEntry(assignment, activationDateTime, true)));

            using (var dbcontext = new Context(connectionString))
            {
                dbcontext.FunctionalPhoneAssignmentLogEntries.AddRange(newEntries);
                dbcontext.SaveChanges();
            }
        }

        /// <summary>
        /// Keeps the current functional phone users rows of an area in step with the shift. Unlike
        /// the history method, an old row counts as removed when no current assignment has the same
        /// device and the same user, so a device whose user changed yields both a removal and a
        /// modification. Hidden users are left out of both removed and new.
        /// </summary>
        public void LogCurrentFunctionalPhoneAssignments(int assignmentAreaId, IEnumerable<WorkShiftAssignmentSmallDataContract> currentWorkshiftAssignments, IEnumerable<WorkShiftAssignmentSmallDataContract> previousWorkshiftAssignments)
        {
            var previousFunctionalAssignments = previousWorkshiftAssignments.Where(assignment => assignment.DeviceAddress != null && assignment.DeviceAddress.Kind == DeviceAddressKindDataContract.Functional);
            var currentFunctionalAssignments = currentWorkshiftAssignments.Where(assignment => assignment.DeviceAddress != null && assignment.DeviceAddress.Kind == DeviceAddressKindDataContract.Functional);

            // Example: previous 10/A and 11/C, current 10/C. 10/A is removed because the user
            // changed, and 11/C is removed because no current entry uses device 11.
            var removed = previousFunctionalAssignments
                .Where(previous => !previous.User.IsHidden && currentFunctionalAssignments.All(current => (previous.DeviceAddress.Id == current.DeviceAddress.Id && previous.User.Id != current.User.Id) || previous.DeviceAddress.Id != current.DeviceAddress.Id));

            var modifiedInShift = currentFunctionalAssignments.Join(previousFunctionalAssignments, current => current.DeviceAddress.Id, prev => prev.DeviceAddress.Id, (current, prev) => new { current, prev })
                .Where(joinedSet => joinedSet.current.User.Id != joinedSet.prev.User.Id)
                .Select(joinedSet => joinedSet.current);

            var newInShift = currentFunctionalAssignments.Where(current => previousFunctionalAssignments.All(previous => previous.DeviceAddress.Id != current.DeviceAddress.Id) && !current.User.IsHidden);

            //Remove currentPhoneUsers that are no longer in linked phones
            removed = removed.Where(removedAssignment => modifiedInShift.All(modified => modified.User.Id != removedAssignment.User.Id));

            using (var dbcontext = new Context(connectionString))
            {
                if (removed.Any())
                {
                    // The built entities are attached as Deleted, so SaveChanges deletes rows by
                    // the key of these new objects without loading them first.
                    foreach (var removedUser in removed.Select(item => CurrentFunctionalPhoneAssignmentsLogEntry(assignmentAreaId, item)))
                    {
                        dbcontext.Entry(removedUser).State = EntityState.Deleted;
                    }
                }

                if (newInShift.Any())
                {
                    var newEntries = newInShift
                        .Select(item => CurrentFunctionalPhoneAssignmentsLogEntry(assignmentAreaId, item));
                    dbcontext.CurrentFunctionalPhoneUsers.AddRange(newEntries);
                }

                if (modifiedInShift.Any())
                {
                    foreach (var entry in modifiedInShift.Select(item => CurrentFunctionalPhoneAssignmentsLogEntry(assignmentAreaId, item)))
                    {
                        // AddOrUpdate inserts or updates each entry by its key, so the entry for a
                        // device whose user changed is written in place.
                        dbcontext.CurrentFunctionalPhoneUsers.AddOrUpdate(entry);
                    }
                }
                dbcontext.SaveChanges();
            }
        }

        /// <summary>
        /// Maps the role of each user assignment to a user role through
        /// assignmentRoleToUserRoleMap, but only for users on visible or shared-login work shift
        /// assignments. The indexer throws KeyNotFoundException for an unmapped assignment role.
        /// </summary>
        internal void LogCurrentlyAssignedUsersWithRoles(int assignmentAreaId, List<WorkShiftAssignmentSmallDataContract> currentWorkshiftAssignments, List<UserAssignmentLiteDataContract> userAssignments, Dictionary<int, int> assignmentRoleToUserRoleMap, int organizationId)
        {
            var userIds = currentWorkshiftAssignments
                .Where(item => !item.User.IsHidden || item.DeviceAddress?.DeviceTypeWithCategory.ShareKind == DeviceShareKindDataContract.SharedLogin)
                .Select(item => item.User.Id)
                .ToList();

            // The comparer is needed because UserWithRole has no equality of its own. The same
            // user with two assignment roles that map to one user role collapses to a single pair,
            // for example (5, 7) twice becomes one.
            var currentlyAssignedUsersWithRoles = userAssignments
                .Where(item => userIds.Contains(item.UserId))
                .Select(item => new UserWithRole { UserId = item.UserId, UserRoleIdOrZero = assignmentRoleToUserRoleMap[item.AssignmentRoleId] })
                .Distinct(Equality.With<UserWithRole>((x, y) => x.UserId == y.UserId && x.UserRoleIdOrZero == y.UserRoleIdOrZero, x => x.UserId.GetHashCode() * 23 + x.UserRoleIdOrZero.GetHashCode()))
                .ToList();

            LogCurrentlyAssignedUsersWithRoles(assignmentAreaId, currentlyAssignedUsersWithRoles, organizationId);
        }

        /// <summary>
        /// Variant without roles: every kept user gets UserRoleIdOrZero 0, with no deduplication.
        /// </summary>
        internal void LogCurrentlyAssignedUsersWithRoles(int assignmentAreaId, List<WorkShiftAssignmentSmallDataContract> currentWorkshiftAssignments, int organizationId)
        {
            var currentlyAssignedUsersWithRoles = currentWorkshiftAssignments
                .Where(item => !item.User.IsHidden || item.DeviceAddress?.DeviceTypeWithCategory.ShareKind == DeviceShareKindDataContract.SharedLogin)
                .Select(item => new UserWithRole { UserId = item.User.Id, UserRoleIdOrZero = 0 })
                .ToList();

            LogCurrentlyAssignedUsersWithRoles(assignmentAreaId, currentlyAssignedUsersWithRoles, organizationId);
        }

        /// <summary>
        /// Syncs the table for one area by diffing (UserId, UserRoleIdOrZero) pairs between the
        /// stored rows and the given list. It then deletes and inserts through raw SQL in batches
        /// of 1000.
        /// </summary>
        private void LogCurrentlyAssignedUsersWithRoles(int assignmentAreaId, List<UserWithRole> currentlyAssignedUsersWithRoles, int organizationId)
        {
            using (var dbcontext = new Context(connectionString))
            {
                // Materialized with ToList before any SQL runs, so the diff below is not affected
                // by the deletes.
                var previouslyAssignedUsersWithRoles = dbcontext.CurrentlyAssignedUsersWithRoles.Where(item => item.AssignmentAreaId == assignmentAreaId)
                    .Select(curr => new { curr.UserId, curr.UserRoleIdOrZero })
                    .ToList();

                var removed = previouslyAssignedUsersWithRoles
                    .Where(prev => !currentlyAssignedUsersWithRoles.Any(curr => curr.UserId == prev.UserId && curr.UserRoleIdOrZero == prev.UserRoleIdOrZero))
                    .Select(prev => new { prev.UserId, prev.UserRoleIdOrZero })
                    .ToList();

                // Deferred; each Skip/Take pass re-evaluates it against the fixed previous list.
                var added = currentlyAssignedUsersWithRoles
                    .Where(curr => !previouslyAssignedUsersWithRoles.Any(prev => prev.UserId == curr.UserId && prev.UserRoleIdOrZero == curr.UserRoleIdOrZero));

                var i = 0;
                // Example: 2500 added rows run as batches of 1000, 1000 and 500, and the empty
                // fourth Take ends the loop. SQL Server accepts at most 1000 rows in one VALUES
                // list.
                var batchSize = 1000;

                var removedBatch = removed.Skip(i).Take(batchSize).ToList();
                var sb = new System.Text.StringBuilder();
                while (removedBatch.Any())
                {
                    // Builds one DELETE per batch that ORs together an exact match on each pair.
                    // All values are integers, so they are formatted straight into the text.
                    var firstPreformattedString = $"DELETE [StaffAllocation].[CurrentlyAssignedUserWithRoles] WHERE [AssignmentAreaId] = {assignmentAreaId} AND (";
                    var orPreformattedString = " OR ";

                    var preformattedString = firstPreformattedString;
                    foreach (var item in removedBatch)
                    {
                        sb.AppendLine(preformattedString);
                        sb.Append($"([UserId] = {item.UserId} AND [UserRoleIdOrZero] = {item.UserRoleIdOrZero})");
                        preformattedString = orPreformattedString;
                    }

                    // Closes the parenthesis opened after AND in the first line of the statement.
                    sb.AppendLine(")");
                    dbcontext.Database.ExecuteSqlCommand(sb.ToString());

                    i += batchSize;
                    removedBatch = removed.Skip(i).Take(batchSize).ToList();
                }

                i = 0;
                var addedBatch = added.Skip(i).Take(batchSize).ToList();
                while (addedBatch.Any())
                {
                    // The builder is cleared first, so each INSERT holds only its own batch of
                    // rows.
                    sb.Clear();
                    var firstPreformattedString = "INSERT [StaffAllocation].[CurrentlyAssignedUserWithRoles]([AssignmentAreaId], [UserId], [UserRoleIdOrZero], [UserRoleId], [OrganizationId]) VALUES ";
                    var orPreformattedString = ", ";

                    var preformattedString = firstPreformattedString;
                    foreach (var item in addedBatch)
                    {
                        sb.AppendLine(preformattedString);
                        // UserRoleId gets SQL null when the role is zero, while UserRoleIdOrZero
                        // keeps the 0.
                        sb.Append($"({assignmentAreaId}, {item.UserId}, {item.UserRoleIdOrZero}, {ToNullOrInt(item.UserRoleIdOrZero)}, {organizationId})");
                        preformattedString = orPreformattedString;
                    }
                    dbcontext.Database.ExecuteSqlCommand(sb.ToString());

                    i += batchSize;
                    addedBatch = added.Skip(i).Take(batchSize).ToList();
                }

                dbcontext.SaveChanges();
            }
        }

        /// <summary>
        /// Returns the SQL literal "null" for 0, otherwise the id formatted invariantly so the
        /// culture cannot change the digits.
        /// </summary>
        private string ToNullOrInt(int userRoleIdOrZero)
        {
            return userRoleIdOrZero == 0 ? "null" : userRoleIdOrZero.ToStringInvariant();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Plain field holder with no equality members; comparisons are supplied where they are
        /// needed.
        /// </summary>
        private class UserWithRole
        {
            public int UserId;
            public int UserRoleIdOrZero;
        }

        /// <summary>
        /// Builds a current functional phone user row. When the category IP is the loopback
        /// address, the module's IP is used instead. Every "SHARED:" occurrence is stripped from
        /// the number, so "SHARED:1234" becomes "1234".
        /// </summary>
        private static CurrentFunctionalPhoneUser CurrentFunctionalPhoneAssignmentsLogEntry(int assignmentAreaId, WorkShiftAssignmentSmallDataContract assignment)
        {
            return new CurrentFunctionalPhoneUser
            {
                AssignmentAreaId = assignmentAreaId,
                UserId = assignment.User.Id,
                DeviceAddressId = assignment.DeviceAddress.Id,
                ModuleIp = assignment.DeviceAddress.DeviceTypeWithCategory.Category.Ip == "127.0.0.1" ? assignment.DeviceAddress.DeviceTypeWithCategory.Category.Module.Ip : assignment.DeviceAddress.DeviceTypeWithCategory.Category.Ip,
                NumberAddress = assignment.DeviceAddress.NumberAddress.Replace("SHARED:", string.Empty),
                Service = assignment.DeviceAddress.DeviceTypeWithCategory.Category.Service
            };
        }

        /// <summary>
        /// Builds a history row whose user is null when the user is hidden or shouldSetUserToNull
        /// is true. The IP and number are derived the same way as in
        /// CurrentFunctionalPhoneAssignmentsLogEntry, and activationDateTime is stored as passed,
        /// without conversion.
        /// </summary>
        private static FunctionalPhoneAssignmentLogEntry ToFunctionalPhoneAssignmentLogEntry(WorkShiftAssignmentSmallDataContract assignment, DateTime activationDateTime, bool shouldSetUserToNull = false)
        {
            return new FunctionalPhoneAssignmentLogEntry
            {
                UserId = !assignment.User.IsHidden && !shouldSetUserToNull ? (int?)assignment.User.Id : null,
                DeviceAddressId = assignment.DeviceAddress.Id,
                ModuleIp = assignment.DeviceAddress.DeviceTypeWithCategory.Category.Ip == "127.0.0.1" ? assignment.DeviceAddress.DeviceTypeWithCategory.Category.Module.Ip : assignment.DeviceAddress.DeviceTypeWithCategory.Category.Ip,
                NumberAddress = assignment.DeviceAddress.NumberAddress.Replace("SHARED:", string.Empty),
                ActivationDateTime = activationDateTime
            };
        }
        #endregion
    }
}
