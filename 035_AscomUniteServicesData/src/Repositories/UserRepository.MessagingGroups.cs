/*
 * Messaging groups are read, created, updated and deleted here, each public method opening its own
 * Context from the connection string and disposing it before returning, so no tracked entities are
 * shared between calls. Sequential groups are rebuilt from flat stored-procedure rows into
 * per-module group heads with their members. Add, update and delete of settings groups keep
 * SettingGroupPriority values in line by shifting the other groups' priorities. The update and
 * delete paths run through private internal methods that report those shifted priorities, ordered
 * ascending. Before saving, updates compare the stored Timestamp bytes with the caller's and throw
 * UpdateConflictException on a mismatch.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Globalization;
using System.Linq;
using Ascom.Unite.ApplicationProperties;
using Ascom.Unite.Modules.Services.DataContracts;
using Ascom.Unite.Services.Data.Converters;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.Services.Exceptions;
using UserDataContract = Ascom.Unite.Services.DataContracts.UserDataContract;

namespace Ascom.Unite.Services.Data.Repositories
{
    /// <summary>
    /// Represents the repository that is responsible for managing users.
    /// </summary>
    public partial class UserRepository : Repository
    {
        /// <summary>
        /// Gets all sequential messaging groups with their members of the <paramref name="modules"/>.
        /// </summary>
        /// <param name="modules">The modules.</param>
        /// <returns>All sequential messaging groups with their members of the <paramref name="modules"/>.</returns>
        public virtual List<Tuple<ModuleDataContract, SequentialMessagingGroupCompleteDataContract[]>> GetSequentialMessagingGroupsComplete(
            IEnumerable<ModuleDataContract> modules)
        {
            // Two-level lookup: module id, then module messaging group id, then that group's head
            // and its growing member list. It is filled from flat rows, one row per member.
            var modulesWithSequentialGroups =
                new Dictionary<int, Dictionary<string, Tuple<SequentialMessagingGroupHeadDataContract, List<SequentialMessagingGroupMemberDataContract>>>>();

            using (var context = new Context(this.connectionString))
            {
                // Each returned row repeats its group's head fields together with the fields of
                // one member.
                var sequentialGroupMembersQueryResults =
                    StoredProcedureHelper.GetSequentialGroupMembersForModules(modules.Select(x => x.Id).ToList(), context);

                foreach (var messagingGroup in sequentialGroupMembersQueryResults)
                {
                    // The first row seen for a module creates that module's inner dictionary.
                    if (!modulesWithSequentialGroups.ContainsKey(messagingGroup.MessagingGroupModuleId))
                    {
                        modulesWithSequentialGroups.Add(messagingGroup.MessagingGroupModuleId,
                            new Dictionary<string, Tuple<SequentialMessagingGroupHeadDataContract,
                                List<SequentialMessagingGroupMemberDataContract>>>());
                    }

                    // Only the first row of a group builds the head. Later rows for the same group
                    // add members only, so their head fields are not read.
                    if (!modulesWithSequentialGroups[messagingGroup.MessagingGroupModuleId]
                        .ContainsKey(messagingGroup.ModuleMessagingGroupId))
                    {
                        modulesWithSequentialGroups[messagingGroup.MessagingGroupModuleId].Add(
                            messagingGroup.ModuleMessagingGroupId,
                            new Tuple<SequentialMessagingGroupHeadDataContract, List<SequentialMessagingGroupMemberDataContract>>(
                                new SequentialMessagingGroupHeadDataContract
                                {
                                    Id = messagingGroup.ModuleMessagingGroupId,
                                    CallId = messagingGroup.MessagingGroupCallId,
                                    Description = messagingGroup.MessagingGroupDescription,
                                    PermitDiversion = messagingGroup.MessagingGroupPermitDiversion
                                }, new List<SequentialMessagingGroupMemberDataContract>()));
                    }

                    // The member CallId joins the prefix and the call id, e.g. prefix "9" and call
                    // id "123" give "9123". String concatenation treats a null prefix as empty.
                    modulesWithSequentialGroups[messagingGroup.MessagingGroupModuleId][messagingGroup.ModuleMessagingGroupId]
                        .Item2.Add(new SequentialMessagingGroupMemberDataContract
                        {
                            Id = messagingGroup.ModuleMessagingGroupMemberId,
                            CallId = messagingGroup.MemberPrefix + messagingGroup.MemberCallId
                        });
                }
            }

            var result = new List<Tuple<ModuleDataContract, SequentialMessagingGroupCompleteDataContract[]>>();

            // Only modules that appeared in at least one row get an entry, so a requested module
            // with no sequential groups is absent from the result rather than paired with an empty
            // array.
            foreach (var moduleWithGroups in modulesWithSequentialGroups)
            {
                // First throws if a returned module id is not among the supplied modules. The
                // supplied sequence is enumerated again for each module.
                result.Add((new Tuple<ModuleDataContract, SequentialMessagingGroupCompleteDataContract[]>(
                    modules.First(x => (x.Id == moduleWithGroups.Key)),
                    moduleWithGroups.Value.Values.Select(x => new SequentialMessagingGroupCompleteDataContract
                    {
                        Header = x.Item1,
                        Content = x.Item2.ToArray()
                    }).ToArray())));
            }

            return result;
        }

        /// <summary>
        /// Determines whether a messaging group exists by the specified Id and callId.
        /// </summary>
        /// <param name="moduleId">The module unique identifier.</param>
        /// <param name="callId">The call Id.</param>
        /// <returns><c>true</c> if there exists a messaging group by the specified moduleId and callId; otherwise, <c>false</c>.</returns>
        public virtual bool MessagingGroupExistsByModuleIdAndCallId(int moduleId, string callId)
        {
            using (var context = new Context(this.connectionString))
            {
                // Only the argument is trimmed, not the stored CallId. An argument of " 100 "
                // matches a stored "100", but a stored " 100" matches neither.
                return context.MessagingGroups.Any(item => (item.Module.Id == moduleId) && (item.CallId == callId.Trim()));
            }
        }

        /// <summary>
        /// Adds a messaging group.
        /// </summary>
        /// <param name="messagingGroup">The messaging group.</param>
        /// <returns>The messaging group.</returns>
        public virtual MessagingGroupDataContract AddMessagingGroup(MessagingGroupDataContract messagingGroup)
        {
            // The group-count limit is checked before any database work is done for the new group.
            VerifyMaxNoOfGroupsLimit(messagingGroup);

            using (var context = new Context(this.connectionString))
            {
                if (messagingGroup.SendKind == MessagingGroupSendKindDataContract.Settings)
                {
                    // Max over the nullable priority is taken across all messaging groups, not
                    // only settings groups, and yields null when there are none. A null result
                    // gives priority 1, and an existing maximum of 4 gives 5, so the new group
                    // goes last.
                    var maxResult = context.MessagingGroups.Max(x => x.SettingGroupPriority);
                    messagingGroup.SettingGroupPriority = (maxResult ?? 0) + 1;
                }

                var messagingGroupModel = new MessagingGroup();
                MessagingGroupConverter.Populate(messagingGroupModel, messagingGroup);

                // SendKind is stored as the enum's integer value. This assignment follows
                // Populate, so it is the value that is persisted.
                messagingGroupModel.SendKind = (int)messagingGroup.SendKind;

                // A ModuleId of 0 leaves the group without a module. Any other id must exist, or
                // Single throws.
                if (messagingGroup.ModuleId != 0)
                {
                    messagingGroupModel.Module = context.Modules.Single(item => item.Id == messagingGroup.ModuleId);
                }

                context.MessagingGroups.Add(messagingGroupModel);
                context.SaveChanges();

                // Conversion happens after SaveChanges, so store-generated values such as the new
                // Id are already on the model.
                return MessagingGroupConverter.Convert(messagingGroupModel);
            }
        }

        /// <summary>
        /// Updates a messaging group.
        /// </summary>
        /// <param name="currentMessagingGroup">The current messaging group.</param>
        /// <returns>The messaging group.</returns>
        /// <exception cref="UpdateConflictException">Thrown if the messaging group was modified in the meantime.</exception>
        public virtual MessagingGroupDataContract UpdateMessagingGroup(MessagingGroupDataContract currentMessagingGroup)
        {
            // The list of shifted priorities is discarded here; only settings-group callers
            // receive it.
            return UpdateMessagingGroupInternal(currentMessagingGroup, out IEnumerable<(int id, int settingGroupPriority)> _);
        }

        /// <summary>
        /// Updates a settings messaging group.
        /// </summary>
        /// <param name="currentMessagingGroup">The current messaging group.</param>
        /// <param name="updatedGroupPriorities">Outputs the groups that had their priority updated.</param>
        /// <returns>The messaging group.</returns>
        /// <exception cref="UpdateConflictException">Thrown if the messaging group was modified in the meantime.</exception>
        public virtual MessagingGroupDataContract UpdateSettingsGroup(MessagingGroupDataContract currentMessagingGroup, out IEnumerable<(int id, int settingGroupPriority)> updatedGroupPriorities)
        {
            return UpdateMessagingGroupInternal(currentMessagingGroup, out updatedGroupPriorities);
        }

        /// <summary>
        /// Handles the update of <paramref name="currentMessagingGroup"/>.
        /// </summary>
        /// <param name="currentMessagingGroup">The work input param.</param>
        /// <param name="updatedGroupPriorities">The output params.</param>
        /// <returns>The messaging group.</returns>
        private MessagingGroupDataContract UpdateMessagingGroupInternal(
            MessagingGroupDataContract currentMessagingGroup, out IEnumerable<(int id, int settingGroupPriority)> updatedGroupPriorities)
        {
            // Collects (id, new priority) for every group whose priority this update shifts.
            var newGroupPriorities = new List<(int id, int settingGroupPriority)>();

            using (var context = new Context(this.connectionString))
            {
                // Single throws if no group has the given Id.
                var existingMessagingGroup = context.MessagingGroups.Single(item => item.Id == currentMessagingGroup.Id);

                // Priorities are shifted only for settings groups whose requested priority differs
                // from the stored one. All other updates go straight to the timestamp check.
                if (currentMessagingGroup.SendKind == MessagingGroupSendKindDataContract.Settings)
                {
                    if (existingMessagingGroup.SettingGroupPriority != currentMessagingGroup.SettingGroupPriority)
                    {
                        // Moving to a larger number: groups strictly between the old and the
                        // requested value move up by one place. For example, old 2 and requested 5
                        // turn groups at 3 and 4 into 2 and 3, and the group already at 5 is left
                        // alone.
                        if (existingMessagingGroup.SettingGroupPriority < currentMessagingGroup.SettingGroupPriority)
                        {
                            // priorities are moving down


                            var settingsGroupsToUpdate = context.MessagingGroups.Where(x =>
                                x.SettingGroupPriority > existingMessagingGroup.SettingGroupPriority &&
                                x.SettingGroupPriority < currentMessagingGroup.SettingGroupPriority);

                            // Enumerating the query loads tracked entities, so the decrements are
                            // saved by the SaveChanges below. The range filter matches any
                            // messaging group, whatever its send kind.
                            foreach (var groupToUpdate in settingsGroupsToUpdate)
                            {
                                groupToUpdate.SettingGroupPriority--;
                                newGroupPriorities.Add((groupToUpdate.Id, groupToUpdate.SettingGroupPriority.Value));
                            }

                            // The caller's contract itself is changed, so Populate writes the
                            // requested value minus one; in the example above that is 4. This
                            // group is also added to the reported list.
                            currentMessagingGroup.SettingGroupPriority--;
                            newGroupPriorities.Add((currentMessagingGroup.Id, currentMessagingGroup.SettingGroupPriority.Value));
                        }
                        else
                        {
                            // priorities are moving up

                            if (existingMessagingGroup.SettingGroupPriority > currentMessagingGroup.SettingGroupPriority)
                            {
                                // Moving to a smaller number: groups from the requested value up
                                // to just below the old one move down by one place. For example,
                                // old 5 and requested 2 turn groups at 2, 3 and 4 into 3, 4 and 5.
                                // The updated group then takes 2 through Populate, and it is not
                                // added to the reported list in this branch.
                                var settingsGroupsToUpdate = context.MessagingGroups.Where(x =>
                                    x.SettingGroupPriority >= currentMessagingGroup.SettingGroupPriority &&
                                    x.SettingGroupPriority < existingMessagingGroup.SettingGroupPriority);

                                foreach (var groupToUpdate in settingsGroupsToUpdate)
                                {
                                    groupToUpdate.SettingGroupPriority++;

                                    newGroupPriorities.Add((groupToUpdate.Id, groupToUpdate.SettingGroupPriority.Value));
                                }
                            }
                        }
                    }
                }

                // The check comes after the shifts are made in memory but before SaveChanges. On a
                // conflict the exception leaves the context unsaved, so no shift reaches the
                // database.
                if (!existingMessagingGroup.Timestamp.SequenceEqual(currentMessagingGroup.Timestamp))
                {
                    throw new UpdateConflictException(typeof(MessagingGroup), currentMessagingGroup.Id, currentMessagingGroup.Timestamp, existingMessagingGroup.Timestamp);
                }

                // Populate copies the caller's values, including any adjusted priority, onto the
                // tracked entity, so one SaveChanges writes this group and every shifted group
                // together.
                MessagingGroupConverter.Populate(existingMessagingGroup, currentMessagingGroup);
                context.SaveChanges();

                // The output is sorted ascending by new priority and evaluated lazily over the
                // in-memory list.
                updatedGroupPriorities = newGroupPriorities.OrderBy(x => x.settingGroupPriority);
                return MessagingGroupConverter.Convert(existingMessagingGroup);
            }
        }

        /// <summary>
        /// Sets the needToCheckMulticastStatus attribute of a messaging group.
        /// </summary>
        /// <param name="messagingGroupId">The messaging group unique identifier.</param>
        /// <param name="needToCheckMulticastStatus">The need to check multicast status.</param>
        public virtual void SetNeedToCheckMulticastStatus(
            int messagingGroupId,
            bool needToCheckMulticastStatus)
        {
            using (Context context = new Context(this.connectionString))
            {
                MessagingGroup messagingGroup = context.MessagingGroups.Single(item => item.Id == messagingGroupId);

                // Saving happens only when the flag actually changes, so an unchanged value costs
                // no write.
                if (messagingGroup.NeedToCheckMulticastStatus != needToCheckMulticastStatus)
                {
                    messagingGroup.NeedToCheckMulticastStatus = needToCheckMulticastStatus;

                    context.SaveChanges();
                }
            }
        }

        /// <summary>
        /// Sets the messaging group module messaging group id associated with the given messaging group.
        /// </summary>
        /// <param name="messagingGroup">The messaging group.</param>
        /// <param name="moduleMessagingGroupId">The module messaging group identifier.</param>
        /// <returns>The updated messaging group.</returns>
        /// <exception cref="UpdateConflictException">Thrown if the messaging group was modified in the meantime.</exception>
        public virtual MessagingGroupDataContract SetMessagingGroupModuleMessagingGroupId(
            MessagingGroupDataContract messagingGroup,
            string moduleMessagingGroupId)
        {
            using (Context context = new Context(this.connectionString))
            {
                MessagingGroup messagingGroupModel = context.MessagingGroups.Single(item => item.Id == messagingGroup.Id);

                // Optimistic concurrency: the caller must hold the current Timestamp, otherwise
                // nothing is changed and UpdateConflictException is thrown.
                if (!messagingGroupModel.Timestamp.SequenceEqual(messagingGroup.Timestamp))
                {
                    throw new UpdateConflictException(typeof(MessagingGroup), messagingGroup.Id, messagingGroup.Timestamp, messagingGroupModel.Timestamp);
                }

                messagingGroupModel.ModuleMessagingGroupId = moduleMessagingGroupId;
                context.SaveChanges();

                // ConvertMinimal is used here, unlike the full Convert used by add and update.
                return MessagingGroupConverter.ConvertMinimal(messagingGroupModel);
            }
        }

        /// <summary>
        /// Deletes a messaging group.
        /// </summary>
        /// <param name="id">The messaging group unique identifier.</param>
        public virtual void DeleteMessagingGroup(int id)
        {
            // Ordinary deletions ignore the list of shifted priorities.
            DeleteMessagingGroupInternal(id, out var _);
        }

        /// <summary>
        /// Deletes a settings group.
        /// </summary>
        /// <param name="id">The messaging group unique identifier.</param>
        /// <param name="updatedGroupPriorities">Outputs the groups that had their priority updated.</param>
        public virtual void DeleteSettingsGroup(int id, out IEnumerable<(int id, int settingGroupPriority)> updatedGroupPriorities)
        {            
            DeleteMessagingGroupInternal(id, out updatedGroupPriorities);
        }

        /// <summary>
        /// Handles the deletion of the messaging group.
        /// </summary>
        /// <param name="id">The work input params.</param>
        /// <param name="updatedGroupPriorities">The output param.</param>
        private void DeleteMessagingGroupInternal(int id, out IEnumerable<(int id, int settingGroupPriority)> updatedGroupPriorities)
        {
            var newGroupPriorities = new List<(int id, int settingGroupPriority)>();

            DataLinkRepository dataLinkRepository = new DataLinkRepository();
            // The data-link step runs before this method opens its own context and outside it.
            dataLinkRepository.AssertAndEffectuateDataLink<MessagingGroupDataContract>(id);

            using (var context = new Context(this.connectionString))
            {
                // Rows in which the deleted group appears as a member of another group are removed
                // first.
                var relatedMessagingGroups = context.RelatedMessagingGroups
                    .Where(item => (item.MessagingGroupMember.Id == id))
                    .ToList();

                foreach (var relatedMessagingGroup in relatedMessagingGroups)
                {
                    context.Entry(relatedMessagingGroup).State = EntityState.Deleted;
                }

                // This first save commits the membership removals before the group itself is
                // loaded and deleted.
                context.SaveChanges();

                var delete = context.MessagingGroups.Single(messagingGroup => messagingGroup.Id == id);

                // SendKind is stored as an integer, so the enum is cast for the comparison.
                if (delete.SendKind == (int)MessagingGroupSendKindDataContract.Settings)
                {
                    // Every group ranked after the deleted one moves up by one place. Deleting
                    // priority 3 from 1 to 5 turns 4 and 5 into 3 and 4.
                    var settingsGroupsToModify = context.MessagingGroups.Where(messagingGroup =>
                        messagingGroup.SettingGroupPriority > delete.SettingGroupPriority).ToList();

                    settingsGroupsToModify.ForEach(group =>
                    {
                        group.SettingGroupPriority--;
                        newGroupPriorities.Add((group.Id, group.SettingGroupPriority.Value));
                    });
                }

                // Marking the group deleted lets the following SaveChanges commit the deletion and
                // the priority shifts together.
                context.Entry(delete).State = EntityState.Deleted;
                context.SaveChanges();
            }

            // Assigned after the context is disposed. The values come from the in-memory list,
            // sorted ascending by new priority.
            updatedGroupPriorities = newGroupPriorities.OrderBy(x => x.settingGroupPriority);
        }

        /// <summary>
        /// Gets all users by the specified messaging group.
        /// </summary>
        /// <param name="messagingGroupId">The messaging group unique identifier.</param>
        /// <param name="index">The index.</param>
        /// <param name="batchCount">The batch count.</param>
        /// <returns>A paginated result containing the specified users.</returns>
        public virtual PaginatedResultDataContract<UserDataContract> GetUsersByMessagingGroup(int messagingGroupId, int index, int batchCount)
        {
            // The requested batch size is passed through LimitBatchCount before it is used for
            // paging.
            int safeBatchCount = this.LimitBatchCount(batchCount);

            using (Context context = new Context(this.connectionString))
            {
                // Single throws if no group has this Id.
                var messagingGroup = context.MessagingGroups.Single(item => item.Id == messagingGroupId);
                // Ordering, Skip and Take below apply to this navigation collection, not to a
                // query built on the context.
                var users = messagingGroup.MessagingGroupUsers;

                var result = users
                    .OrderBy(item => item.Id)
                    .Skip(index)
                    .Take(safeBatchCount)
                    .ToList();

                // Index is where the next page starts: index 20 with 7 items returned gives 27.
                // TotalCount counts every membership row, and each row is turned into its user.
                PaginatedResultDataContract<UserDataContract> paginatedResult = new PaginatedResultDataContract<UserDataContract>
                {
                    Index = index + result.Count(),
                    TotalCount = users.Count(),
                    BatchCount = safeBatchCount,
                    Result = result
                        .Select(item => UserConverter.Convert(item.User))
                        .ToList()
                };

                return paginatedResult;
            }
        }

        /// <summary>
        /// Gets all module users by the specified multicast messaging group.
        /// </summary>
        /// <param name="messagingGroupId">The messaging group unique identifier.</param>
        /// <param name="index">The index.</param>
        /// <param name="batchCount">The batch count.</param>
        /// <returns>A paginated result containing the specified users.</returns>
        public virtual PaginatedResultDataContract<UserDataContract> GetModuleUsersByMulticastMessagingGroup(int messagingGroupId, int index, int batchCount)
        {
            int safeBatchCount = this.LimitBatchCount(batchCount);

            using (Context context = new Context(this.connectionString))
            {
                MessagingGroup messagingGroup = context.MessagingGroups.Single(item => item.Id == messagingGroupId);

                // Only multicast groups are accepted. Any other send kind throws, and the message
                // names the group id and the send kind.
                if (messagingGroup.SendKind != (int)MessagingGroupSendKindDataContract.Multicast)
                {
                    throw new InvalidOperationException(
                        string.Format(CultureInfo.InvariantCulture, "Retrieving messaging group users by multicast messaging group is not supported for messaging group {0} with send kind {1}.",
                            messagingGroup.Id,
                            (MessagingGroupSendKindDataContract)messagingGroup.SendKind));
                }

                // Membership rows without a module messaging group member id are left out. The
                // filter is part of the query.
                var usersQueryable = context.MessagingGroupUsers
                    .Where(item => item.MessagingGroup.Id == messagingGroup.Id)
                    .Where(item => !string.IsNullOrEmpty(item.ModuleMessagingGroupMemberId));

                // The paged query is deferred: Count in the Index below and ToList in the Result
                // below each run it separately.
                var queryResult = usersQueryable
                    .OrderBy(item => item.Id)
                    .Skip(index)
                    .Take(safeBatchCount);

                // Index example: index 0 with a page of 50 rows gives 50. TotalCount counts only
                // the filtered rows.
                PaginatedResultDataContract<UserDataContract> paginatedResult = new PaginatedResultDataContract<UserDataContract>
                {
                    Index = index + queryResult.Count(),
                    TotalCount = usersQueryable.Count(),
                    BatchCount = safeBatchCount,
                    Result = queryResult
                        .ToList()
                        .Select(item => UserConverter.Convert(item.User))
                        .ToList()
                };

                return paginatedResult;
            }
        }
    }
}
