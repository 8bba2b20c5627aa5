/*
 * Reads and adds work shift assignments, opening a new Context in each method and converting
 * loaded entities into lite, small or full data contracts before that context is disposed. Queries
 * filter in the database, eagerly load related entities with Include, then materialize and convert
 * in memory. AddWorkShiftAssignmentsLite and AddWorkShiftAssignmentTeamRoleCombination give the
 * affected work shift a new UserAssignmentsVersion. When that shift is active and not yet flagged,
 * they also set IsChanged and report this back to the caller. GetWorkShiftsByBusyTeam merges shift
 * ids from deserialized user assignments with shift ids from stored assignments that reference the
 * team directly or through a team/role combination.
 */
using Ascom.Unite.Services.Data.Converters;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.Services.Exceptions;
using LinqKit;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace Ascom.Unite.Services.Data.Repositories
{
    public partial class WorkShiftRepository : Repository
    {
        /// <summary>
        /// Returns one lite contract per stored assignment whose Id is in ids; ids with no match
        /// are skipped, and an empty ids gives an empty list. The first ToList loads the entities
        /// with their includes so the converter runs in memory rather than in SQL. The second
        /// ToList finishes the conversion while the context is still open.
        /// </summary>
        public virtual IEnumerable<WorkShiftAssignmentLiteDataContract> GetWorkShiftAssignmentsLite(IEnumerable<int> ids)
        {
            using (var context = new Context(connectionString))
            {
                return context.WorkShiftAssignments
                    .Where(workShiftAssignment => ids.Contains(workShiftAssignment.Id))
                    .Include(wsa => wsa.WorkShift)
                    .Include(wsa => wsa.User)
                    .Include(wsa => wsa.DeviceAddress.User)
                    .Include(wsa => wsa.TeamRoleCombinations)
                    .ToList()
                    .Select(item => WorkShiftAssignmentConverter.ConvertToLite(item))
                    .ToList();
            }
        }

        /// <summary>
        /// Follows the same loading and conversion path as GetWorkShiftAssignmentsLite, but selects
        /// every assignment of one work shift; an unknown workShiftId gives an empty list.
        /// </summary>
        public virtual IEnumerable<WorkShiftAssignmentLiteDataContract> GetWorkShiftAssignmentsLiteByWorkShift(int workShiftId)
        {
            using (var context = new Context(connectionString))
            {
                return context.WorkShiftAssignments
                    .Where(workShiftAssignment => workShiftAssignment.WorkShift.Id == workShiftId)
                    .Include(wsa => wsa.WorkShift)
                    .Include(wsa => wsa.User)
                    .Include(wsa => wsa.DeviceAddress.User)
                    .Include(wsa => wsa.TeamRoleCombinations)
                    .ToList()
                    .Select(item => WorkShiftAssignmentConverter.ConvertToLite(item))
                    .ToList();
            }
        }

        /// <summary>
        /// Loads the assignments of one work shift without any Include and converts each to the
        /// small contract inside the context's lifetime.
        /// </summary>
        public virtual IEnumerable<WorkShiftAssignmentSmallDataContract> GetWorkShiftAssignmentsSmallByWorkShift(int workShiftId)
        {
            using (var context = new Context(connectionString))
            {
                return context.WorkShiftAssignments
                    .Where(workShiftAssignment => workShiftAssignment.WorkShift.Id == workShiftId)
                    .ToList()
                    .Select(item => WorkShiftAssignmentConverter.ConvertToSmall(item))
                    .ToList();
            }
        }

        /// <summary>
        /// Projects only the Id column, so no entities are materialized; the result is the ids of
        /// the assignments bound to the given device address.
        /// </summary>
        public virtual IEnumerable<int> GetWorkShiftAssignmentsByDeviceAddress(int deviceAddressId)
        {
            using (var context = new Context(connectionString))
            {
                return context.WorkShiftAssignments
                    .Where(assignment => assignment.DeviceAddress.Id == deviceAddressId)
                    .Select(assignment => assignment.Id).ToList();
            }
        }

        /// <summary>
        /// params lets callers pass user ids one by one or as an array; with none passed the filter
        /// matches nothing. Only WorkShift is eagerly loaded here, unlike the other lite queries.
        /// </summary>
        public virtual IEnumerable<WorkShiftAssignmentLiteDataContract> GetWorkShiftAssignmentsByUserIds(params int[] userIds)
        {
            using (var context = new Context(connectionString))
            {
                return context.WorkShiftAssignments
                    .Where(assignment => userIds.Contains(assignment.User.Id))
                    .Include(wsa => wsa.WorkShift)
                    .ToList()
                    .Select(assignment => WorkShiftAssignmentConverter.ConvertToLite(assignment))
                    .ToList();
            }
        }

        /// <summary>
        /// An assignment is returned if its device address is in deviceAddressIds or its user is
        /// userId. One that matches both appears once, because this is a single filter over the
        /// rows. Each match is converted to the full contract.
        /// </summary>
        public virtual IEnumerable<WorkShiftAssignmentDataContract> GetWorkShiftAssignmentsByUserOrDeviceAddresses(int userId, int[] deviceAddressIds)
        {
            using (var context = new Context(connectionString))
            {
                return context.WorkShiftAssignments
                    .Where(assignment => deviceAddressIds.Contains(assignment.DeviceAddress.Id) || assignment.User.Id == userId)
                    .ToList()
                    .Select(assignment => WorkShiftAssignmentConverter.Convert(assignment))
                    .ToList();
            }
        }

        public virtual IEnumerable<WorkShiftLiteDataContract> GetWorkShiftsByBusyTeam(int teamId)
        {
            using (var context = new Context(connectionString))
            {
                // First throws InvalidOperationException when no team has teamId. The team's
                // assignment area then limits which user assignments are loaded.
                int assignmentAreaId = context.Teams.First(t => t.Id == teamId).AssignmentArea.Id;

                // DeserializeUserAssignments runs on the loaded list, so the filter on TeamId
                // happens in memory, after every user assignment of the area has been fetched.
                var userAssignmentShiftIds = DeserializeUserAssignments(context.UserAssignments
                        .Where(ua => ua.WorkShift.AssignmentArea.Id == assignmentAreaId)
                        .ToList())
                    .Where(ua => ua.TeamId == teamId)
                    .Select(ua => ua.WorkShiftId)
                    .Distinct();
                // This part stays a database query: a shift counts when an assignment has the team
                // directly or in any of its team/role combinations.
                var workShiftAssignmentShiftIds = context.WorkShiftAssignments
                    .Where(assignment => assignment.Team.Id == teamId || assignment.TeamRoleCombinations.Any(trc => trc.Team.Id == teamId))
                    .Select(assignment => assignment.WorkShift.Id)
                    .Distinct();
                // Union on the in-memory sequence runs the second query while the context is open.
                // ToList fixes the combined ids so the next query can send them as a Contains
                // filter. Example: user-assignment shifts {3, 5} and assignment shifts {5, 8} give
                // {3, 5, 8}.
                var workShiftIds = userAssignmentShiftIds.Union(workShiftAssignmentShiftIds).Distinct().ToList();
                return context.WorkShifts
                    .Where(ws => workShiftIds.Contains(ws.Id))
                    .ToList()
                    .Select(item => WorkShiftConverter.ConvertLite(item))
                    .ToList();
            }
        }

        /// <summary>
        /// Selects the assignments of the work shift whose OwnerId is not 0; only WorkShift is
        /// eagerly loaded.
        /// </summary>
        public virtual IEnumerable<WorkShiftAssignmentLiteDataContract> GetExternalWorkShiftAssignmentsLite(int workShiftId)
        {
            using (var context = new Context(connectionString))
            {
                return context.WorkShiftAssignments
                    .Where(workShiftAssignment => workShiftAssignment.OwnerId != 0 && workShiftAssignment.WorkShift.Id == workShiftId)
                    .Include(wsa => wsa.WorkShift)
                    .ToList()
                    .Select(item => WorkShiftAssignmentConverter.ConvertToLite(item))
                    .ToList();
            }
        }

        public virtual Tuple<WorkShiftAssignmentLiteDataContract, int> AddWorkShiftAssignmentLite(int workShiftId, int userId, int teamId, int deviceAddressId, int rtlsBadgeId)
        {
            using (var context = new Context(connectionString))
            {
                WorkShiftAssignment assignment;
                int activeWorkShiftChangedId;
                // The overload works on this same context and hands back, through out parameters,
                // the created entity and the id reported for an active shift change. The
                // conversion happens before the context is disposed.
                AddWorkShiftAssignment(workShiftId, userId, teamId, deviceAddressId, rtlsBadgeId, context, out assignment, out activeWorkShiftChangedId);
                return new Tuple<WorkShiftAssignmentLiteDataContract, int>(WorkShiftAssignmentConverter.ConvertToLite(assignment), activeWorkShiftChangedId);
            }
        }

        public virtual Tuple<IEnumerable<WorkShiftAssignmentLiteDataContract>, int> AddWorkShiftAssignmentsLite(int workShiftId, IEnumerable<WorkShiftAssignmentLiteDataContract> workShiftAssignments)
        {
            using (var context = new Context(connectionString))
            {
                // Single throws when the work shift does not exist, so nothing is added for an
                // unknown id.
                var workShift = context.WorkShifts.Single(item => item.Id == workShiftId);
                var addedAssignments = new List<WorkShiftAssignment>();

                foreach (WorkShiftAssignmentLiteDataContract workShiftAssignment in workShiftAssignments)
                {
                    WorkShiftAssignment assignment;
                    // Each contract supplies the user, team, device address and RTLS badge ids.
                    // The shared workShift entity and context tie every new assignment to this
                    // shift.
                    AddWorkShiftAssignment(workShiftAssignment.UserId, workShiftAssignment.TeamId, workShiftAssignment.DeviceAddressId, workShiftAssignment.RtlsBadgeId, workShift, context, out assignment);
                    addedAssignments.Add(assignment);
                }

                // The version changes on every call, even when workShiftAssignments is empty.
                workShift.UserAssignmentsVersion = Guid.NewGuid();
                int changedWorkshiftId = 0;

                // Only the first change of an active shift is reported. An active shift with
                // IsChanged false, say Id 7, becomes changed and 7 is returned; in every other
                // case 0 is returned.
                if (workShift.IsActive && !workShift.IsChanged)
                {
                    workShift.IsChanged = true;
                    changedWorkshiftId = workShift.Id;
                }

                context.SaveChanges();

                // Conversion runs after SaveChanges so that keys set by the database during the
                // save are present on the entities.
                return new Tuple<IEnumerable<WorkShiftAssignmentLiteDataContract>, int>(addedAssignments.Select(wsa => WorkShiftAssignmentConverter.ConvertToLite(wsa)).ToList(), changedWorkshiftId);
            }
        }

        public virtual WorkShiftAssignmentTeamRoleCombinationDataContract AddWorkShiftAssignmentTeamRoleCombination(int workShiftAssignmentId, int teamId, int roleId, out int workShiftId, out Guid userAssignmentVersion, out bool activeChanged)
        {
            // Assigned first, so the out value is set on every path that returns normally.
            activeChanged = false;

            using (var context = new Context(connectionString))
            {
				// WorkShift is included because its Id, AssignmentArea_Id, version and flags are
				// all read below.
				var workShiftAssignment = context.WorkShiftAssignments.Include(wsa => wsa.WorkShift).FirstOrDefault(item => item.Id == workShiftAssignmentId);

				if (workShiftAssignment == null)
                {
                    throw new ItemNotFoundException($"Work shift assignment with id {workShiftAssignmentId} does not exist");
                }

                workShiftId = workShiftAssignment.WorkShift.Id;
                
                var team = context.Teams.Include(item => item.AssignmentArea).FirstOrDefault(item => item.Id == teamId);
                if (team == null)
                {
                    throw new ItemNotFoundException($"Team with id {teamId} does not exist");
                }

                // The team and the work shift must share an assignment area; the Include on
                // AssignmentArea above loads what this comparison reads.
                if (team.AssignmentArea.Id != workShiftAssignment.WorkShift.AssignmentArea_Id)
                {
                    throw new ArgumentException($"Team with id {teamId} belongs to another assignment area than the work shift assignment with id {workShiftAssignmentId}.", nameof(teamId));
                }

                // A team with UseRoles needs a nonzero roleId, and a team without it accepts none
                // above zero. A negative roleId therefore passes for a UseRoles team, skips the
                // role lookup and leaves the role null.
                if (team.UseRoles && roleId == 0)
                {
                    throw new ArgumentException($"You must supply a roleId as the team with id {teamId} has UseRoles=true", nameof(roleId));
                }

                if (!team.UseRoles && roleId > 0)
                {
                    throw new ArgumentException($"You cannot supply a roleId as the team with id {teamId} has UseRoles=false", nameof(roleId));
                }

                AssignmentRole role = roleId > 0 ? context.AssignmentRoles.FirstOrDefault(item => item.Id == roleId) : null;

                if (roleId > 0 && role == null)
                {
                    throw new ItemNotFoundException($"Role with id {roleId} does not exist");
                }

                if (role != null && role.AssignmentAreaId != workShiftAssignment.WorkShift.AssignmentArea_Id)
                {
                    throw new ArgumentException($"Role with id {roleId} belongs to another assignment area than the work shift assignment with id {workShiftAssignmentId}.", nameof(roleId));
                }

                int? nullableRoleId = role?.Id;

                // Rejects a second combination with the same assignment, team and role.
                if (context.WorkShiftAssignmentTeamRoleCombinations.Any(item =>
                    item.WorkShiftAssignment_Id == workShiftAssignmentId &&
                    item.Team_Id == teamId &&
                    item.Role_Id == nullableRoleId))
                {
                    throw new ItemNotUniqueException($"WorkShiftAssignmentTeamRoleCombination with {nameof(WorkShiftAssignmentTeamRoleCombination.WorkShiftAssignment_Id)}={workShiftAssignmentId}, {nameof(WorkShiftAssignmentTeamRoleCombination.Team_Id)}={teamId}, {nameof(WorkShiftAssignmentTeamRoleCombination.Role_Id)}={nullableRoleId} already exists");
                }

                var newTeamRoleCombination = new WorkShiftAssignmentTeamRoleCombination
                {
                    WorkShift = workShiftAssignment.WorkShift,
                    WorkShiftAssignment = workShiftAssignment,
                    Team = team,
                    Role = role
                };

                context.WorkShiftAssignmentTeamRoleCombinations.Add(newTeamRoleCombination);
                // Uses the same version bump and first-change flag as AddWorkShiftAssignmentsLite,
                // but reports the change through activeChanged instead of an id.
                workShiftAssignment.WorkShift.UserAssignmentsVersion = Guid.NewGuid();
                if (workShiftAssignment.WorkShift.IsActive && !workShiftAssignment.WorkShift.IsChanged)
                {
                    workShiftAssignment.WorkShift.IsChanged = true;
                    activeChanged = true;
                }

                context.SaveChanges();
                // Read after the save, so the caller gets the version that was stored.
                userAssignmentVersion = workShiftAssignment.WorkShift.UserAssignmentsVersion;
                return WorkShiftAssignmentConverter.Convert(newTeamRoleCombination);
            }
        }
    }
}
