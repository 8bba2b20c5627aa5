/*
 * Keeps the per-location serialized user assignments of a work shift consistent with its team
 * membership, and builds work shifts from weekly templates. Stored blobs are turned into flat lite
 * entries through DeserializeUserAssignments, filtered in memory, then serialized back per
 * location as Version1. GetRemovedTeams and GetNonAffectedUserAssignmentsLiteByWorkShiftAssignment
 * work out which entries survive when work shift assignments are removed, and
 * RemoveUserAssignmentsForDeletedTeams writes such a list back without saving.
 * UpdateUserAssignmentsForTeams uses its own context and TrimCapturedAssignments to drop entries
 * made redundant by team membership, then saves. GenerateShiftsFromTemplates expands template
 * items into one unsaved WorkShift per matching day.
 */
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.ServiceModel;
using System.Linq;

namespace Ascom.Unite.Services.Data.Repositories
{
    /// <summary>
    /// Defines services for WorkShiftAssignment.
    /// </summary>
    public partial class WorkShiftRepository : Repository
    {
        /// <summary>
        /// Returns the non-common teams, other than teamId, whose stored assignments in the work
        /// shift are all in the input. Example: team 5 has 3 stored assignments in the shift; 3
        /// given gives 5 back, 2 given does not. Duplicate input ids are counted twice.
        /// </summary>
        private static IEnumerable<int> GetRemovedTeams(Context context, IEnumerable<WorkShiftAssignmentDataContract> workShiftAssignments, int workShiftId, int teamId)
        {
            var workShiftAssignmentModels = new List<WorkShiftAssignment>();
            foreach (var workShiftAssignment in workShiftAssignments)
            {
                // Single throws when an id matches no stored assignment or more than one.
                workShiftAssignmentModels.Add(context.WorkShiftAssignments.Single(item => item.Id == workShiftAssignment.Id));
            }

            var inputTeamIds = workShiftAssignmentModels.Where(item => item.Team.Kind != TeamKind.CommonTeam && item.Team.Id != teamId).Select(item => item.Team.Id).Distinct().ToList();
            var inputTeamCount = GetTeamCount(inputTeamIds, workShiftAssignmentModels);
            var storedTeamCount = GetStoredTeamCount(context, inputTeamIds, workShiftId);
            return inputTeamIds.Where(id => inputTeamCount[id] == storedTeamCount[id]).ToList();
        }

        private static Dictionary<int, int> GetTeamCount(IEnumerable<int> teamIds, IEnumerable<WorkShiftAssignment> workShiftAssignments)
        {
            // Counts across every given model, whatever work shift it belongs to.
            return teamIds.ToDictionary(teamId => teamId, teamId => workShiftAssignments.Count(item => item.Team.Id == teamId));
        }

        private static Dictionary<int, int> GetStoredTeamCount(Context context, IEnumerable<int> teamIds, int workShiftId)
        {
            return teamIds.ToDictionary(teamId => teamId, teamId => context.WorkShiftAssignments.Count(item => item.WorkShift.Id == workShiftId && item.Team.Id == teamId));
        }

        /// <summary>
        /// Result items are, in order: the entries kept, whether the user had any entry, whether
        /// team entries were dropped because the user was the team's last member, and whether any
        /// dropped entry has an owner.
        /// </summary>
        private static Tuple<IList<UserAssignmentLiteDataContract>, bool, bool, bool> GetNonAffectedUserAssignmentsLiteByWorkShiftAssignment(Context context, WorkShiftAssignment workShiftAssignment)
        {
            // Covers every location of the shift; throws for blobs that are not Version1.
            var allUserAssignmentLiteDataContracts = DeserializeUserAssignments(context.UserAssignments.Where(item => item.WorkShift.Id == workShiftAssignment.WorkShift.Id));
            var siblingUserAssignmentLiteDataContracts = allUserAssignmentLiteDataContracts.Where(item => item.UserId != workShiftAssignment.User.Id).ToList();

            var removed = siblingUserAssignmentLiteDataContracts.Count != allUserAssignmentLiteDataContracts.Count;

            var emptyTeam = false;
            if (workShiftAssignment.Team.Kind != TeamKind.CommonTeam)
            {
                var workShiftAssignments = context.WorkShiftAssignments.Where(item => item.WorkShift.Id == workShiftAssignment.WorkShift.Id && item.Team.Id == workShiftAssignment.Team.Id);
                var filteredDataContratcts = siblingUserAssignmentLiteDataContracts.Where(item => item.TeamId != workShiftAssignment.Team.Id).ToList();
                var teamEntriesRemoved = filteredDataContratcts.Count != siblingUserAssignmentLiteDataContracts.Count;

                // Removes all assignments for a team with only one team member.
                if (workShiftAssignments.Count() < 2)
                {
                    emptyTeam = teamEntriesRemoved;
                    siblingUserAssignmentLiteDataContracts = filteredDataContratcts;
                }
            }

            // Works because the kept list is a filtered subset of the same entry objects.
            var removedByOwner = allUserAssignmentLiteDataContracts.Except(siblingUserAssignmentLiteDataContracts).Any(ua => ua.OwnerId > 0);
            return Tuple.Create((IList<UserAssignmentLiteDataContract>)siblingUserAssignmentLiteDataContracts, removed, emptyTeam, removedByOwner);
        }

        private static IList<UserAssignmentLiteDataContract> DeserializeUserAssignments(IEnumerable<UserAssignment> userAssignments)
        {
            var userAssignmentLiteDataContracts = new List<UserAssignmentLiteDataContract>();
            foreach (var blob in userAssignments)
            {
                // Only Version1 blobs can be read; any other kind stops the whole call with an
                // exception.
                if (blob.AssignmentsBlobKind != Enumerators.ProtoSerializationKind.Version1)
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Serialization kind {0} for user assignment {1} is not supported.", blob.AssignmentsBlobKind, blob.Id));
                }

                userAssignmentLiteDataContracts.AddRange(ProtobufSerializationHelper.DeserializeUserAssignments(blob.AssignmentsBlob, blob.Location.Id, blob.WorkShift.Id));
            }

            return userAssignmentLiteDataContracts;
        }

        private static void RemoveUserAssignmentsForDeletedTeams(Context context, IEnumerable<UserAssignmentLiteDataContract> userAssignments, int workShiftId)
        {
            // Rewrites every blob of the shift, not only the changed ones; the caller must save
            // the context.
            var userAssignmentBlobs = context.UserAssignments.Where(item => item.WorkShift.Id == workShiftId);
            var userAssignmentsGrouped = userAssignments.GroupBy(item => item.LocationId).ToList();
            foreach (var blob in userAssignmentBlobs)
            {
                var userAssignmentGroup = userAssignmentsGrouped.SingleOrDefault(item => item.Key == blob.Location.Id);
                // A location with no entries left gets an empty serialized set, so its old entries
                // are cleared. GroupBy keys are distinct, so SingleOrDefault finds at most one
                // group.
                var protoUserAssignments = userAssignmentGroup == null
                    ? ProtobufSerializationHelper.SerializeUserAssignments(Enumerable.Empty<UserAssignmentLiteDataContract>())
                    : ProtobufSerializationHelper.SerializeUserAssignments(userAssignmentGroup);
                blob.AssignmentsBlob = protoUserAssignments;
                // Marks the blob with the one kind DeserializeUserAssignments accepts.
                blob.AssignmentsBlobKind = Enumerators.ProtoSerializationKind.Version1;
            }
        }

        private void UpdateUserAssignmentsForTeams(WorkShift workShift)
        {
            // Holds the assignment area id, used to find that area's common team.
            int areaWorkShiftId = workShift.AssignmentArea.Id;
            using (var ctx = new Context(connectionString))
            {
                var userAssignments = ctx.UserAssignments.Where(item => item.WorkShift.Id == workShift.Id);

                var workShiftTeamMembers = ctx.WorkShiftAssignments.Where(wsa => wsa.WorkShift.Id == workShift.Id).Where(wsa => wsa.Team.Kind != TeamKind.CommonTeam).ToList();
                // Throws if the area has more than one common team. Without a common team, nothing
                // is trimmed or saved.
                var noneTeam = ctx.Teams.SingleOrDefault(team => team.AssignmentArea.Id == areaWorkShiftId && team.Kind == TeamKind.CommonTeam);
                if (noneTeam == null)
                {
                    return;
                }

                foreach (var workShiftUserAssignments in userAssignments)
                {
                    // Reads the blob directly, without the kind check in
                    // DeserializeUserAssignments.
                    var levelUserAssignments = ProtobufSerializationHelper.DeserializeUserAssignments(workShiftUserAssignments.AssignmentsBlob, workShiftUserAssignments.Location.Id, workShift.Id).ToList();
                    // Trimming runs per level, so an entry is only compared with entries on the
                    // same level.
                    var levelAssignments = levelUserAssignments.GroupBy(ua => ua.Level);
                    List<UserAssignmentLiteDataContract> trimmedLevelAssignments = new List<UserAssignmentLiteDataContract>();
                    foreach (var level in levelAssignments)
                    {
                        var trimmedUserAssignments = TrimCapturedAssignments(level, workShiftTeamMembers, noneTeam);
                        trimmedLevelAssignments.AddRange(trimmedUserAssignments);
                    }

                    // Only blobs that lost entries are re-serialized, which leaves unchanged blobs
                    // untouched.
                    if (levelUserAssignments.Count() != trimmedLevelAssignments.Count())
                    {
                        workShiftUserAssignments.AssignmentsBlobKind = Enumerators.ProtoSerializationKind.Version1;
                        workShiftUserAssignments.AssignmentsBlob = ProtobufSerializationHelper.SerializeUserAssignments(trimmedLevelAssignments);
                    }
                }

                ctx.SaveChanges();
            }
        }

        /// <summary>
        /// Drops entries made redundant by team membership. Override entries are checked in groups
        /// per EventId, and all non-override entries form one more group. teamMembers holds the
        /// shift's non-common team assignments.
        /// </summary>
        private static IEnumerable<UserAssignmentLiteDataContract> TrimCapturedAssignments(IEnumerable<UserAssignmentLiteDataContract> levelAssignments,
                                                                                            IList<WorkShiftAssignment> teamMembers, Team noneTeam)
        {
            var levelAssignmentList = levelAssignments.ToList();
            var trimmedList = new List<UserAssignmentLiteDataContract>();
            var nonOverriddenAssignments = levelAssignmentList.Where(ua => !ua.IsOverride).ToList();
            foreach (var eventAssignments in levelAssignmentList.Except(nonOverriddenAssignments).GroupBy(ua => ua.EventId).Select(grp => grp.ToList()).ToList().Concat(new[] { nonOverriddenAssignments }))
            {
                // A group with no real team, where team id is the common team or 0, is kept whole;
                // an empty group also passes here.
                if (eventAssignments.All(ua => ua.TeamId == noneTeam.Id || ua.TeamId == 0))
                {
                    trimmedList.AddRange(eventAssignments);
                    continue;
                }

                var teamsOnEvent = eventAssignments.Where(ua => ua.TeamId != noneTeam.Id && ua.TeamId != 0).Select(ua => ua.TeamId);
                var teamsFilteredMembers = teamMembers.Where(wsa => teamsOnEvent.Contains(wsa.Team.Id)).ToList();
                foreach (var userAssignment in eventAssignments)
                {
                    if (userAssignment.TeamId == noneTeam.Id || userAssignment.TeamId == 0)
                    {
                        // A user with no team is dropped when the user belongs to a team already
                        // in the same group. Example: user 7 without a team and team 3 in one
                        // group, with user 7 a member of team 3: the user 7 entry goes and the
                        // team 3 entry stays.
                        if (teamsFilteredMembers.Any(wsa => wsa.User.Id == userAssignment.UserId))
                        {
                            continue;
                        }
                    }
                    else
                    {
                        // A team entry is dropped when that team has no members in the shift; then
                        // a user entry in the same group is kept, as no member list covers it.
                        if (teamsFilteredMembers.All(wsa => wsa.Team.Id != userAssignment.TeamId))
                        {
                            continue;
                        }
                    }

                    trimmedList.Add(userAssignment);
                }
            }

            return trimmedList;
        }

        private static IEnumerable<WorkShift> GenerateShiftsFromTemplates(AssignmentArea area, DateTime startDate, DateTime endDate, List<WorkShiftTemplateItem> templateItems)
        {
            var workShifts = new List<WorkShift>();
            // The end day is excluded: start Monday and end Wednesday give Monday and Tuesday
            // only.
            for (var currentDate = startDate.Date; currentDate < endDate.Date; currentDate = currentDate.AddDays(1))
            {
                // A local copy gives the lambda this iteration's date.
                var localCurrentDate = currentDate;
                foreach (var workShiftTemplateItem in templateItems.Where(templateItem => IsValidForWeekDay(templateItem, localCurrentDate)))
                {
                    // Adds only the Hours and Minutes of Start to midnight, so a Start of 1.02:30
                    // gives 02:30 on the current day.
                    var currentStartDateTime = RoundToMinutes(localCurrentDate, workShiftTemplateItem.Start);
                    var workShift = CreateWorkShift(area, currentStartDateTime, workShiftTemplateItem);
                    workShifts.Add(workShift);
                }
            }

            return workShifts;
        }

        /// <summary>
        /// The default branch is not reached for the seven defined DayOfWeek values.
        /// </summary>
        private static bool IsValidForWeekDay(WorkShiftTemplateItem workShiftTemplateItem, DateTime currentDate)
        {
            switch (currentDate.DayOfWeek)
            {
                case DayOfWeek.Sunday:
                    return workShiftTemplateItem.Sunday;
                case DayOfWeek.Monday:
                    return workShiftTemplateItem.Monday;
                case DayOfWeek.Tuesday:
                    return workShiftTemplateItem.Tuesday;
                case DayOfWeek.Wednesday:
                    return workShiftTemplateItem.Wednesday;
                case DayOfWeek.Thursday:
                    return workShiftTemplateItem.Thursday;
                case DayOfWeek.Friday:
                    return workShiftTemplateItem.Friday;
                case DayOfWeek.Saturday:
                    return workShiftTemplateItem.Saturday;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Same weekday check as above, for the data contract form of a template item.
        /// </summary>
        private static bool IsValidForWeekDay(WorkShiftTemplateItemDataContract workShiftTemplateItem, DateTime currentDate)
        {
            switch (currentDate.DayOfWeek)
            {
                case DayOfWeek.Sunday:
                    return workShiftTemplateItem.Sunday;
                case DayOfWeek.Monday:
                    return workShiftTemplateItem.Monday;
                case DayOfWeek.Tuesday:
                    return workShiftTemplateItem.Tuesday;
                case DayOfWeek.Wednesday:
                    return workShiftTemplateItem.Wednesday;
                case DayOfWeek.Thursday:
                    return workShiftTemplateItem.Thursday;
                case DayOfWeek.Friday:
                    return workShiftTemplateItem.Friday;
                case DayOfWeek.Saturday:
                    return workShiftTemplateItem.Saturday;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Sets only area, start and name; the shift is not added to any context.
        /// </summary>
        private static WorkShift CreateWorkShift(AssignmentArea area, DateTime startDate, WorkShiftTemplateItem shiftTemplateItem)
        {
            var start = RoundToMinutes(startDate);
            return new WorkShift
            {
                AssignmentArea = area,
                Start = start,
                Name = shiftTemplateItem.Name
            };
        }

        private static DateTime RoundToMinutes(DateTime dateTime)
        {
            // Truncates rather than rounds: 08:30:59 becomes 08:30. Date keeps the DateTime Kind.
            return dateTime.Date.AddHours(dateTime.Hour).AddMinutes(dateTime.Minute);
        }

        private static DateTime RoundToMinutes(DateTime start, TimeSpan length)
        {
            // Uses the Hours and Minutes components, not the totals, so a 90-minute span adds
            // 01:30 and whole days are ignored.
            return start.AddHours(length.Hours).AddMinutes(length.Minutes);
        }
    }
}
