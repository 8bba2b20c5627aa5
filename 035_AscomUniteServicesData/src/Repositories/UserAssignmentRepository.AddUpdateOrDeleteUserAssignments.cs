/*
 * Checks a batch of user assignments for one work shift and merges it into the per-location
 * assignment blobs of that shift. The input is checked first: user and team are mutually
 * exclusive, team kind and team membership, a single work shift, shared-device rights, the
 * location set and, if asked, matching work shift assignments. For Replace, listed locations that
 * the batch no longer references are then emptied. Each location group in the batch then creates a
 * new row or merges into the existing blob. One SaveChanges at the end persists everything, so any
 * exception thrown before it leaves the database untouched.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Globalization;
using System.Linq;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.Services.Exceptions;

using LinqKit;
using Ascom.Unite.UtilityLibrary.Extensions;

namespace Ascom.Unite.Services.Data.Repositories
{
	public partial class UserAssignmentRepository : Repository
	{
		/// <summary>
		/// ownerId 0 is the case guarded against external entries: it may not drop entries whose
		/// OwnerId is another value. A non-zero ownerId skips those guards.
		/// </summary>
		private void AddUpdateOrDeleteUserAssignments(IEnumerable<UserAssignmentLiteDataContract> userAssignments, IEnumerable<int> locationIds, int workShiftId, int ownerId, UserAssignmentAction userAssignmentAction, bool checkForWorkShiftAssignments)
		{
			using (var db = new Context(connectionString))
			{
				// Materialised once because the checks below enumerate the batch many times.
				var assignments = userAssignments as IList<UserAssignmentLiteDataContract> ?? userAssignments.ToList();
				var assignmentLocationIds = locationIds.ToList();

				if (assignments.Any(item => item.UserId > 0 && item.TeamId > 0))
				{
					throw new ArgumentException($"User and team are mutually exclusive. It is not possible to add an assignment with both user and team assigned.", nameof(userAssignments));
				}

				if (assignments.Any(item => item.TeamId <= 0 && item.UserId <= 0))
				{
					throw new ArgumentException($"User and team are mutually exclusive. If team is not assigned then User must be assigned.", nameof(userAssignments));
				}

				if (assignments.Any(item => item.TeamId > 0 && item.TeamKind == TeamKindDataContract.None))
				{
					throw new ArgumentException($"It is not possible to assign a team with team kind none.", nameof(userAssignments));
				}

				// Example: with workShiftId 4 and entries for shifts 4 and 6, the message lists
				// "4, 6".
				if (assignments.Any(item => item.WorkShiftId != workShiftId))
				{
					var wsIds = string.Join(", ", assignments.Select(item => item.WorkShiftId).Distinct().Select(id => id.ToString(CultureInfo.InvariantCulture)));
					throw new ArgumentException($"All user assignments must belong to the same workshift: {wsIds}");
				}

				var currentWorkshiftStrategy = db.WorkShifts.Where(item => item.Id == workShiftId).Select(item => item.AssignmentArea.WorkShiftStrategy).FirstOrDefault();
				// For shifts whose area uses a RoleV2 strategy, any team is accepted. Otherwise
				// every team in the batch must appear in a work shift assignment of this shift
				// with a kind other than None.
				if (!currentWorkshiftStrategy.OneOf(WorkShiftStrategyEnum.RoleV2Static, WorkShiftStrategyEnum.RoleV2Dynamic))
				{
					var workShiftAssignmentTeamIds = db.WorkShiftAssignments.Where(item => item.WorkShift.Id == workShiftId).Where(item => item.Team.Kind != (int)TeamKindDataContract.None).Select(item => item.Team.Id).ToList();
					if (assignments.Where(item => item.TeamId > 0).Select(item => item.TeamId).Distinct().Any(teamId => !workShiftAssignmentTeamIds.Contains(teamId)))
					{
						throw new ArgumentException($"Assigning with a team is only allowed for teams in work shift assignments for the current work shift.", nameof(userAssignments));
					}
				}

				// Entries with neither team nor device address rely on a shared device. Their
				// users must have at least one shared device type with categories.
				var toBeCheckedForSharedExtension = assignments.Where(ua => ua.TeamId == 0 && ua.DeviceAddressId == 0).Select(ua => ua.UserId).Distinct().ToList();
				var usersWithoutSharedDeviceExtensionPermission = db.Users
					.Where(u => toBeCheckedForSharedExtension.Contains(u.Id))
					.Where(u => !u.SharedDeviceTypeWithCategories.Any())
					.Select(u => u.Id)
					.ToList();

				if (usersWithoutSharedDeviceExtensionPermission.Any())
				{
					var userIds = string.Join(", ", usersWithoutSharedDeviceExtensionPermission.Select(id => id.ToString(CultureInfo.InvariantCulture)));
					throw new ArgumentException($"The assignments parameter contains the following user ids of users that don't have the right to use shared devices with device extension: {userIds}");
				}

				// Except yields distinct ids, so each stray location is reported once.
				var locationsNotLocally = assignments.Select(item => item.LocationId).Except(assignmentLocationIds).ToList();

				if (locationsNotLocally.Any())
				{
					var locIds = string.Join(", ", locationsNotLocally.Select(id => id.ToString(CultureInfo.InvariantCulture)));
					throw new ArgumentException($"The set of locations referenced in the assignments parameter contains locations not included in the locationIds parameter: {locIds}");
				}

				if (checkForWorkShiftAssignments)
				{
					// Distinct pairs grouped by user: user 9 listed with device addresses 5 and 7
					// forms a group of two and is rejected.
					var userIdsWithMultipleDeviceAddressIds = assignments.Where(ua => ua.UserId > 0).Select(ua => new { ua.UserId, ua.DeviceAddressId }).Distinct().GroupBy(a => a.UserId).Where(g => g.Count() > 1).Select(g => g.Key).ToList();
					if (userIdsWithMultipleDeviceAddressIds.Any())
					{
						throw new ArgumentException($"The assignments parameter contains the following user ids that has user assignments with multiple device address ids: {userIdsWithMultipleDeviceAddressIds.ToString(i => i.ToString(CultureInfo.InvariantCulture))}");
					}

					var workShiftAssignments = db.WorkShiftAssignments.Where(wsa => wsa.WorkShift.Id == workShiftId);
					// A missing device address maps to 0, so it matches batch entries whose
					// DeviceAddressId is 0.
					var workShiftAssignmenstUserIds = workShiftAssignments.Select(wsa => new { UserId = wsa.User.Id, DeviceAddressId = wsa.DeviceAddress == null ? (int?)0 : wsa.DeviceAddress.Id }).ToList();
					// The previous check leaves one device address per user, so g.First() is that
					// user's only pair. The query is deferred and runs again when the message is
					// built.
					var missingWorkShiftAssignments = assignments.Where(ua => ua.UserId > 0).Select(ua => new { ua.UserId, ua.DeviceAddressId }).Distinct().GroupBy(a => a.UserId).Where(g => !workShiftAssignmenstUserIds.Any(wsa => wsa.UserId == g.Key && wsa.DeviceAddressId == g.First().DeviceAddressId)).Select(g => g.Key);
					if (missingWorkShiftAssignments.Any())
					{
						throw new ArgumentException($"The assignments parameter contains the following user ids that don't have matching work shift assignments: {missingWorkShiftAssignments.ToString(i => i.ToString(CultureInfo.InvariantCulture))}");
					}
				}

				// Single throws if the work shift row does not exist.
				var workShift = db.WorkShifts.Single(item => item.Id == workShiftId);
				// Distinct location ids actually referenced by the batch.
				var locationIdsNotLocally = assignments.Select(item => item.LocationId).Distinct().ToList();

				if (userAssignmentAction == UserAssignmentAction.Replace)
				{
					// Example: locationIds {1, 2, 3} with a batch touching {1, 3} clears only
					// location 2.
					var locationsIdsToClear = assignmentLocationIds.Except(locationIdsNotLocally);
					var existingAssignments = db.UserAssignments.Include(ua => ua.Location).Include(ua => ua.WorkShift).Where(item => item.WorkShift.Id == workShiftId).Where(item => locationsIdsToClear.Contains(item.Location.Id)).ToList();

					foreach (var locationId in locationsIdsToClear)
					{
						// SingleOrDefault throws if the shift has two rows for one location.
						var existingAssignment = existingAssignments.SingleOrDefault(item => item.Location.Id == locationId);
						if (existingAssignment != null)
						{
							// In an active shift with ownerId 0, entries owned by 0 are discarded
							// and any remaining entries belong to other owners. Their users,
							// locations and event kinds are listed in the exception, and entries
							// whose lookups fail are left out of the text.
							if (existingAssignment.WorkShift.IsActive && ownerId.Equals(0))
							{
								var existingUserAssignments = existingAssignment.AssignmentsBlob.DeserializeUserAssignments(existingAssignment.Location.Id, existingAssignment.WorkShift.Id).ToList();
								existingUserAssignments.RemoveAll(ua => ua.OwnerId == ownerId);
								if (existingUserAssignments.Any())
								{
									var listOfUsersInAssignments = String.Empty;
									foreach (var assign in existingUserAssignments)
									{
										var user = db.Users.FirstOrDefault(u => u.Id.Equals(assign.UserId));
										var location = db.Locations.FirstOrDefault(loc => loc.Id.Equals(assign.LocationId));
										var ev = db.Events.FirstOrDefault(e => e.Id.Equals(assign.EventId));
										if (user != null && location != null && ev != null)
										{
											listOfUsersInAssignments += $"{user.Firstname} {user.Lastname} at {location.Name} for {ev.Kind.Name} events\n";
										}
									}

									throw new ModifyExternalAssignmentException($"The following external assignments cannot be modified", listOfUsersInAssignments);
								}
							}

							// The row is kept with an empty serialized list rather than deleted.
							existingAssignment.AssignmentsBlob = ProtobufSerializationHelper.SerializeUserAssignments(Enumerable.Empty<UserAssignmentLiteDataContract>());
							existingAssignment.AssignmentsBlobKind = AssignmentsBlobKind.AssignmentDataContractListProtobuf;
						}
					}
				}

				// The location check above guarantees every batch location is in locationIds, so
				// this equals the batch's own location set.
				var locationIdsToAddOrUpdate = locationIdsNotLocally.Intersect(assignmentLocationIds);
				var existingUserAssignmentsInDb = db.UserAssignments.Where(item => item.WorkShift.Id == workShiftId).Where(item => locationIdsToAddOrUpdate.Contains(item.Location.Id)).ToList();
				var existingUserAssignmentsInDbLocationIds = existingUserAssignmentsInDb.Select(item => item.Location.Id).ToList();
				var locationIdsToAdd = locationIdsNotLocally.Except(existingUserAssignmentsInDbLocationIds).ToList();
				// Delete never creates rows, so every Delete group takes the merge branch below.
				var locationsToAdd = userAssignmentAction == UserAssignmentAction.Delete ? new List<Location>() : db.Locations.Where(l => locationIdsToAdd.Contains(l.Id)).ToList();

				var comparer = new UserAssignmentLiteEqualityComparer();

				// One blob per location: each group either becomes a new row or is merged into the
				// row loaded above.
				foreach (var group in assignments.GroupBy(item => item.LocationId))
				{
					var locationToAdd = locationsToAdd.Find(l => l.Id == group.Key);
					if (locationToAdd != null)
					{
						var blob = ProtobufSerializationHelper.SerializeUserAssignments(group);
						var userAssignment = new UserAssignment
						{
							Location = locationToAdd,
							WorkShift = workShift,
							AssignmentsBlob = blob,
							AssignmentsBlobKind = AssignmentsBlobKind.AssignmentDataContractListProtobuf,
						};
						db.UserAssignments.Add(userAssignment);
					}
					else
					{
						// Single throws when neither a new location nor an existing row was found
						// for the group.
						var existingAssignment = existingUserAssignmentsInDb.Single(item => item.Location.Id == group.Key);
						var newAssignments = group.ToList();
						var oldAssignments = existingAssignment.AssignmentsBlob.DeserializeUserAssignments(existingAssignment.Location.Id, existingAssignment.WorkShift.Id).ToList();

						// Add and Delete edit the stored list in place. The batch only contributes
						// or removes entries matched by the comparer.
						if (userAssignmentAction != UserAssignmentAction.Replace)
						{
							foreach (var pendingAssign in newAssignments)
							{
								// Add adds only entries the comparer finds no match for, and
								// Delete removes only the first match, so duplicates are neither
								// added nor all removed.
								var savedIndex = oldAssignments.FindIndex(0, previousAssign => comparer.Equals(previousAssign, pendingAssign));

								if (savedIndex >= 0)
								{
									if (userAssignmentAction == UserAssignmentAction.Delete)
									{
										oldAssignments.RemoveAt(savedIndex);
									}
								}
								else if (userAssignmentAction == UserAssignmentAction.Add)
								{
									oldAssignments.Add(pendingAssign);
								}
							}
						}
						else
						{
							// For Replace, the batch becomes the stored list. Stored entries
							// matched by the comparer hand their Id and OwnerId to the new
							// entries. Unmatched stored entries are dropped, unless ownerId is 0
							// and the entry has an owner, which throws.
							foreach (var assign in oldAssignments)
							{
								var savedIndex = newAssignments.FindIndex(0, pendingAssign => comparer.Equals(pendingAssign, assign));

								if (savedIndex >= 0)
								{
									// newAssignments holds the caller's objects, so the caller's
									// contracts are modified too.
									newAssignments[savedIndex].Id = assign.Id;
									newAssignments[savedIndex].OwnerId = assign.OwnerId;
								}
								else if (ownerId.Equals(0) && assign.OwnerId > 0)
								{
									var user = db.Users.FirstOrDefault(u => u.Id.Equals(assign.UserId));
									var location = db.Locations.FirstOrDefault(loc => loc.Id.Equals(assign.LocationId));
									var ev = db.Events.FirstOrDefault(e => e.Id.Equals(assign.EventId));
									var listOfUsersInAssignments = String.Empty;
									if (user != null && location != null && ev != null)
									{
										listOfUsersInAssignments += $"{user.Firstname} {user.Lastname} at {location.Name} for {ev.Kind.Name} events\n";
									}

									throw new ModifyExternalAssignmentException($"The external assignments cannot be modified", listOfUsersInAssignments);
								}
							}
						}

						// Replace stores the batch with carried-over ids, while Add and Delete
						// store the edited stored list.
						var blob = ProtobufSerializationHelper.SerializeUserAssignments(userAssignmentAction == UserAssignmentAction.Replace ? newAssignments : oldAssignments);
						existingAssignment.AssignmentsBlob = blob;
						existingAssignment.AssignmentsBlobKind = AssignmentsBlobKind.AssignmentDataContractListProtobuf;
					}
				}

				// New rows and changed blobs from every location are saved in this one call.
				db.SaveChanges();
			}
		}
	}
}
