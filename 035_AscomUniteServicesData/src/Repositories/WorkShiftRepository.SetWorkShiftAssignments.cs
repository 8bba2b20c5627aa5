/*
 * Replaces a work shift's set of assignments with the given list and commits every change in one
 * save. It checks that all entries share one owner and that the caller's user-assignments version
 * matches the stored one. It then diffs the incoming list against the stored rows to find
 * additions and removals. It also rewrites each serialized user-assignment blob for the shift,
 * updating badge and device ids and dropping entries whose device or team is no longer assigned.
 * Finally it flags an active shift as changed and issues a new version, so a caller holding the
 * old version is rejected next time.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Ascom.Unite.Services.Data.Converters;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.Services.Exceptions;

namespace Ascom.Unite.Services.Data.Repositories
{
    using System.Globalization;
    using UtilityLibrary.Comparers;
    using UtilityLibrary.Extensions;

    public partial class WorkShiftRepository : Repository
    {
        /// <summary>
        /// Sets the assignments for the shift and returns the newly added ones, the converted shift
        /// and two change flags. Throws ArgumentException for mixed owners, a missing 'none' team
        /// or an invalid added entry, and UserAssignmentVersionException on a version mismatch.
        /// </summary>
        [Obsolete("This method is deprecated from v3.0. Use UserAssignmentRepository.SetUserAssignment instead")]
        public virtual SetWorkShiftAssignmentsResultDataContract SetWorkShiftAssignments(
            WorkShiftDataContract workshift,
            IEnumerable<WorkShiftAssignmentDataContract> workShiftAssignments)
        {
            // Collects the entities created in this call so the result reports only the additions,
            // not the whole set.
            var assignmentsToAdd = new List<WorkShiftAssignment>();
            // Materialized because the list is enumerated many times below.
            var workShiftAssignmentsList = workShiftAssignments.ToList();

            // These two functions build the comparer used by both Except calls: entries are
            // matched with CompareWorkShiftAssignments together with the Id selector.
            Func<WorkShiftAssignmentDataContract, WorkShiftAssignmentDataContract, bool> equalityFunc = (x, y) => CompareWorkShiftAssignments(x, y);
            Func<WorkShiftAssignmentDataContract, int> getIdFunc = x => x.Id;

            // An empty input gives zero owners and passes the check, so every stored assignment
            // then counts as removed.
            var assignmentOwnerIds = workShiftAssignmentsList.Select((wsa) => wsa.OwnerId).Distinct().ToList();
            if (assignmentOwnerIds.Count > 1)
            {
                throw new ArgumentException($"All work shift assignments must have the same owner! work shift: {workshift.Id}, owners: {assignmentOwnerIds.ToString((id) => id.ToString())}");
            }

            using (var context = new Context(connectionString))
            {
                var dbWorkshift = context.WorkShifts.Single(item => item.Id == workshift.Id);
                if (dbWorkshift == null)
                {
                    throw new ArgumentException($"Work shift with id {workshift.Id} was not found");
                }

                if (dbWorkshift.UserAssignmentsVersion != workshift.UserAssignmentsVersion)
                {
                    throw new UserAssignmentVersionException(string.Format(CultureInfo.InvariantCulture, "Cannot set work shift assignments for workShift ({0}), the user assignments versions does not match. Db version '{1}', given version '{2}'", workshift.Id, dbWorkshift.UserAssignmentsVersion, workshift.UserAssignmentsVersion));
                }

                var currentAssignments = context.WorkShiftAssignments.Where(wsa => wsa.WorkShift.Id == workshift.Id).ToList().Select(wsa => WorkShiftAssignmentConverter.Convert(wsa)).ToList();
                var userAssignments = context.UserAssignments.Where(ua => ua.WorkShift.Id == workshift.Id).ToList();

                // Incoming entries with no matching stored entry are added, and stored entries
                // with no matching incoming entry are deleted. A changed entry therefore shows up
                // in both lists.
                var addedAssignments = workShiftAssignmentsList.Except(currentAssignments, Equality.With(equalityFunc, getIdFunc)).ToList();
                var removedAssignments = currentAssignments.Except(workShiftAssignmentsList, Equality.With(equalityFunc, getIdFunc)).ToList();
                var assignedTeams = workShiftAssignmentsList.Where(wsa => wsa.Team != null && wsa.Team.Kind != TeamKind.None).Select(wsa => wsa.Team).Distinct(Equality.WithId<TeamDataContract, int>((t) => t.Id)).ToList();

                var unaffiliatedTeam = context.Teams.SingleOrDefault(team => team.AssignmentArea.Id == workshift.AssignmentArea.Id && team.Kind == TeamKind.None);

                if (unaffiliatedTeam == null)
                {
                    throw new ArgumentException($"Assignment area {workshift.AssignmentArea.Id} does not define the 'none' team ");
                }

                // Covers users who already have a stored assignment but a different device id. The
                // ?. comparison also counts a device being added or removed: stored device 10 and
                // incoming none compares null with 10, so the entry is included.
                var updatedDeviceAssignments = workShiftAssignmentsList.Where((x) => currentAssignments.Any((y) => x.User.Id == y.User.Id && x.DeviceAddress?.Id != y.DeviceAddress?.Id)).ToList();
                var updatedRtlsBadgeAssignments = workShiftAssignmentsList.Where((x) => currentAssignments.Any((y) => x.User.Id == y.User.Id && x.RtlsBadge?.Id != y.RtlsBadge?.Id)).ToList();

                // Each referenced entity set is loaded once by id list, and the add loop then
                // looks entities up in memory.
                var userIds = workShiftAssignmentsList.Select((wsa) => wsa.User.Id).Distinct().ToList();
                var deviceAddressIds = workShiftAssignmentsList.Where((wsa) => wsa.DeviceAddress != null).Select((wsa) => wsa.DeviceAddress.Id).Distinct().ToList();
                var teamIds = workShiftAssignmentsList.Where((wsa) => wsa.Team != null).Select((wsa) => wsa.Team.Id).Distinct().ToList();
                var rtlsBadgeIds = workShiftAssignmentsList.Where((wsa) => wsa.RtlsBadge != null).Select((wsa) => wsa.RtlsBadge.Id).Distinct().ToList();

                var users = context.Users.Where(user => userIds.Contains(user.Id)).ToList();
                var deviceAddresses = context.DeviceAddresses.Where(da => deviceAddressIds.Contains(da.Id)).ToList();
                var teams = context.Teams.Where(team => teamIds.Contains(team.Id)).ToList();
                var activeRtlsBadges = context.RtlsBadges.Where((rtls) => rtlsBadgeIds.Contains(rtls.Id)).ToList();

                foreach (var wsa in addedAssignments)
                {
                    // Only added entries are validated. A user with shared device types may have
                    // neither a device nor a badge.
                    if (wsa.User == null || (wsa.DeviceAddress == null && wsa.RtlsBadge == null && !wsa.User.SharedDeviceTypeWithCategories.NullAsEmpty().Any()))
                    {
                        throw new ArgumentException($"Add error, work shift assignment must have a user and a device address or a rtls badge! work shift: {workshift.Id} user: {wsa.User?.Id.ToString() ?? "null"}, device address: {wsa.DeviceAddress?.Id.ToString() ?? "null"}, Rtls badge: {wsa.RtlsBadge?.Id.ToString() ?? "null"}, UserHasSharedExtensionAbility={wsa.User?.SharedDeviceTypeWithCategories.NullAsEmpty().Any() ?? false}");
                    }

                    // Single throws if the user id is not in the database.
                    var user = users.Single((item) => item.Id == wsa.User.Id);
                    var team = teams.SingleOrDefault((item) => wsa.Team != null && item.Id == wsa.Team.Id) ?? unaffiliatedTeam;
                    var deviceAddress = deviceAddresses.SingleOrDefault((da) => wsa.DeviceAddress != null && da.Id == wsa.DeviceAddress.Id);
                    var rtlsBadge = activeRtlsBadges.SingleOrDefault((da) => wsa.RtlsBadge != null && da.Id == wsa.RtlsBadge.Id);

                    var assignment = new WorkShiftAssignment()
                    {
                        WorkShift = dbWorkshift,
                        User = user,
                        Team = team,
                        DeviceAddress = deviceAddress,
                        RtlsBadge = rtlsBadge,
                        OwnerId = wsa.OwnerId
                    };

                    context.WorkShiftAssignments.Add(assignment);
                    assignmentsToAdd.Add(assignment);
                }

                foreach (var wsa in removedAssignments)
                {
                    // Reloads the tracked entity by id because currentAssignments holds converted
                    // contracts, not entities.
                    var assignment = context.WorkShiftAssignments.SingleOrDefault(item => item.Id == wsa.Id);
                    if (assignment != null)
                    {
                        context.WorkShiftAssignments.Remove(assignment);
                    }
                }

                var userAssignmentsWasChanged = false;
                foreach (var ua in userAssignments)
                {
                    var userAssignmentChanged = false;
                    // Each user assignment stores its per-user entries as a serialized blob. The
                    // blob is decoded, edited in memory and written back only if something
                    // changed.
                    var assignments = ProtobufSerializationHelper.DeserializeUserAssignments(ua.AssignmentsBlob, ua.Location.Id, ua.WorkShift.Id).ToList();
                    // Iterates over a copy so entries can be removed from assignments during the
                    // loop.
                    foreach (var assignment in assignments.ToList())
                    {
                        var updatedRtlsBadgeAssignment = updatedRtlsBadgeAssignments.SingleOrDefault((wsa) => wsa.User.Id == assignment.UserId);
                        if (updatedRtlsBadgeAssignment != null)
                        {
                            assignment.RtlsBadgeId = updatedRtlsBadgeAssignment.RtlsBadge?.Id;
                            userAssignmentChanged = true;
                        }

                        var updatedDeviceAssignment = updatedDeviceAssignments.SingleOrDefault((wsa) => wsa.User.Id == assignment.UserId);
                        if (updatedDeviceAssignment != null)
                        {
                            // A removed device is stored as id 0 rather than null.
                            assignment.DeviceAddressId = updatedDeviceAssignment.DeviceAddress != null ? updatedDeviceAssignment.DeviceAddress.Id : 0;
                            userAssignmentChanged = true;
                        }
                        else if (assignment.DeviceAddressId > 0 && !workShiftAssignmentsList.Any((wsa) => wsa.DeviceAddress != null && wsa.DeviceAddress.Id == assignment.DeviceAddressId))
                        {
                            assignments.Remove(assignment);
                            userAssignmentChanged = true;
                        }
                        else if (assignment.TeamId > 0 && assignment.TeamId != unaffiliatedTeam.Id && !assignedTeams.Any((team) => team.Id == assignment.TeamId))
                        {
                            assignments.Remove(assignment);
                            userAssignmentChanged = true;
                        }
                    }

                    if (userAssignmentChanged)
                    {
                        // Only blobs that actually changed are re-serialized and marked with kind
                        // 1.
                        ua.AssignmentsBlob = ProtobufSerializationHelper.SerializeUserAssignments(assignments);
                        ua.AssignmentsBlobKind = 1;
                        userAssignmentsWasChanged = true;
                    }
                }

                // IsChanged is set only when the shift is active and was not already flagged. If
                // it was already flagged, it stays flagged and ActiveShiftChanged reports false.
                var activeShiftChanged = dbWorkshift.IsActive && !dbWorkshift.IsChanged;
                dbWorkshift.IsChanged = dbWorkshift.IsChanged || activeShiftChanged;
                dbWorkshift.UserAssignmentsVersion = Guid.NewGuid();

                // One SaveChanges commits the additions, deletions, blob rewrites, flags and the
                // new version together.
                context.SaveChanges();

                // UserAssignmentsWasChanged is true if at least one blob was rewritten.
                return new SetWorkShiftAssignmentsResultDataContract()
                {
                    UpdatedAssignments = assignmentsToAdd.Select(wsa => WorkShiftAssignmentConverter.Convert(wsa)).ToList(),
                    WorkShift = WorkShiftConverter.Convert(dbWorkshift),
                    ActiveShiftChanged = activeShiftChanged,
                    UserAssignmentsWasChanged = userAssignmentsWasChanged,
                };
            }
        }
    }
}
