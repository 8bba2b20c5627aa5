/*
 * Deletes users, pages through a filtered and sorted user search, and manages which access right
 * groups users belong to, keeping each user's HasCollaborationClaim flag in line with the
 * configured collaborate groups. Every method opens its own Context on connectionString, does all
 * its reads and writes through it and disposes it before returning. SearchUsers gets its filter
 * predicates, sort keys and converter choice from SetSearchUserPredicates. That converter choice
 * decides both which navigation properties are eager-loaded and how each user is turned into a
 * data contract.
 */
using Ascom.Unite.ApplicationProperties;
using Ascom.Unite.Services.Data.Converters;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;
using LinqKit;
using LinqKit.Core;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using User = Ascom.Unite.Services.Data.Models.User;

namespace Ascom.Unite.Services.Data.Repositories
{
    public partial class UserRepository : Repository
    {
        public virtual void DeleteUsers(IEnumerable<int> users)
        {
            // A null list is a no-op; an empty list runs a query that matches nothing and saves no
            // changes.
            if (users == null)
                return;

            using (var context = new Context(connectionString))
            {
                // Materialising the ids gives the query a concrete list, so Contains can be
                // translated into an IN filter on the Users table.
                List<int> userlist = users.ToList();
                var userToDelete = from user in context.Users
                                   where userlist.Contains(user.Id)
                                   select user;

                var dataLinkRepository = new DataLinkRepository();
                // Every user is checked and its dependent data is handled on this same context, so
                // all deletions are committed together by the single SaveChanges after the loop.
                foreach (User user in userToDelete)
                {
                    AssertUserIsNotSuperAdmin(user);
                    dataLinkRepository.AssertAndEffectuateDataLink<UserDataContract>(user.Id, context);
                    ClearAnyUserReferencesInUniteMessageArchiveItems(user.Id, context);
                    // Marking the entry Deleted only queues the delete; the row is removed when
                    // SaveChanges runs.
                    context.Entry(user).State = System.Data.Entity.EntityState.Deleted;
                }
                context.SaveChanges();
            }
        }

        public virtual UserSearchResultDataContract SearchUsers(string pattern, int index = 0, int batchCount = 10, IEnumerable<UserSearchFilterDataContract> filters = null, IEnumerable<int> organizationIds = null)
        {
            var stopwatch = new Stopwatch();
            stopwatch.Start();
            SetSearchUserPredicates(
                pattern,
                filters,
                organizationIds,
                out Expression<Func<User, bool>> organizationIdPredicate,
                out Expression<Func<User, bool>> organizationNamePredicate,
                out UserServiceSearchPattern userSearchPattern,
                out Expression<Func<User, bool>> userIdPredicate,
                out Expression<Func<User, string>> firstnameOrder,
                out Expression<Func<User, string>> nameOrder,
                out Expression<Func<User, string>> rankOrder,
                out UserSearchFilterDataContract searchFilter);

            using (var context = new Context(connectionString))
            {
                int count = LimitBatchCount(batchCount);
                IQueryable<User> query = context.Users.AsQueryable();

                // Each converter kind gets the navigation properties its conversion needs:
                // Standard and unknown kinds use AddIncludes, MeetingAnonymous uses an explicit
                // list, and the two messaging kinds load nothing extra.
                switch (searchFilter.Converter)
                {
                    case UserSearchFilterDataContract.ConverterKind.Standard:
                    default:
                        query = AddIncludes(query);
                        break;

                    case UserSearchFilterDataContract.ConverterKind.MeetingAnonymous:
                        query = query.Include(u => u.AvailabilityInfo).Include(u => u.CompetenceTitle).Include(u => u.DeviceAddresses).Include(u => u.Organizations).Include(u => u.SharedDeviceAddresses).Include(u => u.SharedDeviceTypeWithCategories).Include(u => u.Site).Include(u => u.MessagingGroupUsers.Select(mgu => mgu.MessagingGroup));
                        break;

                    case UserSearchFilterDataContract.ConverterKind.MessagingForwardTo:
                    case UserSearchFilterDataContract.ConverterKind.MessagingSendTo:
                        //don't need any includes
                        break;
                }

                bool includeFunctionalPhones = searchFilter.IncludeFunctionalPhones;
                // Hidden users are left out unless the filter asks for functional phones and the
                // user ExistsOnModule. AsExpandable (LinqKit) lets the composed predicate
                // expressions be expanded into SQL.
                IQueryable<User> queryable = query
                    .Where(user => !user.IsHidden || (includeFunctionalPhones && user.ExistsOnModule))
                    .AsExpandable()
                    .Where(userIdPredicate)
                    .Where(organizationIdPredicate)
                    .Where(organizationNamePredicate);
                // Ordering by IsHidden first puts visible users (false) ahead of hidden ones when
                // ascending, and after them when descending. Sorting happens before Skip/Take so
                // each page is a stable slice.
                IQueryable<User> usersQueryable = userSearchPattern.OrderByDescending
                    ? queryable.OrderByDescending(user => user.IsHidden).ThenByDescending(firstnameOrder).ThenByDescending(nameOrder).ThenByDescending(rankOrder).Skip(index).Take(count)
                    : queryable.OrderBy(user => user.IsHidden).ThenBy(firstnameOrder).ThenBy(nameOrder).ThenBy(rankOrder).Skip(index).Take(count);
                // The count runs on the filtered but unpaged query, so it is a separate COUNT over
                // all matches. Example: 25 matches with index 20 and batch 10 gives TotalCount 25,
                // 5 results and Index 25.
                int totalCount = queryable.Count();
                List<User> users = usersQueryable.ToList();

                List<UserDataContract> userDataContracts;
                // Unknown converter kinds fall back to the thumbnail conversion, on users loaded
                // through AddIncludes by the first switch.
                switch (searchFilter.Converter)
                {
                    case UserSearchFilterDataContract.ConverterKind.MessagingForwardTo:
                        userDataContracts = users.Select(user => UserConverter.ConvertIdNameAndCallIdOnly(user)).ToList();
                        break;
                    case UserSearchFilterDataContract.ConverterKind.MessagingSendTo:
                        userDataContracts = users.Select(user => UserConverter.ConvertIdNameCallIdAndImageOnly(user)).ToList();
                        break;
                    case UserSearchFilterDataContract.ConverterKind.Standard:
                        userDataContracts = users.Select(user => UserConverter.ConvertWithoutImage(user)).ToList();
                        break;
                    case UserSearchFilterDataContract.ConverterKind.MeetingAnonymous:
                        userDataContracts = users.Select(user => UserConverter.ConvertSmall(user)).ToList();
                        break;
                    default:
                        userDataContracts = users.Select(user => UserConverter.ConvertWithThumbnail(user)).ToList();
                        break;
                }
                stopwatch.Stop();
                // Index is the position where the next page should start, so a caller can pass it
                // back unchanged.
                return new UserSearchResultDataContract
                {
                    Index = index + userDataContracts.Count(),
                    TotalCount = totalCount,
                    BatchCount = count,
                    Result = userDataContracts
                };
            }
        }

        public virtual void AddUserToAccessRightGroup(int userId, Guid accessRightGroupId)
        {
            using (Context context = new Context(connectionString))
            {
                // Single throws if the user or the group id does not exist, so nothing is saved in
                // that case.
                User user = context.Users.Include(u => u.AccessRightGroups).Single(item => item.Id == userId);
                AccessRightGroup accessRightGroup = context.AccessRightGroups.Single(item => item.Id == accessRightGroupId);
                user.AccessRightGroups.Add(accessRightGroup);
                // Joining any group listed in CollaborateGroups sets the claim; this method never
                // clears it.
                if (ApplicationPropertiesSingleton.Instance.CollaborateGroups.Contains(accessRightGroupId))
                {
                    user.HasCollaborationClaim = true;
                }
                context.SaveChanges();
            }
        }

        public virtual void RemoveUserFromAccessRightGroup(int userId, Guid accessRightGroupId)
        {
            using (Context context = new Context(connectionString))
            {
                User user = context.Users.Include(u => u.AccessRightGroups).Single(item => item.Id == userId);
                AccessRightGroup accessRightGroup = context.AccessRightGroups.Single(item => item.Id == accessRightGroupId);
                // The claim is cleared only when none of the remaining groups is a collaborate
                // group. Example: a user in collaborate groups A and B who leaves A keeps the
                // claim because B still qualifies.
                user.AccessRightGroups.Remove(accessRightGroup);
                if (!user.AccessRightGroups.Any(g => ApplicationPropertiesSingleton.Instance.CollaborateGroups.Contains(g.Id)))
                {
                    user.HasCollaborationClaim = false;
                }
                context.SaveChanges();
            }
        }

        /// <summary>
        /// Returns one pair per membership, as user id and group id. A user in three groups appears
        /// three times, and a user in no group does not appear.
        /// </summary>
        public virtual List<KeyValuePair<int, Guid>> GetAccessRightGroupsForAllUsers()
        {
            var keyValuePairs = new List<KeyValuePair<int, Guid>>();
            using (var context = new Context(connectionString))
            {
                foreach (var item in context.AccessRightGroups.Include(u => u.Users))
                {
                    foreach (var item1 in item.Users)
                        keyValuePairs.Add(new KeyValuePair<int, Guid>(item1.Id, item.Id));
                }
            }
            return keyValuePairs;
        }

        public virtual GuidResultDataContract GetAccessRightGroupsFromUser(int userId, int index, int batchCount)
        {
            var count = LimitBatchCount(batchCount);

            using (Context context = new Context(connectionString))
            {
                // Single throws if no user has this id. The user's groups are then paged in memory
                // from the loaded collection.
                var allUsers = context.Users
                    .Include(u => u.AccessRightGroups
                        .Select(ar => ar.RoleAssociations
                            .Select(ra => ra.Roles.Select(r => r.Claims))))
                        .Include(u => u.AccessRightGroups
                            .Select(arg => arg.RoleAssociations
                                .Select(ra => ra.OrganizationScopes.Select(os => os.Organizations))))
                    .Single(item => item.Id == userId);

                var allAccessRights = allUsers.AccessRightGroups;
                // Ordering by group Id makes the paging repeatable across calls. Example: 7 groups
                // with index 5 and batch 10 returns 2 ids, Index 7 and TotalCount 7.
                var accessRightGroup = allAccessRights.OrderBy(item => item.Id).Skip(index).Take(count).ToList();

                return new GuidResultDataContract
                {
                    Index = index + accessRightGroup.Count(),
                    TotalCount = allAccessRights.Count(),
                    BatchCount = count,
                    Result = accessRightGroup.Select(group => group.Id).ToList()
                };
            }
        }
    }
}
