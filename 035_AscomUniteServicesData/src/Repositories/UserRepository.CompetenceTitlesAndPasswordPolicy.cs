/*
 * Implements part of the user data repository: searching and paging competence titles, assigning a
 * title to a user, reading and saving a site's password policy, storing password hashes, and
 * private helpers for messaging groups and user deletion. Each public method opens its own Context
 * from connectionString and disposes it before returning, so no tracked entities survive between
 * calls. Title queries are paged with Skip/Take under a size capped by LimitBatchCount. Each
 * returned title is tagged with whether any user currently references it. The messaging-group
 * helpers take the caller's Context and walk nested groups recursively, carrying shared
 * dictionaries through the recursion.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using Ascom.Unite.Services.Data.Converters;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.Services.Exceptions;
using Ascom.Unite.UtilityLibrary.Extensions;

namespace Ascom.Unite.Services.Data.Repositories
{
    public partial class UserRepository : Repository
    {
        /// <summary>
        /// Returns one page of titles whose Name or Abbreviation contains the parsed pattern, or
        /// all titles when the pattern is empty. The filters argument is not read in this body.
        /// </summary>
        public virtual TitleSearchResultDataContract SearchCompetenceTitles(string pattern, int index = 0, int batchCount = 10, IEnumerable<CompetenceTitleSearchFilterDataContract> filters = null)
        {
            using (var context = new Context(connectionString))
            {
                var actualBatchCount = LimitBatchCount(batchCount);

                // UserServiceSearchPattern splits the raw text into the substring to match, an
                // optional order-by key and a descending flag.
                var searchPattern = new UserServiceSearchPattern(pattern);

                IQueryable<CompetenceTitle> queryable = !string.IsNullOrEmpty(searchPattern.GenericPattern) ?
                    context.CompetenceTitles.Where(title => title.Name.Contains(searchPattern.GenericPattern) || title.Abbreviation.Contains(searchPattern.GenericPattern)) :
                    context.CompetenceTitles;

                // Name is the default sort, so an unrecognised or empty order-by key falls back to
                // ordering by Name.
                var orderBy = (Expression<Func<CompetenceTitle, string>>)(title => title.Name);
                var orderByNumeric = (Expression<Func<CompetenceTitle, int>>)(title => title.Level ?? 0);
                // true selects the string key in orderBy, false the numeric key in orderByNumeric.
                // Two variables are needed because the key types differ, string versus int.
                var searchChoice = true;

                if (!string.IsNullOrWhiteSpace(searchPattern.OrderByPattern))
                {
                    switch (searchPattern.OrderByPattern.ToUpperInvariant())
                    {
                        case "NAME":
                            orderBy = (Expression<Func<CompetenceTitle, string>>)(title => title.Name);
                            break;
                        case "ABBREVIATION":
                            orderBy = (Expression<Func<CompetenceTitle, string>>)(title => title.Abbreviation);
                            break;
                        case "LEVEL":
                            searchChoice = false;
                            // A null Level sorts as 0, so untitled levels come first in ascending
                            // order.
                            orderByNumeric = (Expression<Func<CompetenceTitle, int>>)(title => title.Level ?? 0);
                            break;
                    }
                }

                // Skip and Take are applied after the ordering, so paging is stable for a given
                // sort key.
                var resQuery = searchChoice ?
                   (searchPattern.OrderByDescending
                       ? queryable.OrderByDescending(orderBy).Skip(index).Take(actualBatchCount)
                       : queryable.OrderBy(orderBy).Skip(index).Take(actualBatchCount)) :
                   (searchPattern.OrderByDescending
                       ? queryable.OrderByDescending(orderByNumeric).Skip(index).Take(actualBatchCount)
                       : queryable.OrderBy(orderByNumeric).Skip(index).Take(actualBatchCount));


                // The total is counted on the filtered but unpaged query, so it reports all
                // matches rather than the page size.
                var actualTotalTitlesCount = queryable.Count();

                // The page is materialised first, then each title triggers a separate Any query
                // against Users. A page of 10 therefore issues 10 extra round trips while the
                // context is still open.
                var competenceTitles = resQuery.ToList().Select((title) =>
                {
                    var hasUpdatedUsage = context.Users.Any(user => user.CompetenceTitle.Id == title.Id);

                    return CompetenceTitleConverter.ConvertLite(title, hasUpdatedUsage);
                }).ToList();

                // Index is the position to request next. For example, index 20 with 7 titles
                // returned gives 27.
                var result = new TitleSearchResultDataContract
                    {
                        Index = index + competenceTitles.Count(),
                        TotalCount = actualTotalTitlesCount,
                        BatchCount = actualBatchCount,
                        Result = competenceTitles
                    };

                return result;
            }
        }


        /// <summary>
        /// Pages through the titles of one site in Id order, without any text filter.
        /// </summary>
        public virtual TitleSearchResultDataContract GetCompetenceTitles(int siteId, int index = 0, int batchCount = 100)
        {
            using (var context = new Context(connectionString))
            {
                var actualBatchCount = LimitBatchCount(batchCount);

                var sortedCompetenceTitlesQuery = context.CompetenceTitles
                                                         .Where(title => title.Site.Id == siteId)
                                                         .OrderBy(title => title.Id);
                // Ordering by Id before Skip/Take gives a deterministic page order.
                var competenceTitlesQuery = sortedCompetenceTitlesQuery
                    .Skip(index).Take(actualBatchCount);

                var totalCount = sortedCompetenceTitlesQuery.Count();
                var competenceTitles = competenceTitlesQuery.ToList().Select((item) =>
                    {
                        var hasUpdatedUsage = context.Users.Any(user => user.CompetenceTitle.Id == item.Id);
                        return CompetenceTitleConverter.ConvertLite(item, hasUpdatedUsage);
                    }).ToList();

                var result = new TitleSearchResultDataContract
                    {
                        Index = index + competenceTitlesQuery.Count(),
                        TotalCount = totalCount,
                        BatchCount = actualBatchCount,
                        Result = competenceTitles
                    };

                return result;
            }
        }

        /// <summary>
        /// Sets or clears a user's competence title and reports, for the new and the old title,
        /// whether their usage state changed. Single throws if the user, or a non-null titleId,
        /// does not exist.
        /// </summary>
        public virtual CompetenceTitleUsageUpdatedResult AddCompetenceTitleToUser(int userId, int? titleId)
        {
            using (var context = new Context(connectionString))
            {
                var user = context.Users.Single(item => item.Id == userId);
                // The old title is captured before reassignment so it can be reported after
                // saving.
                var oldUserTitle = user.CompetenceTitle;
                CompetenceTitle newUserTitle = null;
                if (titleId.HasValue)
                {
                    user.CompetenceTitle = context.CompetenceTitles.Single(item => item.Id == titleId);
                    newUserTitle = user.CompetenceTitle;
                }
                else if (user.CompetenceTitle != null)
                {
                    // A null titleId detaches the user by removing it from the current title's
                    // Users collection. If the user has no title, nothing changes.
                    context.CompetenceTitles.Single(item => item.Id == user.CompetenceTitle.Id).Users.Remove(user);
                }

                context.SaveChanges();

                var updatedUsage = new CompetenceTitleUsageUpdatedResult();

                if (newUserTitle != null)
                {
                    // These are read after SaveChanges, so the user counts reflect the new
                    // assignment.
                    updatedUsage.NewTitle = context.CompetenceTitles.Single((item) =>
                        item.Id == newUserTitle.Id);
                    // True when this user is now the only one on the new title, that is, the title
                    // has just gone from unused to used.
                    updatedUsage.NewHasUpdatedUsage = context.CompetenceTitles.Any((item) =>
                        item.Id == newUserTitle.Id && item.Users.Count == 1);
                }

                if (oldUserTitle != null)
                {
                    updatedUsage.OldTitle = context.CompetenceTitles.Single((item) =>
                        item.Id == oldUserTitle.Id);
                    // True when the old title has no users left after the change, that is, it has
                    // just become unused.
                    updatedUsage.OldHasUpdatedUsage = context.CompetenceTitles.Any((item) =>
                        item.Id == oldUserTitle.Id && item.Users.Count == 0);
                }

                return updatedUsage;
            }
        }

        /// <summary>
        /// Returns the site's stored policy or, when none exists, a new PasswordPolicy bound to the
        /// site. That default object is never added to the context, so nothing is saved. Single
        /// throws if the site does not exist.
        /// </summary>
        public virtual PasswordPolicyDataContract GetPasswordPolicy(int siteId)
        {
            using (var context = new Context(connectionString))
            {
                var passwordPolicy = context.PasswordPolicies.SingleOrDefault(item => item.Site.Id == siteId);
                if (passwordPolicy == null)
                {
                    passwordPolicy = new PasswordPolicy
                                         {
                                             Site = context.Sites.Single(item => item.Id == siteId)
                                         };
                }

                return PasswordPolicyConverter.Convert(passwordPolicy);
            }
        }


        /// <summary>
        /// Updates the policy identified by a positive Id, or otherwise creates the single policy
        /// for siteId.
        /// </summary>
        public PasswordPolicyDataContract AddOrUpdatePasswordPolicy(PasswordPolicyDataContract passwordPolicy, int siteId)
        {
            // A MinimumTotalLength below 1 is rejected before any database access.
            if (passwordPolicy?.MinimumTotalLength < 1)
            {
                throw new PasswordPolicyArgumentException("Password Policy Minimum total length must be at least 1.");
            }

            using (var context = new Context(connectionString))
            {
                PasswordPolicy passwordPolicyModel;
                if (passwordPolicy.Id > 0)
                {
                    passwordPolicyModel = context.PasswordPolicies.Single(item => item.Id == passwordPolicy.Id);
                    // Optimistic concurrency check. The caller's Timestamp must equal the stored
                    // one byte for byte. Otherwise another writer changed the row since it was
                    // read, and UpdateConflictException reports both values.
                    if (!passwordPolicyModel.Timestamp.SequenceEqual(passwordPolicy.Timestamp))
                    {
                        throw new UpdateConflictException(typeof(PasswordPolicy), passwordPolicyModel.Id, passwordPolicy.Timestamp, passwordPolicyModel.Timestamp);
                    }

                    PasswordPolicyConverter.Populate(passwordPolicyModel, passwordPolicy);
                }
                else
                {
                    // Enforces at most one policy per site before a new one is created.
                    if (context.PasswordPolicies.Any(item => item.Site.Id == siteId))
                    {
                        throw new InvalidOperationException("There can only be one password policy per site. Adding another one is not allowed.");
                    }
                    passwordPolicyModel = new PasswordPolicy();
                    PasswordPolicyConverter.Populate(passwordPolicyModel, passwordPolicy);
                    // The site is attached after Populate, so the site link always comes from
                    // siteId rather than from the contract.
                    passwordPolicyModel.Site = context.Sites.Single(item => item.Id == siteId);
                    context.PasswordPolicies.Add(passwordPolicyModel);
                }

                context.SaveChanges();

                // The model is converted after SaveChanges, so values the store sets on save, such
                // as a new Id, can be part of the result.
                return PasswordPolicyConverter.Convert(passwordPolicyModel);
            }
        }


        /// <summary>
        /// Overwrites the three stored credential fields with values the caller has already
        /// computed. No hashing happens here.
        /// </summary>
        public void UpdatePasswordHash(int userId, string passwordHash, string passwordSalt, string passwordHash2)
        {
            using (var context = new Context(connectionString))
            {
                var user = context.Users.Single(item => item.Id == userId);

                user.PasswordHash = passwordHash;
                user.PasswordHash2 = passwordHash2;
                user.PasswordSalt = passwordSalt;
                context.SaveChanges();
            }
        }

        internal void UniteMessagingWinServiceTestSetOldCreationServerUtcTime(int uniteMessageId)
        {
            using (var context = new Context(connectionString))
            {
                var uniteMessage = context.UniteMessages.Single(item => item.Id == uniteMessageId);

                // Moves the creation time back 25 hours from now, so the message looks older than
                // a full day.
                uniteMessage.CreationTimeServerUtc = DateTime.UtcNow.AddHours(-25);

                context.SaveChanges();
            }
        }
        /// <summary>
        /// Creates a user with hashes produced by the HashHelper methods whose names end in Old,
        /// and fills in a UusId when the contract has 0.
        /// </summary>
        internal UserDataContract AddUserOld(UserDataContract user, string password)
        {
            using (var context = new Context(connectionString))
            {
                var userModel = new User();

                if (user.UusId == 0)
                {
                    // The UusId must be set before Populate and hashing, because passwordHash2 is
                    // derived from userModel.UusId.
                    user.UusId = GetFreeUusid();
                }

                UserConverter.Populate(userModel, user);
                // A random salt is created for each user and is stored next to the hash, so
                // verification can recompute the hash later.
                var salt = HashHelper.CreateRandomSalt(192);
                // The inner crypt3 hash of the invariant UusId string is cut from index 11 onward,
                // and that remainder serves as the salt argument for hashing the password.
                var passwordHash2 = HashHelper.GenerateCrypt3Hash(HashHelper.GenerateCrypt3Hash("at", userModel.UusId.ToStringInvariant()).Substring(11), password);
                var passwordHash = HashHelper.GeneratePkcs5HashOld(salt, password);

                userModel.PasswordHash = HashHelper.ByteArrayToStringOld(passwordHash);
                userModel.PasswordSalt = HashHelper.ByteArrayToStringOld(salt);
                userModel.PasswordHash2 = passwordHash2;

                context.Users.Add(userModel);

                context.SaveChanges();

                return UserConverter.Convert(userModel);
            }
        }
        /// <summary>
        /// A user with no Site is treated as the admin, and deleting it is refused with
        /// DeleteProhibitedException.
        /// </summary>
        private static void AssertUserIsNotSuperAdmin(User user)
        {
            if (user.Site == null)
            {
                throw new DeleteProhibitedException(DeleteProhibitedReason.ObjectWasReferencedInAnotherTable, "Not allowed to delete admin");
            }
        }

        /// <summary>
        /// Nulls the sender and recipient links in archive items that point to user id. The changes
        /// are tracked only and are saved by the caller's SaveChanges.
        /// </summary>
        private static void ClearAnyUserReferencesInUniteMessageArchiveItems(int id, Context context)
        {
            foreach (var item in context.UniteMessageArchiveItems.Where(item => item.SenderUser != null && item.SenderUser.Id == id))
            {
                item.SenderUser = null;
            }

            foreach (var item in context.UniteMessageArchiveItems.Where(item => item.RecipientUser != null && item.RecipientUser.Id == id))
            {
                item.RecipientUser = null;
            }
        }
        /// <summary>
        /// Converts groups to minimal contracts with member counts, then fills each one's parent
        /// list using the same context.
        /// </summary>
        private static IEnumerable<MessagingGroupDataContract> ConvertMessagingGroupsMinimalWithParents(IEnumerable<MessagingGroup> messagingGroups,
            Context context)
        {
            var result = messagingGroups.ToList().Select((messagingGroup) =>
            {
                return MessagingGroupConverter.ConvertMinimalWithMemberCount(messagingGroup);
            }).ToList();

            SetMessagingGroupParents(result, context);

            return result;
        }


        private static void SetMessagingGroupParents(IEnumerable<MessagingGroupDataContract> messagingGroupDataContracts,
            Context context)
        {
            foreach (var messagingGroupDataContract in messagingGroupDataContracts)
            {
                SetMessagingGroupParents(messagingGroupDataContract, context);
            }
        }



        /// <summary>
        /// Parents are the groups that hold this group as a member in RelatedMessagingGroups. Each
        /// parent causes one query, and the parents are converted minimally.
        /// </summary>
        private static void SetMessagingGroupParents(MessagingGroupDataContract messagingGroupDataContract, Context context)
        {
            var messagingGroupId = messagingGroupDataContract.Id;
            messagingGroupDataContract.MessagingGroupParents =
                context.RelatedMessagingGroups.Where(item => item.MessagingGroupMember.Id == messagingGroupId).ToList()
                    .Select((r) =>
            {
                return MessagingGroupConverter.ConvertMinimal(r.MessagingGroup);
            }).ToList();
        }
        /// <summary>
        /// Recursively walks nested member groups to collect distinct member CallIds.
        /// expandedMessagingGroups stops a group, and so any cycle, from being expanded twice. A
        /// group reached again is recorded once in duplicatedMessagingGroups.
        /// </summary>
        private static void GetTotalCountForSequentialMessagingGroup(
            MessagingGroup messagingGroup,
            SortedDictionary<int, bool> expandedMessagingGroups,
            SortedDictionary<string, bool> uniqueMemberCallIds,
            SortedDictionary<int, MessagingGroupDataContract> duplicatedMessagingGroups,
            ref int curRecursionGroupCount)
        {
            if (expandedMessagingGroups.ContainsKey(messagingGroup.Id))
            {
                if (!duplicatedMessagingGroups.ContainsKey(messagingGroup.Id))
                {
                    duplicatedMessagingGroups.Add(messagingGroup.Id, MessagingGroupConverter.ConvertMinimal(messagingGroup));
                }
                return;
            }

            // The counter is shared through ref across the whole traversal, not reset for each
            // branch. For example, a group with 2 subgroups raises it to 2, and one of those
            // holding 1 more subgroup raises it to 3.
            curRecursionGroupCount += messagingGroup.RelatedMessagingGroups.Count(item => item.IsMessagingGroup);

            // The limit is checked before this group is marked expanded, so a group that throws is
            // never recorded as expanded.
            if (curRecursionGroupCount > MessagingGroupMaxRecursiveGroupCount)
            {
                throw new MessagingGroupRecursionTooComplexException(
                    string.Format(CultureInfo.InvariantCulture,
                    "The messaging group {1} (Id = {0}) is too complex, since it has too many group members.",
                    messagingGroup.Id,
                    messagingGroup.Name))
                    {
                        MessagingGroupId = messagingGroup.Id,
                        Name = messagingGroup.Name,
                    };
            }

            expandedMessagingGroups.Add(messagingGroup.Id, true);

            foreach (var messagingGroupUser in messagingGroup.MessagingGroupUsers.Select(item => item.User.CallId).Where(item => !string.IsNullOrEmpty(item)))
            {
                // A dictionary keyed by CallId deduplicates members who appear in several groups.
                // Empty or null CallIds are skipped.
                uniqueMemberCallIds[messagingGroupUser] = true;
            }

            foreach (var relatedMessagingGroup in messagingGroup.RelatedMessagingGroups.Where(item => item.IsMessagingGroup))
            {
                GetTotalCountForSequentialMessagingGroup(relatedMessagingGroup.MessagingGroupMember, expandedMessagingGroups, uniqueMemberCallIds, duplicatedMessagingGroups, ref curRecursionGroupCount);
            }
        }
    }
}
