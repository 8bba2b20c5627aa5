/*
 * Private helpers for the user repository, grouped into four jobs. They build LinqKit filter
 * predicates for messaging-group and user searches. They write login audit entries and count
 * failed logins against a site's password policy. They enforce per-module caps on messaging groups
 * and members by throwing exceptions before an add. They also pick unused random UusIds and merge
 * claims without duplicates. The limit checks and the audit helpers each open their own Context or
 * AuditTrailRepository from connectionString, while IncrementFailedLoginAttempts works on and
 * saves a context the caller owns. Both filter helpers hand their result back through a ref
 * parameter, replacing the caller's predicate.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Security.Claims;
using LinqKit;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.Services.Exceptions;
using Ascom.Unite.UtilityLibrary.EntityFramework;
using Ascom.Unite.UtilityLibrary.Extensions;
using Claim = System.Security.Claims.Claim;

namespace Ascom.Unite.Services.Data.Repositories
{
    public partial class UserRepository : Repository
    {
        #region Private and Static methods

        /// <summary>
        /// Gathers the distinct send kinds named across all filters and ORs one equality test per
        /// kind. The caller's predicate is then replaced with that OR ANDed to it. For example,
        /// filters [Broadcast] and [Broadcast, Sequential] give distinct {Broadcast, Sequential},
        /// so only groups of those two kinds pass.
        /// </summary>
        private static void AddMessagingGroupSendKindFilters(ref Expression<Func<MessagingGroup, bool>> filtersPredicate, IEnumerable<MessagingGroupSearchFilterDataContract> filterList)
        {
            // Filters with an empty SendKinds list add nothing, and Distinct keeps a kind named
            // twice from producing a second identical OR term.
            var doesCompetenceTitleIdsExist = filterList.Where(filter => filter.SendKinds.Any()).SelectMany(filter => filter.SendKinds).Distinct().ToList();
            if (!doesCompetenceTitleIdsExist.Any())
            {
                // When no filter names a kind, all three kinds are used. The predicate then still
                // limits results to Broadcast, Multicast and Sequential groups rather than leaving
                // send kind unconstrained.
                doesCompetenceTitleIdsExist.Add(MessagingGroupSendKindDataContract.Broadcast);
                doesCompetenceTitleIdsExist.Add(MessagingGroupSendKindDataContract.Multicast);
                doesCompetenceTitleIdsExist.Add(MessagingGroupSendKindDataContract.Sequential);
            }

            // False is the neutral start for an OR chain, so after the loop the predicate matches
            // exactly the listed kinds and nothing else.
            var rolePredicate = PredicateBuilder.False<MessagingGroup>();
            foreach (var sendKind in doesCompetenceTitleIdsExist)
            {
                // The foreach variable is a fresh variable on each pass, so each lambda keeps its
                // own kind value.
                rolePredicate = rolePredicate.Or(group => group.SendKind == (int)sendKind);
            }

            // Expand inlines any LinqKit invocation nodes in the existing predicate so Entity
            // Framework can translate the combined expression to SQL.
            filtersPredicate = rolePredicate.And(filtersPredicate.Expand());
        }

        /// <summary>
        /// Unlike the send-kind filter, this leaves the caller's predicate untouched when no filter
        /// lists any competence title id. NullAsEmpty lets filters with a null id list be skipped
        /// instead of failing.
        /// </summary>
        private static void AddCompetenceTitleFilters(ref Expression<Func<User, bool>> filtersPredicate, IEnumerable<UserSearchFilterDataContract> filterList)
        {
            var competenceTitleIdList = filterList.Where(filter => filter.CompetenceTitleIds.NullAsEmpty().Any()).SelectMany(filter => filter.CompetenceTitleIds).Distinct().ToList();
            if (competenceTitleIdList.Any())
            {
                var rolePredicate = PredicateBuilder.False<User>();
                foreach (var id in competenceTitleIdList)
                {
                    // With ids {3, 7} the chain becomes false || Id == 3 || Id == 7, which is then
                    // ANDed to the expanded existing predicate.
                    rolePredicate = rolePredicate.Or(user => user.CompetenceTitle.Id == id);
                }

                filtersPredicate = rolePredicate.And(filtersPredicate.Expand());
            }
        }

        /// <summary>
        /// Writes one 'L' audit entry per login attempt, holding a Success/Failure flag and the
        /// status text. A successful login by a name in the system-user list is not recorded, but a
        /// failed one is.
        /// </summary>
        private void AuditLoginAttempt(string userName, bool authenticated, string status)
        {
            if (SkipLoginAuditSystemUsers(userName) && authenticated)
                return;

            // A new AuditTrailRepository is created per call from the same connection string, so
            // the audit write does not share a context with the caller.
            var auditTrailRepository = new AuditTrailRepository(this.connectionString);
            var auditTrailData = new AuditTrailData();
            auditTrailData.Add("Authenticated", null, authenticated ? "Success" : "Failure");
            auditTrailData.Add("Status", null, status);
            auditTrailRepository.AddAuditTrail(
                'L',
                "Authenticate",
                userName,
                auditTrailData);
        }

        /// <summary>
        /// Same entry shape as AuditLoginAttempt under the action "AuthenticateNumerical" and keyed
        /// by the numerical id, with no system-user exclusion, so every attempt is recorded.
        /// </summary>
        private void AuditNumericalLoginAttempt(string numericalUserId, bool authenticated, string status)
        {
            var auditTrailRepository = new AuditTrailRepository(this.connectionString);
            var auditTrailData = new AuditTrailData();
            auditTrailData.Add("Authenticated", null, authenticated ? "Success" : "Failure");
            auditTrailData.Add("Status", null, status);
            auditTrailRepository.AddAuditTrail(
                'L',
                "AuthenticateNumerical",
                numericalUserId,
                auditTrailData);
        }

        /// <summary>
        /// The policy is passed by ref so one loaded here is handed back to the caller and can be
        /// reused without another query. The caller owns the context, and the changed user is saved
        /// on it here.
        /// </summary>
        private static void IncrementFailedLoginAttempts(Context context, User user, ref PasswordPolicy pol)
        {
            if (pol == null)
            {
                // Looks up the policy of the user's site. SingleOrDefault throws if a site has
                // more than one policy.
                pol = context.PasswordPolicies.SingleOrDefault(p => p.Site.Id == user.Site.Id);
            }
            // A missing policy or a FailedLoginLimit of 0 turns counting off entirely: the counter
            // is not incremented and nothing is saved.
            if (pol == null || pol.FailedLoginLimit == 0)
            {
                return; // No policy, no problem.
            }
            user.FailedLoginAttempts++;
            // Blocking is only stamped when IsUserBlocked reports the user blocked after this
            // increment. A zero or negative BlockingPeriod leaves BlockedUntil unchanged.
            if (IsUserBlocked(user, pol))
            {
                if (pol.BlockingPeriod.Ticks > 0)
                {
                    // For example, a 15-minute period at 10:00 UTC sets BlockedUntil to 10:15 UTC.
                    user.BlockedUntil = DateTime.UtcNow.Add(pol.BlockingPeriod);
                }
            }

            context.SaveChanges();
        }

        /// <summary>
        /// Caps a requested batch size at maxBatchCount. With a cap of 500, a request for 1200
        /// returns 500 and a request for 200 returns 200.
        /// </summary>
        private int LimitBatchCount(int batchCount)
        {
            return Math.Min(maxBatchCount, batchCount);
        }

        /// <summary>
        /// Run before a new group is added. It counts the module's existing groups of the relevant
        /// kinds and throws MessagingGroupMaxNoOfGroupsException when a count has reached its
        /// limit, so a limit of N allows N groups.
        /// </summary>
        private void VerifyMaxNoOfGroupsLimit(MessagingGroupDataContract messagingGroup)
        {
            using (var context = new Context(this.connectionString))
            {
                var module = context.Modules.FirstOrDefault(item => item.Id == messagingGroup.ModuleId);
                // UPS limits apply when the module is of the UnitePlatformServer kind or when no
                // module with that id exists. Any other module uses the per-module constants.
                var maxNoSeqAndMultiGroupsPerUps = module != null
                    ? (module.GetKind() == (int)ModuleTypeDataContract.UnitePlatformServer ? MessagingGroupMaxNoOfSequentialAndMulticastGroupsPerUPS : MessagingGroupMaxNoOfSequentialAndMulticastGroupsPerModule)
                    : MessagingGroupMaxNoOfSequentialAndMulticastGroupsPerUPS;
                var maxNoMultiGroupsPerUps = module != null ? (module.GetKind() == (int)ModuleTypeDataContract.UnitePlatformServer ? MessagingGroupMaxNoOfMulticastGroupsPerUPS : MessagingGroupMaxNoOfMulticastGroupsPerModule) : MessagingGroupMaxNoOfMulticastGroupsPerUPS;
                var maxNoBroadcastGroupsPerUps = module != null ? (module.GetKind() == (int)ModuleTypeDataContract.UnitePlatformServer ? MessagingGroupMaxNoOfBroadcastGroupsPerUPS : MessagingGroupMaxNoOfBroadcastGroupsPerModule) : MessagingGroupMaxNoOfBroadcastGroupsPerUPS;
                // Broadcast is checked against its own count and Sequential only against the
                // combined Multicast+Sequential count. Multicast is checked against both, and any
                // other send kind passes unchecked.
                switch (messagingGroup.SendKind)
                {
                    case MessagingGroupSendKindDataContract.Broadcast:
                        if (context.MessagingGroups.Count(item => item.Module.Id == messagingGroup.ModuleId && item.SendKind == (int)MessagingGroupSendKindDataContract.Broadcast) >= maxNoBroadcastGroupsPerUps)
                        {
                            throw new MessagingGroupMaxNoOfGroupsException($"The Broadcast messaging group with name {messagingGroup.Name} cannot be added (to module with id = {messagingGroup.ModuleId}) since the max No of Broadcast group per module is set to {maxNoBroadcastGroupsPerUps}.")
                            {
                                Name = messagingGroup.Name
                            };
                        }
                        break;
                    case MessagingGroupSendKindDataContract.Multicast:
                        if (context.MessagingGroups.Count(item => item.Module.Id == messagingGroup.ModuleId && item.SendKind == (int)MessagingGroupSendKindDataContract.Multicast) >= maxNoMultiGroupsPerUps)
                        {
                            throw new MessagingGroupMaxNoOfGroupsException($"The Multicast messaging group with name {messagingGroup.Name} cannot be added (to module with id = {messagingGroup.ModuleId}) since the max No of Multicast group per module is set to {maxNoMultiGroupsPerUps}.")
                            {
                                Name = messagingGroup.Name
                            };
                        }
                        // With a combined limit of 10, 4 multicast groups and 6 sequential groups
                        // give 10 >= 10, so the add is refused even if the multicast-only limit is
                        // not yet reached.
                        if (context.MessagingGroups.Count(item => item.Module.Id == messagingGroup.ModuleId && (item.SendKind == (int)MessagingGroupSendKindDataContract.Multicast || item.SendKind == (int)MessagingGroupSendKindDataContract.Sequential)) >= maxNoSeqAndMultiGroupsPerUps)
                        {
                            throw new MessagingGroupMaxNoOfGroupsException($"The Multicast messaging group with name {messagingGroup.Name} cannot be added (to module with id = {messagingGroup.ModuleId}) since the max total No of Multicast and Sequential groups per module is set to {maxNoSeqAndMultiGroupsPerUps}.")
                            {
                                Name = messagingGroup.Name
                            };
                        }
                        break;
                    case MessagingGroupSendKindDataContract.Sequential:
                        if (context.MessagingGroups.Count(item => item.Module.Id == messagingGroup.ModuleId && (item.SendKind == (int)MessagingGroupSendKindDataContract.Multicast || item.SendKind == (int)MessagingGroupSendKindDataContract.Sequential)) >= maxNoSeqAndMultiGroupsPerUps)
                        {
                            throw new MessagingGroupMaxNoOfGroupsException($"The Sequential messaging group with name {messagingGroup.Name} cannot be added (to module with id = {messagingGroup.ModuleId}) since the max total No of Multicast and Sequential groups per module is set to {maxNoSeqAndMultiGroupsPerUps}.")
                            {
                                Name = messagingGroup.Name
                            };
                        }
                        break;
                }
            }
        }


        /// <summary>
        /// Checks one group's member count before a member is added. It throws if the group does
        /// not exist (Single), if it is a Broadcast group, or if users plus related groups already
        /// reach the limit.
        /// </summary>
        private void VerifyMaxNoOfMembersLimit(int messagingGroupId)
        {
            using (var context = new Context(this.connectionString))
            {
                // This default applies unless the module has a capability with a ModuleApi listing
                // limits for the group's send kind.
                var maxNoGroupMember = MessagingGroupInternalMaxLimitDefault;
                var messagingGroup = context.MessagingGroups.Single(item => item.Id == messagingGroupId);
                // First check member type compatibility
                if (messagingGroup.SendKind == (int)MessagingGroupSendKindDataContract.Broadcast)
                {
                    throw new MessagingGroupUnsupportedMemberTypeException("Broadcast groups does not support members.");
                }
                // Any runs before Single so a module without a capability keeps the default
                // instead of throwing. Single still throws if a module has more than one
                // capability row.
                if (context.Capabilities.Any(item => item.Module.Id == messagingGroup.Module.Id))
                {
                    var moduleApi = context.Capabilities.Single(item => item.Module.Id == messagingGroup.Module.Id).ModuleApi;
                    if (moduleApi != null)
                    {
                        switch ((MessagingGroupSendKindDataContract)messagingGroup.SendKind)
                        {
                            case MessagingGroupSendKindDataContract.Broadcast:
                                break;
                            case MessagingGroupSendKindDataContract.Multicast:
                                if (moduleApi.MulticastMessagingGroup.Any())
                                {
                                    // Among the module's multicast limitation entries, the one
                                    // ordering highest by that property supplies the per-group
                                    // member limit.
                                    maxNoGroupMember = moduleApi.MulticastMessagingGroup.OrderByDescending(item => item.ModuleApiMulticastMessagingGroup)
                                        .First()
                                        .Limitation.MaxNoMembersInMcastGroup;
                                }
                                break;
                            case MessagingGroupSendKindDataContract.Sequential:
                                if (moduleApi.SequentialMessagingGroup.Any())
                                {
                                    maxNoGroupMember = moduleApi.SequentialMessagingGroup.OrderByDescending(item => item.ModuleApiSequentialMessagingGroup)
                                        .First()
                                        .Limitation.MaxNoMembersInSeqGroup;
                                }

                                break;
                        }
                    }
                }
                // Second check member limit
                if ((messagingGroup.MessagingGroupUsers.Count(item => item.MessagingGroup.Id == messagingGroup.Id) + messagingGroup.RelatedMessagingGroups.Count(item => item.MessagingGroup.Id == messagingGroup.Id)) >= maxNoGroupMember)
                {
                    // Generic text used for send kinds other than Multicast and Sequential.
                    var unsupportedMemberException = "The max No of messaging group members has been exceeded.";
                    switch ((MessagingGroupSendKindDataContract)messagingGroup.SendKind)
                    {
                        case MessagingGroupSendKindDataContract.Multicast:
                            unsupportedMemberException = $"A new member could not be added to the Multicast messaging group with id {messagingGroup.Name} could not be added since the max No of members in a Multicast group to {maxNoGroupMember}.";
                            break;
                        case MessagingGroupSendKindDataContract.Sequential:
                            unsupportedMemberException = $"A new member could not be added to the Sequential messaging group with id {messagingGroup.Name} could not be added since the max No of members in a Sequential group to {maxNoGroupMember}.";
                            break;
                    }
                    throw new MessagingGroupMaxNoOfMembersException(unsupportedMemberException)
                    {
                        MessagingGroupId = messagingGroup.Id,
                        Name = messagingGroup.Name
                    };
                }
            }
        }

        /// <summary>
        /// Checks the total membership across all groups of the same send kind in the module, not
        /// just this group. It throws when that total has reached the module-wide limit.
        /// </summary>
        private void VerifyMaxNoOfMembersInAllGroupsLimit(int messagingGroupId)
        {
            var noOfMembersInGroup = 0;
            using (var context = new Context(this.connectionString))
            {
                var messagingGroup = context.MessagingGroups.Single(item => item.Id == messagingGroupId);
                var moduleIsUps = messagingGroup.Module.GetKind() == (int)ModuleTypeDataContract.UnitePlatformServer;
                // UPS modules start from the UPS default and other modules from the general
                // default.
                var maxNoMemInCastGroup = messagingGroup.Module != null ? (moduleIsUps ? MessagingGroupInternalMaxLimitDefaultUPS : MessagingGroupInternalMaxLimitDefault) : MessagingGroupInternalMaxLimitDefaultUPS;
                // First check member type compatibility
                if (messagingGroup.SendKind == (int)MessagingGroupSendKindDataContract.Broadcast)
                {
                    throw new MessagingGroupUnsupportedMemberTypeException("Broadcast groups does not support members.");
                }
                // If the module has no capability or no ModuleApi, the count below is never taken
                // and stays 0. The check then compares 0 against the default limit.
                if (context.Capabilities.Any(item => item.Module.Id == messagingGroup.Module.Id))
                {
                    var moduleApi = context.Capabilities.Single(item => item.Module.Id == messagingGroup.Module.Id).ModuleApi;
                    if (moduleApi != null)
                    {
                        switch (messagingGroup.SendKind)
                        {
                            case (int)MessagingGroupSendKindDataContract.Multicast:
                                // A UPS module keeps its UPS default even when its capability
                                // reports a limit; only other modules take the reported limit.
                                if (!moduleIsUps && moduleApi.MulticastMessagingGroup.Any())
                                {
                                    maxNoMemInCastGroup = moduleApi.MulticastMessagingGroup.OrderByDescending(item => item.ModuleApiMulticastMessagingGroup)
                                        .First()
                                        .Limitation.MaxNoMcastGroupMembers;
                                }
                                // Multicast totals count group users only, summed over every
                                // multicast group of the module.
                                noOfMembersInGroup = context.MessagingGroupUsers.Count(item => item.MessagingGroup.Module.Id == messagingGroup.Module.Id && item.MessagingGroup.SendKind == (int)MessagingGroupSendKindDataContract.Multicast);
                                break;
                            case (int)MessagingGroupSendKindDataContract.Sequential:
                                if (!moduleIsUps && moduleApi.SequentialMessagingGroup.Any())
                                {
                                    maxNoMemInCastGroup = moduleApi.SequentialMessagingGroup.OrderByDescending(item => item.ModuleApiSequentialMessagingGroup)
                                        .First()
                                        .Limitation.MaxNoSeqGroupMembers;
                                }
                                // Sequential totals add related groups to the users, summed over
                                // every sequential group of the module.
                                noOfMembersInGroup = context.MessagingGroupUsers.Count(item => item.MessagingGroup.Module.Id == messagingGroup.Module.Id && item.MessagingGroup.SendKind == (int)MessagingGroupSendKindDataContract.Sequential)
                                                   + context.RelatedMessagingGroups.Count(item => item.MessagingGroup.Module.Id == messagingGroup.Module.Id && item.MessagingGroup.SendKind == (int)MessagingGroupSendKindDataContract.Sequential);
                                break;
                        }
                    }
                }

                // Second check member limit
                if (noOfMembersInGroup >= maxNoMemInCastGroup)
                {
                    var unsupportedMemberException = string.Empty;
                    switch (messagingGroup.SendKind)
                    {
                        case (int)MessagingGroupSendKindDataContract.Multicast:
                            unsupportedMemberException = $"A new member could not be added to the Multicast messaging group with id {messagingGroup.Name} since the max No of members for all Multicast is set to {maxNoMemInCastGroup}.";
                            break;
                        case (int)MessagingGroupSendKindDataContract.Sequential:
                            unsupportedMemberException = $"A new member could not be added to the Sequential messaging group with id {messagingGroup.Name} since the max No of members for all Sequential is set to {maxNoMemInCastGroup}.";
                            break;
                    }
                    throw new MessagingGroupMaxNoOfMembersException(unsupportedMemberException)
                    {
                        MessagingGroupId = messagingGroup.Id,
                        Name = messagingGroup.Name
                    };
                }
            }
        }
        /// <summary>
        /// Gets a random unique UusId.
        /// </summary>
        /// <returns>The free UusId.</returns>
        private int GetFreeUusid()
        {
            // Random.Next excludes its upper bound, so candidates fall in 10 to int.MaxValue - 1.
            // Each candidate is checked against existing users in its own short-lived context. On
            // a collision the method calls itself to draw and check a fresh candidate.
            var uusId = this.randomizer.Next(10, int.MaxValue);
            bool freeUusid;
            using (var context = new Context(this.connectionString))
            {
                freeUusid = context.Users.FirstOrDefault(user => user.UusId == uusId) == null;
            }
            if (!freeUusid)
            {
                uusId = this.GetFreeUusid();
            }
            return uusId;
        }

        private void AddClaimMaybe(ICollection<Claim> claims, Claim claim)
        {
            // Duplicates are judged on Type and Value only, so a claim differing just in ValueType
            // is not added. The stored copy carries type, value and value type and gets the
            // default issuer.
            if (!claims.Any(item => item.Type == claim.Type && item.Value == claim.Value))
            {
                claims.Add(new Claim(claim.Type, claim.Value, claim.ValueType));
            }
        }

        /// <summary>
        /// Skip LoginAudit for System Users
        /// </summary>
        /// <param name="userName">userName to be checked</param>
        /// <returns>Status result if true or false</returns>
        private bool SkipLoginAuditSystemUsers(string userName)
        {
            // A null or empty name is never treated as a system user, so such attempts are still
            // audited.
            if (string.IsNullOrEmpty(userName))
                return false;

            // Both sides are lowercased, so "Admin" and "admin" match the same system-user entry.
            return this.systemUser.Select(x => x.ToLower()).Contains(userName.ToLower());
        }
        #endregion Private and Static methods



        /// <summary>
        /// Result pair holding an old and a new competence title, each with a flag for whether its
        /// usage was updated.
        /// </summary>
        public class CompetenceTitleUsageUpdatedResult
        {
            public CompetenceTitle OldTitle { get; set; }
            public bool OldHasUpdatedUsage { get; set; }

            public CompetenceTitle NewTitle { get; set; }
            public bool NewHasUpdatedUsage { get; set; }
        }
    }
}
