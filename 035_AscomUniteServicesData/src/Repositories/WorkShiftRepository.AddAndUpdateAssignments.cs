using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Globalization;
using System.Linq;

using Ascom.Unite.Services.Data.Converters;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.Services.Exceptions;

namespace Ascom.Unite.Services.Data.Repositories
{
	public partial class WorkShiftRepository : Repository
	{
		/// <summary>
		/// Removes one team-role link and renews the owning shift's user-assignment version. Throws
		/// ItemNotFoundException when the id is unknown; in that case no out value except
		/// activeChanged has been assigned.
		/// </summary>
		public virtual Guid DeleteWorkShiftAssignmentTeamRoleCombination(int workShiftAssignmentTeamRoleCombinationId, out int workShiftId, out int workShiftAssignmentId, out Guid userAssignmentVersion, out bool activeChanged)
		{
			activeChanged = false;

			using (var context = new Context(connectionString))
			{
				var workShiftAssignmentTeamRoleCombination = context.WorkShiftAssignmentTeamRoleCombinations
																	.Include(trc => trc.WorkShift)
																	.Include(trc => trc.WorkShiftAssignment)
																	.FirstOrDefault(item => item.Id == workShiftAssignmentTeamRoleCombinationId);

				if (workShiftAssignmentTeamRoleCombination == null)
				{
					throw new ItemNotFoundException(string.Format("WorkShiftAssignmentTeamRoleCombination with id {0} does not exist", workShiftAssignmentTeamRoleCombinationId));
				}

				workShiftId = workShiftAssignmentTeamRoleCombination.WorkShift_Id;
				workShiftAssignmentId = workShiftAssignmentTeamRoleCombination.WorkShiftAssignment_Id;

				// The version is renewed on every delete, but activeChanged is true only when this
				// call is the one that first marks an active shift as changed. Callers can then
				// raise the change once.
				workShiftAssignmentTeamRoleCombination.WorkShiftAssignment.WorkShift.UserAssignmentsVersion = Guid.NewGuid();

				if (workShiftAssignmentTeamRoleCombination.WorkShiftAssignment.WorkShift.IsActive && !workShiftAssignmentTeamRoleCombination.WorkShiftAssignment.WorkShift.IsChanged)
				{
					workShiftAssignmentTeamRoleCombination.WorkShiftAssignment.WorkShift.IsChanged = true;
					activeChanged = true;
				}

				// This is read after the renewal above, so it returns the new version.
				userAssignmentVersion = workShiftAssignmentTeamRoleCombination.WorkShiftAssignment.WorkShift.UserAssignmentsVersion;

				// The entity is removed by setting its state directly. The WorkShift and
				// assignment were loaded with Include, so the version and IsChanged edits above
				// are saved in the same SaveChanges.
				context.Entry(workShiftAssignmentTeamRoleCombination).State = EntityState.Deleted;

				context.SaveChanges();

				return userAssignmentVersion;
			}
		}

		public virtual Tuple<WorkShiftAssignmentDataContract, int> AddWorkShiftAssignment(UserDataContract user, TeamDataContract team, DeviceAddressDataContract deviceAddress, WorkShiftDataContract workShift)
		{
			return AddWorkShiftAssignment(user, team, deviceAddress, null, workShift);
		}

		public virtual Tuple<WorkShiftAssignmentDataContract, int> AddWorkShiftAssignment(UserDataContract user, TeamDataContract team, DeviceAddressDataContract deviceAddress, RtlsBadgeDataContract rtlsBadge, WorkShiftDataContract workShift)
		{
			using (var context = new Context(connectionString))
			{
				// A missing device or badge is passed as id 0.
				AddWorkShiftAssignment(workShift.Id, user.Id, team.Id, deviceAddress?.Id ?? 0, rtlsBadge?.Id ?? 0, context, out var modelAssignment, out var ownerId);

				return new Tuple<WorkShiftAssignmentDataContract, int>(WorkShiftAssignmentConverter.Convert(modelAssignment), ownerId);
			}
		}

		public virtual IEnumerable<WorkShiftAssignmentDataContract> AddWorkShiftAssignments(WorkShiftDataContract workShift, IEnumerable<WorkShiftAssignmentDataContract> assignments)
		{
			var assignmentsAdded = new List<WorkShiftAssignment>();
			using (var context = new Context(connectionString))
			{
				var workShiftModel = context.WorkShifts.Single(item => item.Id == workShift.Id);

				foreach (var assign in assignments.ToList())
				{
					var assignLocal = assign;
					var assignmentsForUserDeviceAndWorkShift = context.WorkShiftAssignments.Where(workShiftAssignment => workShiftAssignment.WorkShift.Id == workShift.Id &&
																														(workShiftAssignment.DeviceAddress.Id == assignLocal.DeviceAddress.Id ||
																														 workShiftAssignment.User.Id == assignLocal.User.Id));
					// In the case that the database already contains a matching item, skip it. This allows the caller to repeatedly call and record
					// assignments without failing the identical ones already stored.
					if ((assignmentsForUserDeviceAndWorkShift.Count() == 1) && 
						(CompareWorkShiftAssignments(assign, WorkShiftAssignmentConverter.Convert(assignmentsForUserDeviceAndWorkShift.First()))))
						continue;

					// The query matched on user or device, so the checks below tell which of the
					// two collides.
					if (assignmentsForUserDeviceAndWorkShift.Any(workShiftAssignment => workShiftAssignment.User.Id == assign.User.Id))
					{
						// The user with the specified id has already been assigned to the work shift.
						throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "User with id {0} has already been assigned to the work shift with id {1}.", assign.User.Id, workShift.Id), nameof(assignments));
					}
					if (assignmentsForUserDeviceAndWorkShift.Any(ws => ws.DeviceAddress.Id == assign.DeviceAddress.Id))
					{
						// The device address with the specified id has already been assigned to the work shift.
						throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Device address with id {0} has already been assigned to the work shift with id {1}.", assign.DeviceAddress.Id, workShift.Id), nameof(assignments));
					}
					// No user or device address with the same id has been assigned to the work shift. So we add it.
					var userModel = context.Users.Single(item => item.Id == assign.User.Id);
					var teamModel = context.Teams.Single(item => item.Id == assign.Team.Id);
					var deviceAddressModel = context.DeviceAddresses.Single(item => item.Id == assign.DeviceAddress.Id);
					// A badge is optional. When it is given, Single throws if the badge id does
					// not exist.
					var rtlsBadgeModel = assign.RtlsBadge != null ? context.RtlsBadges.Single(item => item.Id == assign.RtlsBadge.Id) : null;
					var assignmentModel = new WorkShiftAssignment
					{
						WorkShift = workShiftModel,
						User = userModel,
						Team = teamModel,
						DeviceAddress = deviceAddressModel,
						RtlsBadge = rtlsBadgeModel,
						OwnerId = assign.OwnerId
					};
					context.WorkShiftAssignments.Add(assignmentModel);
					assignmentsAdded.Add(assignmentModel);
				}

				// The version is renewed even when every item was skipped as already stored.
				workShiftModel.UserAssignmentsVersion = Guid.NewGuid();

				if (workShiftModel.IsActive && !workShiftModel.IsChanged)
				{
					workShiftModel.IsChanged = true;
				}

				context.SaveChanges();

				// Get the work shift from the database, again, not to return the one in cache.
				workShiftModel = context.WorkShifts.Single(item => item.Id == workShift.Id);

				return assignmentsAdded.Select(r => WorkShiftAssignmentConverter.Convert(r)).ToList();
			}
		}

		public virtual void AddWorkShiftAssignments(int workShiftId, IEnumerable<WorkShiftAssignmentLiteDataContract> workShiftAssignments)
		{
			using (var context = new Context(connectionString))
			{
				var workShiftAssignmentsList = workShiftAssignments.ToList();
				// The workShiftId argument is what gets used, and the WorkShiftId on the items is
				// only checked for being a single value. An empty list fails here because zero
				// distinct values is not one.
				var workShiftIds = workShiftAssignmentsList.Select(item => item.WorkShiftId).Distinct().Count();
				if (workShiftIds != 1)
				{
					throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "The list of work shift assignments cannot have different work shifts."), nameof(workShiftAssignments));
				}

				var workShiftModel = context.WorkShifts.Single(item => item.Id == workShiftId);

				foreach (var workShiftAssignment in workShiftAssignmentsList)
				{
					var deviceAddressId = workShiftAssignment.DeviceAddressId;
					var userId = workShiftAssignment.UserId;
					var workShiftAssignmentsQuery = context.WorkShiftAssignments.Where(item => item.WorkShift.Id == workShiftId
																							   && (item.DeviceAddress.Id == deviceAddressId || item.User.Id == userId));
					// An assignment is skipped only when exactly one stored row matches its user
					// or device and that row has the same values. Otherwise the add runs, and any
					// duplicate or conflict is left to that path to handle.
					if (workShiftAssignmentsQuery.Count() != 1 ||
						!CompareWorkShiftAssignmentLiteDataContractAndWorkShiftAssignment(workShiftAssignment, workShiftAssignmentsQuery.First()))
					{
						AddWorkShiftAssignment(workShiftAssignment.UserId, workShiftAssignment.TeamId, workShiftAssignment.DeviceAddressId, workShiftAssignment.RtlsBadgeId, workShiftModel, context, out _);
					}
				}

				context.SaveChanges();

				// Get the work shift from the database, again, not to return the one in cache.
				workShiftModel = context.WorkShifts.Single(item => item.Id == workShiftId);
			}
		}

		public virtual Tuple<WorkShiftAssignmentUpdateResultDataContract, int, WorkShiftDataContract> UpdateWorkShiftAssignments(IEnumerable<WorkShiftAssignmentDataContract> workShiftAssignments, bool cascadeDelete, int ownerId = 0)
		{
			using (var context = new Context(connectionString))
			{
				var workShiftAssignmentsList = workShiftAssignments.ToList();

				/* Firsts some validation checks:
				 * - all items in the dataContracts list should be different (i.e. a WorkShiftAssignment Id cannot be present twice in the supplied list)
				 * - all items in the dataContracts list should be part of the same WorkShift
				 * - all items in the dataContracts list should have the same Team
				 */
				if (workShiftAssignmentsList.Count() != workShiftAssignmentsList.Select(item => item.Id).Distinct().Count())
				{
					throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "The list of work shift assignments cannot contain the same work shift assignment twice."), nameof(workShiftAssignments));
				}
				if (workShiftAssignmentsList.Select(item => item.WorkShift.Id).Distinct().Count() != 1)
				{
					throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "The list of work shift assignments cannot have different work shifts."), nameof(workShiftAssignments));
				}
				if (workShiftAssignmentsList.Select(item => item.Team.Id).Distinct().Count() != 1)
				{
					throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "The list of work shift assignments cannot have different teams."), nameof(workShiftAssignments));
				}

				/* Next check all the timestamps of the supplied items to see if they are all correct.
				 * If they are not an UpdateConflictException exception is thrown.
				 */
				foreach (var workShiftAssignment in workShiftAssignmentsList)
				{
					// Every timestamp is checked before any change is made, so one stale item
					// rejects the whole batch. Single throws if an id does not exist.
					var curItem = context.WorkShiftAssignments.Single(item => item.Id == workShiftAssignment.Id);
					if (!curItem.Timestamp.SequenceEqual(workShiftAssignment.Timestamp))
					{
						throw new UpdateConflictException(typeof(WorkShiftAssignment), workShiftAssignment.Id, workShiftAssignment.Timestamp, curItem.Timestamp);
					}
				}

				// UserId -1 marks that the result is not tied to one user.
				var result = new WorkShiftAssignmentOperationResultDataContract { UserId = -1 };

				var workShiftId = workShiftAssignmentsList.Select(item => item.WorkShift.Id).Distinct().Single();
				var workShift = context.WorkShifts.Single(item => item.Id == workShiftId);

				/* All validation checks are done. We can proceed with the work
				 * First we need to find out the differences between teams. We need to compare the teams:
				 * - before the update
				 * - after the update
				 * to find the translation of teams for each user assignment.
				 */
				var teamId = workShiftAssignmentsList.Select(item => item.Team.Id).Distinct().Single();
				var removedTeams = GetRemovedTeams(context, workShiftAssignmentsList, workShiftId, teamId);

				var removedTeamsAndNonAffectedUserAssignments = GetAffectedTeamsAndNonAffectedUserAssignmentsByRemovedTeams(context, removedTeams, workShiftId, workShiftAssignmentsList);
				var teamIds = removedTeamsAndNonAffectedUserAssignments.Item1;
				var affectsActiveWorkShift = removedTeamsAndNonAffectedUserAssignments.Item3;
				result.TeamIds = teamIds;
				result.AffectsActiveWorkShift = affectsActiveWorkShift;

				/* We need to check if the work shift is going to be modified:
				 * - if cascadeDelete is true, deleting a team is supported. In this case the work shift will be modifed and will be changed to an id which reflects the new configuration.
				 * - if cascadeDelete is false, deleting a team is not done. Then the unchanged assignments are returned.
				 */
				if (!cascadeDelete && (teamIds.Any() || affectsActiveWorkShift))
				{
					var assignmentModels = new List<WorkShiftAssignment>();
					foreach (var workShiftAssignment in workShiftAssignmentsList)
					{
						assignmentModels.Add(context.WorkShiftAssignments.Single(item => item.Id == workShiftAssignment.Id));
					}
					return new Tuple<WorkShiftAssignmentUpdateResultDataContract, int, WorkShiftDataContract>(new WorkShiftAssignmentUpdateResultDataContract { OperationResult = result, WorkShiftAssignments = assignmentModels.Select(item => WorkShiftAssignmentConverter.Convert(item)).ToList() }, 0, WorkShiftConverter.Convert(workShift));
				}

				// If OwnerId.Equals(0) then external assignments cannot be done
				if (ownerId.Equals(0) && workShift.IsActive)
				{
					// Only checked when no owner id is given and the shift is active: any
					// assignment with a positive OwnerId, either among those the team removal
					// would touch or in the supplied list, blocks the whole update before anything
					// is removed or changed.
					if (removedTeamsAndNonAffectedUserAssignments.Item2.Any(ua => ua.OwnerId > 0) ||
							workShiftAssignmentsList.Any(wsa => wsa.OwnerId > 0))
					{
						throw new ModifyExternalAssignmentException(string.Format(CultureInfo.InvariantCulture, "External assignments cannot be modified"));
					}
				}

				// Remove the assignments for all deleted teams
				RemoveUserAssignmentsForDeletedTeams(context, removedTeamsAndNonAffectedUserAssignments.Item2, workShiftId);

				// Update the internal data
				var workShiftAssignmentModels = new List<WorkShiftAssignment>();
				foreach (var workShiftAssignment in workShiftAssignmentsList)
				{
					// Only the team and the badge are updated. User, device and owner stay as they
					// are stored.
					var storedAssignment = context.WorkShiftAssignments.Single(item => item.Id == workShiftAssignment.Id);
					var teamModel = context.Teams.Single(item => item.Id == workShiftAssignment.Team.Id);
					storedAssignment.Team = teamModel;
					if (workShiftAssignment.RtlsBadge != null)
					{
						// SingleOrDefault means an unknown badge id clears the badge instead of
						// throwing.
						var rtlsModel = context.RtlsBadges.SingleOrDefault(item => item.Id == workShiftAssignment.RtlsBadge.Id);
						storedAssignment.RtlsBadge = rtlsModel;
					}
					else
					{
						storedAssignment.RtlsBadge = null;
					}
					workShiftAssignmentModels.Add(storedAssignment);
				}

				// If we reach this statement the WorkShift can be modified and the modification needs to be propagated locally

				int updateUserAssignmentsForWorkShiftId = 0;

				// A new version is issued only when cascadeDelete is set and teams were removed.
				// With cascadeDelete false the method has already returned above, so this branch
				// runs only in cascade mode.
				if (cascadeDelete && teamIds.Any())
				{
					workShift.UserAssignmentsVersion = Guid.NewGuid();

					if (workShift.IsActive && !workShift.IsChanged)
					{
						workShift.IsChanged = true;
						updateUserAssignmentsForWorkShiftId = workShift.Id;
					}
				}

				// Reached when removing teams affects the active shift. If the block above already
				// set IsChanged, this is skipped, so the version is renewed only once and the
				// returned id stays set.
				if ((cascadeDelete && affectsActiveWorkShift) && workShift.IsActive && !workShift.IsChanged)
				{
					workShift.UserAssignmentsVersion = Guid.NewGuid();
					workShift.IsChanged = true;
					updateUserAssignmentsForWorkShiftId = workShift.Id;
				}

				// In cascadeDelete mode work shift assignments is updated
				context.SaveChanges();
				// This runs after SaveChanges, so it sees the saved assignments.
				UpdateUserAssignmentsForTeams(workShift);
				result.Succeeded = true;
				// The version is captured before the shift is reloaded. It is the new one only
				// when one of the branches above renewed it.
				result.UserAssignmentsVersion = workShift.UserAssignmentsVersion;

				// get the work shift from the context, again, not to alter the standard ones
				workShift = context.WorkShifts.Single(item => item.Id == workShiftId);

				return new Tuple<WorkShiftAssignmentUpdateResultDataContract, int, WorkShiftDataContract>(new WorkShiftAssignmentUpdateResultDataContract { OperationResult = result, WorkShiftAssignments = workShiftAssignmentModels.Select(item => WorkShiftAssignmentConverter.Convert(item)).ToList() }, updateUserAssignmentsForWorkShiftId, WorkShiftConverter.Convert(workShift));
			}
		}
	}
}
