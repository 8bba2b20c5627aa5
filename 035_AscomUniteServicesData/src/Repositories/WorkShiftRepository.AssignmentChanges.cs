
/*
 * Keeps the database's work shift assignments in line with user assignments. It also deletes
 * single assignments, changes the user or device on an assignment, and hands assignments on shared
 * devices back to each device's own user. Each public method opens its own Context on the
 * repository's connection string and commits with SaveChanges before it returns. Deleting and
 * disconnecting both stamp the affected work shift with a new UserAssignmentsVersion GUID and mark
 * an active shift as changed. Both user/device change entry points hand the real work to
 * ChangeWorkShiftAssignmentUserDeviceCommon; the lite one first builds a full contract out of bare
 * ids.
 */
namespace Ascom.Unite.Services.Data.Repositories
{
    #region References

    using System.Collections.Generic;
    using System.Data.Entity;
    using System.Globalization;
    using System.Linq;
    using System.Transactions;
    using Ascom.Unite.ApplicationProperties;
    using Ascom.Unite.Services.Data.Converters;
    using Ascom.Unite.Services.Data.Models;
    using Ascom.Unite.Services.DataContracts;
    using Ascom.Unite.Services.Exceptions;
    using Ascom.Unite.UtilityLibrary.DotNet;
    using Ascom.Unite.UtilityLibrary.DotNet.Extensions;
    using Ascom.Unite.UtilityLibrary.EntityFramework;
    #endregion References

    public partial class WorkShiftRepository : Repository
    {
        /// <summary>
        /// Diffs the stored assignments of the shift against the distinct users in the list. A
        /// stored assignment whose user is missing from the list is removed, and a listed user with
        /// no stored assignment gets a new one. Example: stored users {1, 2} and incoming {2, 3}
        /// remove user 1's assignment and add one for user 3.
        /// </summary>
        public virtual WorkShiftAssignmentUpdateDataContract UpdateWorkShiftAssignmentsFromUserAssignments(WorkShiftDataContract workshift, List<UserAssignmentLiteDataContract> allUserAssignmentsOnWorkshift)
        {
            // Distinct keeps a user with several user assignments to one work shift assignment.
            var assignedUsersIds = allUserAssignmentsOnWorkshift.Select(ua => ua.UserId).Distinct().ToList();

            using (var context = new Context(this.connectionString))
            {
                var currentWorkshiftAssignments = context.WorkShiftAssignments.Where(wsa => wsa.WorkShift.Id == workshift.Id).ToList();
                var assignmentsToRemove = currentWorkshiftAssignments.Where(wsa => !assignedUsersIds.Contains(wsa.User.Id)).ToList();
                // For each new user, the first matching entry in the list supplies the device and
                // badge ids, and later entries are ignored. The query is deferred, so it only runs
                // in the foreach below, after the none-team check.
                var newAssignments = from uid in assignedUsersIds where !currentWorkshiftAssignments.Any(wsa => wsa.User.Id == uid) select allUserAssignmentsOnWorkshift.First(ua => ua.UserId == uid);

                // Every new assignment goes to the area's team of kind None. If that team is
                // missing, the method throws before anything is saved.
                var noneTeam = context.Teams.FirstOrDefault(team => team.AssignmentArea.Id == workshift.AssignmentArea.Id && team.Kind == TeamKind.None);
                if (noneTeam == null)
                {
                    throw new System.ArgumentException($"Could not find the none team for assignment area {workshift.AssignmentArea.Id}");
                }

                var workShiftAssignmentsToAdd = new List<WorkShiftAssignment>();

                var workShiftModel = context.WorkShifts.FirstOrDefault(ws => ws.Id == workshift.Id);

                foreach (var assignmentLite in newAssignments)
                {
                    // Entries without positive work shift, device address and user ids are
                    // skipped. Such a user then gets no assignment, yet is not in the removal list
                    // either.
                    if (assignmentLite.WorkShiftId > 0 && assignmentLite.DeviceAddressId > 0 && assignmentLite.UserId > 0)
                    {
                        workShiftAssignmentsToAdd.Add(new WorkShiftAssignment()
                        {
                            WorkShift = workShiftModel,
                            DeviceAddress = context.DeviceAddresses.FirstOrDefault(da => da.Id == assignmentLite.DeviceAddressId),
                            RtlsBadge = context.RtlsBadges.FirstOrDefault(da => da.Id == assignmentLite.RtlsBadgeId),
                            User = context.Users.FirstOrDefault(u => u.Id == assignmentLite.UserId),
                            Team = noneTeam
                        });
                    }
                }

                // Deletions are only marked here. They commit in the same SaveChanges as the
                // additions.
                assignmentsToRemove.ForEach(wsa =>
                    context.Entry(wsa).State = EntityState.Deleted);
                context.WorkShiftAssignments.AddRange(workShiftAssignmentsToAdd);

                context.SaveChanges();

                // Both lists are converted from the in-memory entities after the save, including
                // the entities that were just deleted.
                return new WorkShiftAssignmentUpdateDataContract()
                {
                    AddedAssignments =
                       workShiftAssignmentsToAdd.Select(wsa => WorkShiftAssignmentConverter.Convert(wsa)).ToList(),
                    RemovedAssignments =
                        assignmentsToRemove.Select(wsa => WorkShiftAssignmentConverter.Convert(wsa)).ToList()

                };

            }

        }


        /// <summary>
        /// Deletes a work shift assignment
        /// </summary>
        /// <param name="id">The id of the object to delete</param>
        /// <param name="cascadeDelete">If set to '<c>true</c>' and the object to be deleted has associated items (user and/or team) these are deleted
        /// If set to '<c>false</c>' this method will return the associated items without deleting; based on this result, the caller should issue a second command to cascade delete</param>
        /// <returns>
        /// The assignment operation result, the id of the active work shift that became changed (or 0) and the work shift on which the assignment was deleted
        /// </returns>
        public virtual System.Tuple<WorkShiftAssignmentOperationResultDataContract, int, WorkShiftDataContract> DeleteWorkShiftAssignment(int id, bool cascadeDelete, int ownerId = 0)
        {

            // Works as a two-step protocol. A call without cascade that would have side effects
            // only reports them, and the caller repeats the call with cascadeDelete true to apply
            // them.
            using (var context = new Context(this.connectionString))
            {
                var wsaResult = new WorkShiftAssignmentOperationResultDataContract();

                // Single throws if no assignment with this id exists.
                var delete = context.WorkShiftAssignments.Single(item => item.Id == id);
                var workshiftId = delete.WorkShift.Id;
                var workshift = context.WorkShifts.Single(item => item.Id == delete.WorkShift.Id);


                // The helper's tuple drives the rest. Item2 and Item3 fill the result's user and
                // team fields, Item4 feeds the external-assignment guard, and Item1 lists the
                // teams whose user assignments are removed.
                var nonAffectedItems = GetNonAffectedUserAssignmentsLiteByWorkShiftAssignment(context, delete);

                var removeTeamsFromUserAssignment = nonAffectedItems.Item2;
                var removeAssignment = nonAffectedItems.Item3;
                var hasExternalAssignments = nonAffectedItems.Item4;

                // -1 marks that no user's teams are affected.
                wsaResult.UserId = removeTeamsFromUserAssignment ? delete.User.Id : -1;
                wsaResult.TeamIds = removeAssignment ? new int[] { delete.Team.Id } : Enumerable.Empty<int>();
                wsaResult.AffectsActiveWorkShift = workshift.IsActive;

                // Without cascade, any side effect or an active shift returns the preview and
                // changes nothing. Succeeded is not set and the changed shift id is 0.
                if (!cascadeDelete && (removeTeamsFromUserAssignment || removeAssignment || workshift.IsActive))
                {
                    return System.Tuple.Create(wsaResult, 0, Converters.WorkShiftConverter.Convert(workshift));
                }
                else if (ownerId.Equals(0) && workshift.IsActive && (hasExternalAssignments || delete.OwnerId > 0))
                {
                    // Reached only with cascade or with no side effects. With no owner id, an
                    // active shift that has external assignments, or an assignment with an owner,
                    // cannot be changed.
                    throw new Exceptions.ModifyExternalAssignmentException(
                            string.Format(CultureInfo.InvariantCulture,
                                "External work shift assignments cannot be modified"));
                }

                // User assignments for the affected teams are removed in the same context, so they
                // commit together with the deletion.
                RemoveUserAssignmentsForDeletedTeams(context, nonAffectedItems.Item1, workshift.Id);

                context.Entry(delete).State = System.Data.Entity.EntityState.Deleted;

                var changedWorkShiftId = 0;

                // Each delete gets a new version, so readers can detect that the shift's user
                // assignments changed.
                workshift.UserAssignmentsVersion = System.Guid.NewGuid();
                // IsChanged is only set once. The returned id is non-zero only when this call set
                // it, so an active shift that was already changed returns 0.
                if (workshift.IsActive && !workshift.IsChanged)
                {
                    workshift.IsChanged = true;
                    changedWorkShiftId = workshift.Id;
                }

                context.SaveChanges();
                wsaResult.Succeeded = true;

                wsaResult.UserAssignmentsVersion = workshift.UserAssignmentsVersion;

                // Re-read after the save, so the returned contract reflects the committed state.
                workshift = context.WorkShifts.Single(item => item.Id == workshiftId);
                return System.Tuple.Create(wsaResult, changedWorkShiftId, Converters.WorkShiftConverter.Convert(workshift));
            }
        }

        public virtual (WorkShiftAssignmentDataContract, bool, bool) ChangeWorkShiftAssignmentUserDevice(WorkShiftAssignmentDataContract workShiftAssignment)
        {
            using (var context = new Context(this.connectionString))
            {
                // The final false is the only difference from the lite variant's call to the
                // shared helper.
                ChangeWorkShiftAssignmentUserDeviceCommon(workShiftAssignment, context, out var userChanged, out var deviceChanged, out var workShiftAssignmentModel, false);

                return (Converters.WorkShiftAssignmentConverter.Convert(workShiftAssignmentModel), userChanged, deviceChanged);
            }
        }

        public virtual (WorkShiftAssignmentLiteDataContract,
                        WorkShiftSmallDataContract,
                        bool userChanged,
                        bool deviceChanged) ChangeWorkShiftAssignmentUserDeviceLite(WorkShiftAssignmentLiteDataContract workShiftAssignmentLite)
        {
            // Builds a full contract out of the lite ids. A DeviceAddressId of 0 and an
            // RtlsBadgeId of null or 0 are both passed on as null references.
            var workShiftAssignment =
                new WorkShiftAssignmentDataContract
                {
                    Id = workShiftAssignmentLite.Id,
                    Timestamp = workShiftAssignmentLite.Timestamp,
                    User = new UserDataContract { Id = workShiftAssignmentLite.UserId },
                    DeviceAddress =
                        (workShiftAssignmentLite.DeviceAddressId == 0)
                            ? null
                            : new DeviceAddressDataContract { Id = workShiftAssignmentLite.DeviceAddressId },
                    WorkShift =
                        new WorkShiftDataContract { Id = workShiftAssignmentLite.WorkShiftId },
                    RtlsBadge =
                        workShiftAssignmentLite.RtlsBadgeId == null || workShiftAssignmentLite.RtlsBadgeId == 0
                            ? null
                            : new RtlsBadgeDataContract {Id = workShiftAssignmentLite.RtlsBadgeId.Value}
                };

            using (var context = new Context(this.connectionString))
            {
                ChangeWorkShiftAssignmentUserDeviceCommon(workShiftAssignment, context, out var userChanged, out var deviceChanged, out var workShiftAssignmentModel, true);

                // The small work shift is returned only when the user or the device changed;
                // otherwise it is null.
                WorkShiftSmallDataContract result = (userChanged || deviceChanged)
                    ? Converters.WorkShiftConverter.ConvertSmall(workShiftAssignmentModel.WorkShift)
                    : null;

                return (Converters.WorkShiftAssignmentConverter.ConvertToLite(workShiftAssignmentModel),
                        result,
                        userChanged,
                        deviceChanged);
            }
        }
        /// <summary>
        /// Finds assignments on shared devices whose user differs from the device's own user and
        /// moves them to that user. It then rewrites the stored user assignment blobs of each
        /// affected shift to match. The returned count is the number of reassigned assignments, not
        /// of shifts.
        /// </summary>
        public virtual int DisconnectUsersFromSharedExtensionAssignments()
        {
            var disconnectedShifts = 0;
            using (var context = new Context(this.connectionString))
            {
                // Assignments with no device address are excluded by the first condition.
                var assignments = context.WorkShiftAssignments.Where(item => item.DeviceAddress != null && // Only device assignments
                                                                             item.DeviceAddress.DeviceTypeWithCategory.ShareKind == ShareKind.Shared && // Only shared extension
                                                                             item.DeviceAddress.User.Id != item.User.Id); // Different users

                var itemsToBeUpdated = assignments.Select(item => new
                {
                    WorkShiftId = item.WorkShift.Id,
                    item.WorkShift,
                    WorkShiftAssignment = item,
                    DeviceAddressId = item.DeviceAddress.Id,
                    item.DeviceAddress.User
                });

                // ToList materializes the groups before the loop changes entities and saves. Each
                // shift is saved on its own, so shifts saved earlier stay committed if a later one
                // fails.
                foreach (var groupOfItems in itemsToBeUpdated.GroupBy(item => item.WorkShiftId).ToList())
                {
                    foreach (var item in groupOfItems)
                    {
                        // The assignment takes over the device's own user.
                        item.WorkShiftAssignment.User = item.User;
                        disconnectedShifts++;
                    }

                    // Device address ids of every reassigned assignment in this shift; blob
                    // entries on these devices are rewritten.
                    var deviceAddressIds =
                        groupOfItems.Select(item => item.DeviceAddressId).ToList();
                    // Reassigned assignments in one work shift on the same device address share one
                    // entry, since they all move to that device's own user.
                    var newUserLookup = groupOfItems.GroupBy(item => item.DeviceAddressId).ToDictionary(g => g.Key, g => g.First().User.Id);

                    // Every user assignment of the shift is loaded, because any of their blobs may
                    // reference a reassigned device.
                    var userAssignments = context.UserAssignments.Where(ua => ua.WorkShift.Id == groupOfItems.Key).ToList();
                    foreach (var userAssignment in userAssignments)
                    {
                        var deserializedAssignments = ProtobufSerializationHelper.DeserializeUserAssignments(userAssignment.AssignmentsBlob, userAssignment.Location.Id, userAssignment.WorkShift.Id).ToList();

                        // Entries are matched by device address, and each one takes that device's
                        // user from the lookup. Example: if device 7 belongs to user 12, an entry
                        // {device 7, user 5} becomes {device 7, user 12}.
                        var changedAssignments =
                            deserializedAssignments.Where(assignment => deviceAddressIds.Contains(assignment.DeviceAddressId)).ToList();

                        foreach (var changedAssignment in changedAssignments)
                        {
                            if (newUserLookup.ContainsKey(changedAssignment.DeviceAddressId))
                            {
                                changedAssignment.UserId = newUserLookup[changedAssignment.DeviceAddressId];
                            }
                        }
                        // A blob is re-serialized only when at least one entry matched. It is then
                        // always stored as Protobuf, whatever kind it had before.
                        if (changedAssignments.Any())
                        {
                            userAssignment.AssignmentsBlob = ProtobufSerializationHelper.SerializeUserAssignments(deserializedAssignments);
                            userAssignment.AssignmentsBlobKind = (int)UserAssignmentBlobKind.Protobuf;
                        }
                    }

                    // One new version per shift. An active shift is also flagged as changed before
                    // its group is saved.
                    var workShift = groupOfItems.First().WorkShift;
                    workShift.UserAssignmentsVersion = System.Guid.NewGuid();
                    if (workShift.IsActive)
                    {
                        workShift.IsChanged = true;
                    }
                    context.SaveChanges();
                }
            }
            return disconnectedShifts;
        }
    }
}
