using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Ascom.Unite.Services.Data.Converters;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.UtilityLibrary.Extensions;
using LinqKit;

namespace Ascom.Unite.Services.Data.Repositories
{
    /// <summary>
    /// Provides functionality for managing user-related data
    /// </summary>
    public partial class UserRepository : Repository
    {
        /// <summary>
        /// Returns the dataContract of the RoleAssociations which are related to the user with the provided Id.
        /// </summary>
        /// <param name="userId">Id of the user.</param>
        /// <param name="index">The index from which the results should start. Main use is for continues loading a table</param>
        /// <param name="batchCount">The max results which should be returned.</param>
        /// <returns>
        /// DataContract of roleAssociations
        /// </returns>
        public virtual PaginatedResultDataContract<RoleAssociationDataContract> GetRoleAssociationsFromUser(int userId, int index, int batchCount)
        {
            // The page size is capped by LimitBatchCount, and the capped value is what gets
            // reported back as BatchCount.
            var maxBatchCount = LimitBatchCount(batchCount);

            using (var context = new Context(connectionString))
            {
                // The total is counted in its own query before paging, so TotalCount covers every
                // matching role association and not just the current page.
                var totalCount = context.RoleAssociations.Count(
                    ra => ra.AccessRightGroups.Any(
                        arg => arg.Users.Any(
                            u => u.Id == userId)));

                // OrderBy by Id has to come before Skip/Take. Entity Framework only allows Skip on
                // an ordered query, and a fixed order keeps consecutive pages from overlapping or
                // skipping rows.
                var allFromRange = context.RoleAssociations
                    .Include(ra => ra.Roles.Select(r => r.Claims))
                    .Include(ra => ra.OrganizationScopes.Select(os => os.Organizations))
                    .Where(ra => ra.AccessRightGroups.Any(
                        arg => arg.Users.Any(
                            u => u.Id == userId)))
                    .Distinct()
                    .OrderBy(ra => ra.Id)
                    .Skip(index)
                    .Take(maxBatchCount)
                    .ToList();

                var roleAssociationDataContracts = allFromRange
                    .Select(ra =>
                    {
                        return RoleAssociationConverter.Convert(ra);
                    })
                    .ToList();

                // Index is where the next page starts. For example, index 20 with 10 rows returned
                // gives 30. When that reaches TotalCount, there is nothing left to load.
                var result = new PaginatedResultDataContract<RoleAssociationDataContract>()
                {
                    Index = index + roleAssociationDataContracts.Count(),
                    TotalCount = totalCount,
                    BatchCount = maxBatchCount,
                    Result = roleAssociationDataContracts
                };

                return result;
            }
        }

        public virtual void AddUserToOrganization(int userId, int organizationId)
        {
            using (var context = new Context(connectionString))
            {
                // Single throws if the user or organization id does not exist. Organizations are
                // included so that the Add operates on the loaded collection.
                var user = context.Users.Include(u => u.Organizations).Single(item => item.Id == userId);
                var organization = context.Organizations.Single(item => item.Id == organizationId);

                user.Organizations.Add(organization);

                context.SaveChanges();
            }
        }

        public virtual void AddToOrganizationsToUser(int userId, IEnumerable<int> organizationIds)
        {
            using (var context = new Context(connectionString))
            {
                var user = context.Users.Include(u => u.Organizations).Single(item => item.Id == userId);
                // Except drops ids the user already has and also collapses duplicate ids in the
                // input. Ids with no matching organization are silently ignored by the query
                // below.
                var toAdd = organizationIds.Except(user.Organizations.Select(o => o.Id)).ToList();

                // The ids are materialized into a list so that Contains can be translated into an
                // SQL IN filter.
                context.Organizations.Where(o => toAdd.Contains(o.Id)).ToList().ForEach(o => user.Organizations.Add(o));

                context.SaveChanges();
            }
        }

        public virtual void RemoveUserFromOrganization(int userId, int organizationId)
        {
            using (var context = new Context(connectionString))
            {
                // Single throws if either id is unknown. Removing an organization the user does
                // not belong to changes nothing.
                var user = context.Users.Single(item => item.Id == userId);
                var organization = context.Organizations.Single(item => item.Id == organizationId);

                user.Organizations.Remove(organization);

                context.SaveChanges();
            }
        }

        public virtual void RemoveOrganizationsFromUser(int userId, IEnumerable<int> organizationIds)
        {
            using (var context = new Context(connectionString))
            {
                var user = context.Users.Include(u => u.Organizations).Single(item => item.Id == userId);
                // Intersect keeps only ids the user actually has, so unknown or unassigned ids are
                // ignored rather than raising an error.
                var toRemove = organizationIds.Intersect(user.Organizations.Select(o => o.Id)).ToList();

                user.Organizations.RemoveWhere(o => toRemove.Contains(o.Id));

                context.SaveChanges();
            }
        }

        /// <summary>
        /// Gets the module category ids of meesaging groups' users' answering machines
        /// </summary>
        /// <param name="messagingGroupId">Id of a multicast message group</param>
        /// <returns>list of module category ids</returns>
        public virtual IEnumerable<int> GetMulticastModuleCategoriesByMessagingGroup(int messagingGroupId)
        {
            using (var context = new Context(connectionString))
            {
                // The send kind is checked after loading, so an unknown id throws from Single
                // before this guard is reached.
                var messagingGroup = context.MessagingGroups.Single(item => item.Id == messagingGroupId);

                if (messagingGroup.SendKind != (int)MessagingGroupSendKindDataContract.Multicast)
                {
                    throw new InvalidOperationException(string.Format(
                        System.Globalization.CultureInfo.InvariantCulture,
                        "Retrieving multicast categories for group {0} with send kind {1} is not supported",
                        messagingGroup.Id,
                        messagingGroup.SendKind));
                }

                // AnsweringMachine DeviceTypeWithCategory groups multiple categories (Call, SMS, etc) under the same Answering Machine device type, so I need to create distinct by module category id.
                return messagingGroup.MessagingGroupUsers.Select(item => item.User)
                    .Select(user => user.DeviceAddresses.Single(device => device.IsUserMainDeviceAddress))
                    .Select(deviceAddress => deviceAddress.DeviceTypeWithCategory.Category.ModuleCategoryId)
                    .Distinct()
                    .ToList();
            }
        }

        /// <summary>
        /// Gets the messaging group.
        /// </summary>
        /// <param name="id">The unique id of the contact</param>
        /// <returns>Data contract of MessagingGroup</returns>
        public virtual MessagingGroupDataContract GetMessagingGroup(int id)
        {
            using (var context = new Context(connectionString))
            {
                var messagingGroup = context.MessagingGroups
                    .Include(g => g.MessagingGroupUsers)
                    .Include(g => g.RelatedMessagingGroups)
                    .Single(item => item.Id == id);

                // Parents are resolved both for the group itself and for each of its children, so
                // the tree is complete one level down.
                var result = MessagingGroupConverter.ConvertWithChildrenMemberCount(messagingGroup);
                SetMessagingGroupParents(result, context);
                SetMessagingGroupParents(result.MessagingGroupChildren, context);

                if (result.SendKind == MessagingGroupSendKindDataContract.Sequential)
                {
                    // These SortedDictionary instances act as sorted sets; only the keys are used.
                    // As a result, the reported sibling ids and duplicated groups come out in
                    // ascending key order.
                    var allSiblingGroupIds = new SortedDictionary<int, bool>();
                    var allRecipients = new SortedDictionary<string, bool>();
                    var duplicatedMessagingGroups = new SortedDictionary<int, MessagingGroupDataContract>();
                    // The counter starts at 1 and is passed by ref, so the recursive walk can
                    // advance it across nested groups.
                    int msgGroupNumber = 1;

                    // The dictionaries are filled in place by the walk. Their contents are read
                    // only after it returns.
                    GetTotalCountForSequentialMessagingGroup(messagingGroup, allSiblingGroupIds, allRecipients, duplicatedMessagingGroups, ref msgGroupNumber);

                    result.UniqueRecipientsWithinSequentialGroup = allRecipients.Keys.Count();
                    result.DuplicatedMessagingGroups = duplicatedMessagingGroups.Values.ToArray();
                    result.AllSiblingGroupIds = allSiblingGroupIds.Keys.ToArray();
                }
                else if (result.SendKind == MessagingGroupSendKindDataContract.Multicast)
                {
                    var multicastCategoryInterfaceIds = GetMulticastCategoryInterfaceIds(result);

                    // The recipient count is set only when at least one multicast category exists.
                    if (multicastCategoryInterfaceIds.Count > 0)
                    {
                        result.UniqueRecipientsWithinSequentialGroup = result.Users.Count();
                        result.TotalMulticastCategories = multicastCategoryInterfaceIds.ToArray();
                    }
                    else
                    {
                        // No users with multicast addresses.
                        result.UniqueRecipientsWithinSequentialGroup = -1;
                        // A value of -1 in UniqueRecipientsWithinSequentialGroup marks the count
                        // as not applicable, not as zero recipients.
                        result.TotalMulticastCategories = null;
                    }
                }
                else if (result.SendKind == MessagingGroupSendKindDataContract.Parallel)
                {
                    // Parallel groups have no unique-recipient figure, so -1 is used, the same
                    // marker as above.
                    result.UniqueRecipientsWithinSequentialGroup = -1;
                }

                return result;
            }
        }

        /// <summary>
        /// Gets the messaging group without asociated devices and questions.
        /// </summary>
        /// <param name="id">The unique identifier of the contact</param>
        /// <returns>Data contract of MessagingGroup</returns>
        public virtual MessagingGroupDataContract GetMessagingGroupMinimal(int id)
        {
            using (var context = new Context(connectionString))
            {
                var messagingGroup = context.MessagingGroups.Single(item => item.Id == id);

                return MessagingGroupConverter.ConvertMinimal(messagingGroup);
            }
        }

        /// <summary>
        /// Gets a the messaging groups without asociated devices and questions.
        /// </summary>
        /// <param name="groupIds">The unique group identifiers of the contacts</param>
        /// <returns>Data contract list of MessagingGroup</returns>
        public virtual IEnumerable<MessagingGroupDataContract> GetMessagingGroupsMinimal(IEnumerable<int> groupIds)
        {
            using (var context = new Context(connectionString))
            {
                // The ids are materialized once so that the Contains filter translates to an SQL
                // IN list. An empty input yields an empty result.
                var ids = groupIds.ToList();
                // Module.Site is included so that ConvertMinimal can read the site while the
                // context is still open.
                var groups = context.MessagingGroups
                    .Include(item => item.Module.Site)
                    .Where(item => ids.Contains(item.Id))
                    .ToList();

                return groups.Select(item => MessagingGroupConverter.ConvertMinimal(item)).ToList();
            }
        }

        /// <summary>
        /// Gets all MessagingGroups for a site
        /// </summary>
        /// <param name="siteId">id of the site</param>
        /// <param name="index">The index from which the results should start. Main use is for continues loading a table</param>
        /// <param name="batchCount">The max results which should be returned.</param>
        /// <returns>
        /// Data contract containing information about MessagingGroups
        /// </returns>
        public virtual MessagingGroupResultDataContract GetMessagingGroupsFromSite(int siteId, int index, int batchCount)
        {
            var maxBatchCount = LimitBatchCount(batchCount);

            using (var context = new Context(connectionString))
            {
                var filteredMessagingGroups = context.MessagingGroups.Where(messagingGroup => messagingGroup.Module.Site.Id == siteId);
                // allFromRange remains a query. It is executed by the conversion below and again
                // by Count() when Index is set, which is a separate round trip.
                var allFromRange = filteredMessagingGroups.OrderBy(item => item.Id).Skip(index).Take(maxBatchCount);

                var messagingGroups = ConvertMessagingGroupsMinimalWithParents(allFromRange, context);

                var result = new MessagingGroupResultDataContract
                {
                    Index = index + allFromRange.Count(),
                    TotalCount = filteredMessagingGroups.Count(),
                    BatchCount = maxBatchCount,
                    Result = messagingGroups
                };

                return result;
            }
        }

        /// <summary>
        /// Gets MessagingGroups of a SendKind for a Module
        /// </summary>
        /// <param name="moduleId">id of the module</param>
        /// <param name="sendKind">send kind of the messaging group</param>
        /// <param name="index">The index from which the results should start. Main use is for continues loading a table</param>
        /// <param name="batchCount">The max results which should be returned.</param>
        /// <returns>
        /// Data contract containing information about MessagingGroups
        /// </returns>
        public virtual MessagingGroupResultDataContract GetMessagingGroupsByModule(
            int moduleId,
            MessagingGroupSendKindDataContract sendKind,
            int index,
            int batchCount)
        {
            var maxBatchCount = LimitBatchCount(batchCount);

            using (var context = new Context(connectionString))
            {
                var filteredMessagingGroups = context.MessagingGroups
                    .Where(messagingGroup => messagingGroup.Module.Id == moduleId)
                    .Where(messagingGroup => messagingGroup.SendKind == (int)sendKind);

                // Ordering by Id before Skip/Take keeps the pages stable, just as in the site
                // listing.
                var allFromRange = filteredMessagingGroups.OrderBy(item => item.Id).Skip(index).Take(maxBatchCount);

                var result = new MessagingGroupResultDataContract
                {
                    Index = index + allFromRange.Count(),
                    TotalCount = filteredMessagingGroups.Count(),
                    BatchCount = maxBatchCount,
                    Result = allFromRange.ToList().Select(item => MessagingGroupConverter.ConvertMinimal(item)).ToList()
                };

                return result;
            }
        }
    }
}
