/*
 * Helpers for a work shift repository that add, re-point, delete and inspect work shift
 * assignments on an Entity Framework context. When an assignment is changed or added through the
 * helpers that save, the owning work shift gets a fresh UserAssignmentsVersion GUID, and an active
 * shift gets IsChanged set. Those helpers also report whether that flag was newly set. Device-less
 * assignments depend on CheckEventViewVersion_AllowDeviceLessAssignments, which reads an
 * application version once and caches the answer in static fields shared by every call. The delete
 * helper and the inner add only stage changes, so their caller must call SaveChanges.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.Services.Exceptions;
using Ascom.Unite.UtilityLibrary.Extensions;

namespace Ascom.Unite.Services.Data.Repositories
{
    public partial class WorkShiftRepository : Repository
    {
        /// <summary>
        /// Compared with a device type's ShareKind when a device owned by another user is assigned;
        /// a match blocks the assignment while device-less assignments are allowed.
        /// </summary>
        private const int SharedDeviceShareKind = 2;

        /// <summary>
        /// Updates work shift user assignment version by assignment area and work shift kinds.
        /// </summary>
        /// <param name="assignmentAreaId">The assignment area id.</param>
        /// <param name="workShiftKinds">The work shift kinds.</param>
        /// <param name="isBase">Determines whether to update user assignment version of base work shifts.</param>
        public virtual void UpdateWorkShiftUserAssignmentVersionByAssignmentAreaAndWorkShiftKinds(int assignmentAreaId, IEnumerable<WorkShiftKindDataContract> workShiftKinds, bool isBase = false)
        {
            UsingContextWithSaveWithoutDetectChanges(context =>
            {
                // Both sides of the kind filter are compared as ints; an empty kinds list matches
                // no shift, so nothing is touched.
                var workShiftKindInts = workShiftKinds.Select(wsk => (int)wsk);
                // Only shifts that already hold user assignments get a new version, so shifts with
                // no assignments keep theirs.
                foreach (var workShift in context.WorkShifts.Where(ws => ws.AssignmentArea.Id == assignmentAreaId && workShiftKindInts.Contains((int)ws.WorkShiftKind) && ws.IsBase == isBase && ws.UserAssignments.Any()))
                {
                    workShift.UserAssignmentsVersion = Guid.NewGuid();
                    // Inactive shifts get the new version but are not flagged as changed.
                    if (workShift.IsActive)
                    {
                        workShift.IsChanged = true;
                    }
                }
            });
        }

        /// <summary>
        /// Moves an existing assignment to a new user, device and optionally RTLS badge, rewriting
        /// the serialized per-location user assignments of the shift to match. It then saves, so
        /// validation exceptions leave the context unsaved. The out flag activeChanged is true only
        /// when this call flipped IsChanged on an active shift from false to true.
        /// </summary>
        private static void ChangeWorkShiftAssignmentUserDeviceCommon(WorkShiftAssignmentDataContract workShiftAssignment, Context context, out bool activeChanged,
            out bool userAssignmentChanged, out WorkShiftAssignment toBeUpdated, bool setRtlsBadge)
        {
            activeChanged = false;
            userAssignmentChanged = false;
            if (workShiftAssignment.User == null)
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "The work shift assignment has no user!"), nameof(workShiftAssignment));
            }
            // A missing device is accepted only while the cached version check allows device-less
            // assignments.
            if (workShiftAssignment.DeviceAddress == null && !CheckEventViewVersion_AllowDeviceLessAssignments(context))
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "The work shift assignment has no device address!"), nameof(workShiftAssignment));
            }

            var workShiftAssignmentsQuery = context.WorkShiftAssignments
                .Include(wsa => wsa.WorkShift.AssignmentArea.Organizations)
                .Include(wsa => wsa.TeamRoleCombinations);
            // The badge navigation is loaded only when it will be overwritten below.
            if (setRtlsBadge)
            {
                workShiftAssignmentsQuery = workShiftAssignmentsQuery.Include(wsa => wsa.RtlsBadge);
            }

            // This is null when the id is unknown; the guard below throws only after the user,
            // device and badge lookups have run.
            toBeUpdated = workShiftAssignmentsQuery.FirstOrDefault(wsa => wsa.Id == workShiftAssignment.Id);

            var user = context.Users.FirstOrDefault(u => u.Id == workShiftAssignment.User.Id);
            var deviceAddress = workShiftAssignment.DeviceAddress != null ? context.DeviceAddresses.FirstOrDefault(d => d.Id == workShiftAssignment.DeviceAddress.Id) : null;
            var rtlsBadge = workShiftAssignment.RtlsBadge != null && setRtlsBadge ? context.RtlsBadges.FirstOrDefault(r => r.Id == workShiftAssignment.RtlsBadge.Id) : null;

            if (toBeUpdated == null)
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "The work shift assignment is not found (id = {0})!", workShiftAssignment.Id), nameof(workShiftAssignment));
            }
            if (user == null)
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "The user id ({0}) is not found!", workShiftAssignment.User.Id), nameof(workShiftAssignment));
            }
            if (deviceAddress == null && workShiftAssignment.DeviceAddress != null)
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "The device address id ({0}) is not found!", workShiftAssignment.DeviceAddress.Id), nameof(workShiftAssignment));
            }
            if (rtlsBadge == null && workShiftAssignment.RtlsBadge != null && setRtlsBadge)
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "The RTLS badge id ({0}) is not found!", workShiftAssignment.RtlsBadge.Id), nameof(workShiftAssignment));
            }
            // Optimistic concurrency: the caller's timestamp bytes must equal the stored ones
            // exactly, otherwise UpdateConflictException carries both values.
            if (!toBeUpdated.Timestamp.SequenceEqual(workShiftAssignment.Timestamp))
            {
                throw new UpdateConflictException(typeof(WorkShiftAssignment), workShiftAssignment.Id, workShiftAssignment.Timestamp, toBeUpdated.Timestamp);
            }

            var userAssignments = context.UserAssignments.Where(ua => ua.WorkShift.Id == workShiftAssignment.WorkShift.Id).ToList();
            // Device id 0 stands for "no device" in the serialized entries, both for the old and
            // the new value.
            var deviceAddressIdToBeUpdated = toBeUpdated.DeviceAddress != null ? toBeUpdated.DeviceAddress.Id : 0;
            var userIdToBeUpdated = toBeUpdated.User.Id;
            foreach (var userAssignment in userAssignments)
            {
                var assignments = ProtobufSerializationHelper.DeserializeUserAssignments(userAssignment.AssignmentsBlob, userAssignment.Location.Id, userAssignment.WorkShift.Id).ToList();
                // Entries are matched on the old device and user together, e.g. old (device 12,
                // user 5) re-pointed to no device and user 9 turns every (12, 5) entry into (0, 9)
                // and leaves (12, 7) alone.
                var assignmentsToChange = assignments.Where(ua => ua.DeviceAddressId == deviceAddressIdToBeUpdated && ua.UserId == userIdToBeUpdated).ToList();
                foreach (var userAssignmentLiteDataContract in assignmentsToChange)
                {
                    userAssignmentLiteDataContract.DeviceAddressId = deviceAddress != null ? deviceAddress.Id : 0;
                    userAssignmentLiteDataContract.UserId = user.Id;
                }

                // Only blobs that actually contained a matching entry are reserialized, so
                // untouched locations keep their blob and blob kind.
                if (assignmentsToChange.Any())
                {
                    userAssignmentChanged = true;
                    userAssignment.AssignmentsBlob = ProtobufSerializationHelper.SerializeUserAssignments(assignments);
                    userAssignment.AssignmentsBlobKind = AssignmentsBlobKind.ExportedVersionForClientOnly;
                }
            }

            toBeUpdated.User = user;
            toBeUpdated.DeviceAddress = deviceAddress;
            // Without setRtlsBadge the stored badge is left as it was, even if the contract
            // carries one.
            if (setRtlsBadge)
            {
                toBeUpdated.RtlsBadge = rtlsBadge;
            }
            toBeUpdated.WorkShift.UserAssignmentsVersion = Guid.NewGuid();
            // activeChanged stays false when the shift was already flagged, so it reports only a
            // new transition.
            if (toBeUpdated.WorkShift.IsActive && !toBeUpdated.WorkShift.IsChanged)
            {
                toBeUpdated.WorkShift.IsChanged = true;
                activeChanged = true;
            }

            context.SaveChanges();
        }

        /// <summary>
        /// Sets each non-base shift's Length to the gap until the next shift's start, mutating the
        /// given contracts and returning the same list. For a OneDay list the last shift wraps to
        /// the first start plus one day: starts 07:00, 15:00, 23:00 give 8h, 8h and (07:00 + 1 day)
        /// − 23:00 = 8h. A single OneDay shift gets 24h. Base shifts are skipped, and for other
        /// kinds the last shift keeps its incoming Length.
        /// </summary>
        private IReadOnlyList<WorkShiftDataContract> SetWorkshiftsLengths(IReadOnlyList<WorkShiftDataContract> workShifts)
        {
            if (workShifts.IsNullOrEmpty())
            {
                return workShifts;
            }

            var orderedWorkShifts = workShifts.Where(shift => !shift.IsBase).OrderBy(shift => shift.Start).ToList();
            if (orderedWorkShifts.Any())
            {
                for (int i = 0; i < orderedWorkShifts.Count - 1; i++)
                {
                    orderedWorkShifts[i].Length = orderedWorkShifts[i + 1].Start - orderedWorkShifts[i].Start;
                }

                if (orderedWorkShifts[0].WorkShiftKind == WorkShiftKindDataContract.OneDay)
                {
                    var firstWorkShift = orderedWorkShifts.First();
                    var lastWorkShift = orderedWorkShifts.Last();
                    lastWorkShift.Length = firstWorkShift.Start.AddDays(1) - lastWorkShift.Start;
                }
            }

            return workShifts;
        }

        /// <summary>
        /// Adds an assignment to the shift with the given id and saves. Single throws if that id
        /// does not match exactly one shift. activeWorkShiftChangedId is the shift id only when
        /// this call flipped IsChanged on an active shift, otherwise 0.
        /// </summary>
        private static void AddWorkShiftAssignment(int workShiftId, int userId, int teamId, int deviceAddressId, int rtlsBadgeId, Context context, out WorkShiftAssignment created, out int activeWorkShiftChangedId)
        {
            var workShift = context.WorkShifts.Single(item => item.Id == workShiftId);

            AddWorkShiftAssignment(userId, teamId, deviceAddressId, rtlsBadgeId, workShift, context, out created);
            workShift.UserAssignmentsVersion = Guid.NewGuid();
            activeWorkShiftChangedId = 0;
            if (workShift.IsActive && !workShift.IsChanged)
            {
                workShift.IsChanged = true;
                activeWorkShiftChangedId = workShift.Id;
            }

            context.SaveChanges();

            workShift = context.WorkShifts.Single(item => item.Id == workShiftId);
        }

        /// <summary>
        /// Validates and stages a new assignment on the context without saving, so the caller must
        /// bump the version and save. A user may appear once per shift, and so may a positive
        /// device id and any given badge id.
        /// </summary>
        private static void AddWorkShiftAssignment(int userId,
            int teamId,
            int deviceAddressId,
            int? rtlsBadgeId,
            WorkShift workShift,
            Context context,
            out WorkShiftAssignment created)
        {
            if (context.WorkShiftAssignments.Any(workShiftAssignment => workShiftAssignment.WorkShift.Id == workShift.Id && workShiftAssignment.User.Id == userId))
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "User with id {0} has already been assigned to the work shift with id {1}.", userId, workShift.Id), nameof(userId));
            }

            // Device ids of 0 or less request a device-less assignment, so they skip the
            // duplicate-device check.
            if (deviceAddressId > 0)
            {
                if (context.WorkShiftAssignments.Any(workShiftAssignment => workShiftAssignment.WorkShift.Id == workShift.Id && workShiftAssignment.DeviceAddress.Id == deviceAddressId))
                {
                    throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Device address with id {0} has already been assigned to the work shift with id {1}.", deviceAddressId, workShift.Id), nameof(deviceAddressId));
                }
            }

            if (rtlsBadgeId.HasValue)
            {
                if (context.WorkShiftAssignments.Any(workShiftAssignment => workShiftAssignment.WorkShift.Id == workShift.Id && workShiftAssignment.RtlsBadge.Id == rtlsBadgeId))
                {
                    throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Rtls badge with id {0} has already been assigned to the work shift with id {1}.", rtlsBadgeId, workShift.Id), nameof(rtlsBadgeId));
                }
            }

            var user = context.Users.Single(item => item.Id == userId);
            var deviceAddress = context.DeviceAddresses.FirstOrDefault(item => item.Id == deviceAddressId);

            // With no device row, a positive id is an error. Otherwise the request is device-less,
            // which needs the version gate and a user with at least one shared device type.
            if (deviceAddress == null)
            {
                if(deviceAddressId > 0)
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Device address with id {0} does not exist. A device address is requested in a work shift assignment.", deviceAddressId));
                }

                if (!CheckEventViewVersion_AllowDeviceLessAssignments(context))
                {
                    throw new InvalidOperationException("Device-less work shift assignments are not accepted when Unite View has a version prior to 4.8.");
                }

                if (user.SharedDeviceTypeWithCategories == null || !user.SharedDeviceTypeWithCategories.Any())
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Device address with id {0} does not exist. A device address needs to be connected to a user to be used in a work shift assignment.", deviceAddressId));
                }
            }
            else
            {
                if(deviceAddress.User == null)
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Device address with id {0} is not connected to a user. A device address needs to be connected to a user to be used in a work shift assignment.", deviceAddressId));
                }

                // Assigning a device owned by a different user is refused only when its ShareKind
                // matches the constant and device-less assignments are allowed; otherwise the
                // device's owner may differ from the assigned user.
                if (userId != deviceAddress.User.Id && deviceAddress.DeviceTypeWithCategory.ShareKind == SharedDeviceShareKind && CheckEventViewVersion_AllowDeviceLessAssignments(context))
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture,
                        "You cannot associate user with id {0} with a device with id {1} with shared device extension.", userId, deviceAddressId));
                }
            }

            var team = context.Teams.Single(item => item.Id == teamId);
            // SingleOrDefault leaves the badge null when no row has that id.
            var rtlsBadge = context.RtlsBadges.SingleOrDefault(item => item.Id == rtlsBadgeId);
            created = new WorkShiftAssignment { WorkShift = workShift, User = user, Team = team, DeviceAddress = deviceAddress, RtlsBadge = rtlsBadge };
            context.WorkShiftAssignments.Add(created);
        }

        /// <summary>
        /// Computes the answer on the first call, while the cached version string is empty, then
        /// returns the cached flag. After that the string holds either the application's version or
        /// "Not installed", so the lookup does not run again. No active application with that
        /// identifier means device-less assignments are allowed. An active one needs BadViewVersion
        /// to return false.
        /// </summary>
        private static bool CheckEventViewVersion_AllowDeviceLessAssignments(Context context)
        {
            if (installedEventViewVersion.IsNullOrEmpty())
            {
                var guid = Guid.Parse("D75C774C-DD62-47C5-8174-5802460BC87A");
                var app = context.Applications.FirstOrDefault(item => item.ApplicationIdentifier == guid && item.IsActive);
                installedEventViewVersion = app?.Version ?? "Not installed";
                allowDeviceLessAssignments = (app == null) || !BadViewVersion(installedEventViewVersion);
            }

            return allowDeviceLessAssignments;
        }

        /// <summary>
        /// Keeps the text before the first space and treats anything unparsable or below 4.8 as
        /// bad: "4.7.2 beta" → 4.7.2 → bad, "4.10" → not bad because components compare numerically
        /// (10 &gt; 8), and "Not installed" → unparsable → bad.
        /// </summary>
        private static bool BadViewVersion(string version)
        {
            var cleanedVersion = version.Split(' ')[0];
            return !(Version.TryParse(cleanedVersion, out var parsedVersion) && parsedVersion >= Version.Parse("4.8"));
        }

        /// <summary>
        /// Converts the shift and sets its Length to the gap until the next later-starting shift in
        /// the same assignment area. Starts 08:00 and next 16:00 give 8h. With no later shift the
        /// length defaults to 7 days, and a null shift yields null.
        /// </summary>
        private static WorkShiftDataContract GetCurrentWorkShiftLengthAndConvert(Context context, WorkShift ws)
        {
            WorkShiftDataContract result = null;
            if (ws != null)
            {
                result = Converters.WorkShiftConverter.Convert(ws);
                var nextWorkShift = context.WorkShifts.OrderBy(shift => shift.Start).FirstOrDefault(shift => shift.Start > ws.Start && shift.AssignmentArea.Id == ws.AssignmentArea.Id);
                result.Length = nextWorkShift != null ? nextWorkShift.Start - ws.Start : TimeSpan.FromDays(7);
            }

            return result;
        }

        /// <summary>
        /// Only marks rows Deleted; nothing is removed until the caller saves the context.
        /// </summary>
        private static void DeleteWorkShiftAssignmentsByWorkShiftId(Context context, int workShiftId)
        {
            foreach (var workShiftAssignment in context.WorkShiftAssignments.Where(assignment => assignment.WorkShift.Id == workShiftId))
            {
                context.Entry(workShiftAssignment).State = EntityState.Deleted;
            }
        }

        /// <summary>
        /// Returns the removed teams that actually had user assignments, the user assignments left
        /// after dropping those teams, and whether an active shift is affected by a team change.
        /// For entries with teams [1, 1, 2] and removed [2, 3], the remaining entries are [1, 1]
        /// and the affected list is [2]. A repeated removed id is recorded once because its second
        /// pass removes nothing.
        /// </summary>
        private static Tuple<IEnumerable<int>, IEnumerable<UserAssignmentLiteDataContract>, bool> GetAffectedTeamsAndNonAffectedUserAssignmentsByRemovedTeams(
            Context context, IEnumerable<int> removedTeamIds, int workShiftId, IEnumerable<WorkShiftAssignmentDataContract> workShiftAssignments)
        {
            var affectedTeamIds = new List<int>();
            var originalUserAssignments = DeserializeUserAssignments(
                context.UserAssignments.Where(item => item.WorkShift.Id == workShiftId));
            IEnumerable<UserAssignmentLiteDataContract> newUserAssignments = originalUserAssignments;
            foreach (var removedTeamId in removedTeamIds)
            {
                var newList = newUserAssignments.Where(item => item.TeamId != removedTeamId).ToList();
                if (newList.Count != newUserAssignments.Count())
                {
                    newUserAssignments = newList;
                    affectedTeamIds.Add(removedTeamId);
                }
            }

            var nonNullTeamUserAssignments = originalUserAssignments.Where(item => item.TeamId > 0).ToList();
            var activeWorkShiftChanged = false;
            // Team changes matter only for an active shift; inactive shifts always report false.
            if (context.WorkShifts.Single(item => item.Id == workShiftId).IsActive)
            {
                foreach (var workShiftAssignmentDataContract in workShiftAssignments)
                {
                    var repositoryWorkShiftAssignment = context.WorkShiftAssignments.Single(item => item.Id == workShiftAssignmentDataContract.Id);
                    // An assignment counts when its team differs from the stored one and either
                    // the old or the new team has entries among the original assignments with a
                    // positive team id. The first such assignment ends the loop.
                    if (workShiftAssignmentDataContract.Team.Id != repositoryWorkShiftAssignment.Team.Id &&
                        nonNullTeamUserAssignments.Any(item => item.TeamId == repositoryWorkShiftAssignment.Team.Id || item.TeamId == workShiftAssignmentDataContract.Team.Id))
                    {
                        activeWorkShiftChanged = true;
                        break;
                    }
                }
            }

            return new Tuple<IEnumerable<int>, IEnumerable<UserAssignmentLiteDataContract>, bool>(affectedTeamIds, newUserAssignments, activeWorkShiftChanged);
        }
    }
}
