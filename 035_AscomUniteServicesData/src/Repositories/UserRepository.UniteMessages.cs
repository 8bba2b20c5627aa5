/*
 * Searches messaging groups with paging, and creates, reads and re-sends unite messages together
 * with one recipient row per addressee. Each method opens its own Context on connectionString and
 * disposes it before returning. The update and delete variants either load an existing message,
 * change it and hand it back to AddUniteMessage with the first recipient's host, or rebuild a new
 * message and its recipients directly from archive rows. Paged reads share one pattern:
 * LimitBatchCount bounds the batch, Skip/Take pages the ordered query, Index becomes index plus
 * the rows returned, and TotalCount counts the unpaged set.
 */
using Ascom.Unite.Services.Data.Converters;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;
using LinqKit;
using LinqKit.Core;
using Ascom.Unite.UtilityLibrary.EntityFramework;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.SqlServer;
using System.Data.Entity.Validation;
using System.Data.SqlClient;
using System.Linq;
using System.Linq.Expressions;
using System.Text;

namespace Ascom.Unite.Services.Data.Repositories
{
    public partial class UserRepository : Repository
    {
        /// <summary>
        /// Builds two predicates, one from the filters and one from the search pattern, optionally
        /// excludes one group id, then orders, pages and converts the result.
        /// </summary>
        public virtual MessagingGroupSearchResultDataContract SearchMessagingGroupsForMessagingGroup(int messagingGroupIdToSkip, string pattern, int index, int batchCount, IEnumerable<MessagingGroupSearchFilterDataContract> filters)
        {
            // Starting from True means that when no filter narrows it, every group passes this
            // part.
            var moduleFilteringPredicate = PredicateBuilder.True<MessagingGroup>();

            // Null filters are treated as an empty list; ToList enumerates the input once, so Any
            // and both helpers see the same items.
            var filtersLocalCopy = filters == null ? new List<MessagingGroupSearchFilterDataContract>() : filters.ToList();
            if (filtersLocalCopy.Any())
            {
                // Module filters are applied only when filters exist, while the send-kind helper
                // below is called even with an empty list.
                AddMessagingGroupModuleFilters(ref moduleFilteringPredicate, filtersLocalCopy);
            }
            AddMessagingGroupSendKindFilters(ref moduleFilteringPredicate, filtersLocalCopy);
            var searchPattern = new UserServiceSearchPattern(pattern);
            Expression<Func<MessagingGroup, bool>> messagingGroupsFilteringPredicate;
            // When no part of the pattern is given, every group matches.
            if (searchPattern.AllPatternsAreNullOrEmpty)
            {
                messagingGroupsFilteringPredicate = PredicateBuilder.True<MessagingGroup>();
            }
            else
            {
                // Starting from False lets each Or add an alternative; if none of the three parts
                // below is non-blank, the predicate stays False and nothing matches.
                messagingGroupsFilteringPredicate = PredicateBuilder.False<MessagingGroup>();
                if (!string.IsNullOrWhiteSpace(searchPattern.NamePattern))
                {
                    // Contains becomes a substring match in the generated SQL.
                    messagingGroupsFilteringPredicate = messagingGroupsFilteringPredicate.Or(messagingGroup => messagingGroup.Name.Contains(searchPattern.NamePattern));
                }
                if (!string.IsNullOrWhiteSpace(searchPattern.CallIdPattern))
                {
                    messagingGroupsFilteringPredicate = messagingGroupsFilteringPredicate.Or(messagingGroup => messagingGroup.CallId.Contains(searchPattern.CallIdPattern));
                }
                if (!string.IsNullOrWhiteSpace(searchPattern.GenericPattern))
                {
                    // The generic pattern matches either Name or CallId.
                    messagingGroupsFilteringPredicate = messagingGroupsFilteringPredicate.Or(messagingGroup => messagingGroup.Name.Contains(searchPattern.GenericPattern) || messagingGroup.CallId.Contains(searchPattern.GenericPattern));
                }
            }

            // Name is the ordering unless the pattern asks otherwise; for priority ordering it
            // remains as the tie-breaker.
            Expression<Func<MessagingGroup, string>> defaultOrderBy = messagingGroup => messagingGroup.Name;
            Expression<Func<MessagingGroup, int>> messagingGroupsOrderBy = null;
            if (!string.IsNullOrWhiteSpace(searchPattern.OrderByPattern))
            {
                // Matching is case-insensitive; an unrecognised value keeps ordering by Name.
                switch (searchPattern.OrderByPattern.ToUpperInvariant())
                {
                    case "NAME":
                        defaultOrderBy = messagingGroup => messagingGroup.Name;
                        break;
                    case "CALLID":
                        defaultOrderBy = messagingGroup => messagingGroup.CallId;
                        break;
                    case "MODULENAME":
                        defaultOrderBy = messagingGroup => messagingGroup.Module.Name;
                        break;
                    case "SETTINGGROUPPRIORITY":
                        // A missing priority maps to int.MaxValue, so such groups come last when
                        // ascending and first when descending.
                        messagingGroupsOrderBy = messagingGroup => messagingGroup.SettingGroupPriority ?? int.MaxValue;
                        break;
                }
            }

            using (var context = new Context(connectionString))
            {
                // The bounded value is used both for Take and as the reported BatchCount.
                var validatedBatchCount = LimitBatchCount(batchCount);

                // AsExpandable lets LinqKit expand the composed predicate expressions into a form
                // Entity Framework can translate.
                var expandableMessagingGroups = context.MessagingGroups.AsExpandable();
                var filteredMessagingGroups = expandableMessagingGroups.Where(moduleFilteringPredicate).Where(messagingGroupsFilteringPredicate);
                // An id of 0 means no group is excluded.
                if (messagingGroupIdToSkip != 0)
                {
                    filteredMessagingGroups = filteredMessagingGroups.Where(messagingGroup => messagingGroup.Id != messagingGroupIdToSkip);
                }
                // Four combinations: with priority ordering, Name breaks ties in the same
                // direction; ordering always comes before Skip/Take so paging is stable.
                var filteredAndSortedMessagingGroups = messagingGroupsOrderBy != null ?
                    (searchPattern.OrderByDescending ?
                    filteredMessagingGroups.OrderByDescending(messagingGroupsOrderBy).ThenByDescending(defaultOrderBy).Skip(index).Take(validatedBatchCount) :
                    filteredMessagingGroups.OrderBy(messagingGroupsOrderBy).ThenBy(defaultOrderBy).Skip(index).Take(validatedBatchCount)) :
                    (searchPattern.OrderByDescending ?
                    filteredMessagingGroups.OrderByDescending(defaultOrderBy).Skip(index).Take(validatedBatchCount) :
                    filteredMessagingGroups.OrderBy(defaultOrderBy).Skip(index).Take(validatedBatchCount));

                // The query is still deferred, so conversion must run inside this using block
                // while the context is open.
                var messagingGroupsConvertedToUserContract = ConvertMessagingGroupsMinimalWithParents(filteredAndSortedMessagingGroups, context);

                var result = new MessagingGroupSearchResultDataContract();
                // Counting the paged query runs another query; Index is where the next page
                // starts, e.g. index 20, batch 10 and only 7 rows left gives Index 27.
                result.Index = index + filteredAndSortedMessagingGroups.Count();
                // TotalCount covers all filtered groups, after the skipped id is excluded,
                // ignoring paging.
                result.TotalCount = filteredMessagingGroups.Count();
                result.BatchCount = validatedBatchCount;
                result.Result = messagingGroupsConvertedToUserContract;
                return result;
            }
        }

        /// <summary>
        /// Inserts a new message plus one recipient row per recipient in a single save, resolving
        /// each recipient's host unless unsHost is supplied; the passed contract is modified along
        /// the way.
        /// </summary>
        public virtual UniteMessageDataContract AddUniteMessage(UniteMessageDataContract uniteMessage, string unsHost = null)
        {
            UniteMessageDataContract returnValue;
            using (var context = new Context(connectionString))
            {
                // This server time is also written as every recipient's
                // UsdResponseReceivedServerUtc.
                var newUniteMessage = new UniteMessage { CreationTimeServerUtc = DateTime.UtcNow };
                if (uniteMessage.Site != null)
                {
                    // Single throws when no site has that id.
                    var site = context.Sites.Single(item => item.Id == uniteMessage.Site.Id);
                    newUniteMessage.Site = site;
                }
                // An unset client time is replaced with server UTC on the caller's contract.
                if (uniteMessage.CreationTimeClientLocal == DateTime.MinValue)
                {
                    uniteMessage.CreationTimeClientLocal = DateTime.UtcNow;
                }

                // An id of 0 or below is treated as no sender user.
                if (uniteMessage.User != null && uniteMessage.User.Id > 0)
                {
                    newUniteMessage.User = context.Users.Single(item => item.Id == uniteMessage.User.Id);
                    //get sender name from user if sender field is not set
                    if (string.IsNullOrEmpty(uniteMessage.Sender))
                    {
                        // With a user and no sender, the sender becomes "Firstname Lastname", e.g.
                        // "Ann" and "Lee" give "Ann Lee".
                        uniteMessage.Sender = newUniteMessage.User.Firstname + " " + newUniteMessage.User.Lastname;
                    }
                }
                UniteMessageConverter.Populate(newUniteMessage, uniteMessage);
                // set sender to the one and only allowed outside UniteMessageConverter::Populate
                newUniteMessage.Sender = uniteMessage.Sender;

                context.UniteMessages.Add(newUniteMessage);
                // Each recipient's status, response code and response time are reset on the input
                // contract before it is copied, so a re-sent message starts with no responses.
                foreach (var recipient in uniteMessage.Recipients)
                {
                    recipient.UniteMessageStatusKind =
                        UniteMessageStatusKindDataContract.RecipientStatusNotSetYet;
                    recipient.UsdResponseCode = 0;
                    recipient.UsdResponseReceivedServerUtc = newUniteMessage.CreationTimeServerUtc;
                    var newRecipient = new UniteMessageRecipient { UniteMessage = newUniteMessage };
                    UniteMessageRecipientConverter.Populate(newRecipient, recipient);
                    // For a linked user, the user's CallId and full name replace what Populate
                    // copied from the contract.
                    if (recipient.User != null && recipient.User.Id > 0)
                    {
                        newRecipient.User = context.Users.Single(item => item.Id == recipient.User.Id);
                        //get address and name from relevant user
                        newRecipient.CallId = newRecipient.User.CallId;
                        newRecipient.Recipient = newRecipient.User.Firstname + " " + newRecipient.User.Lastname;
                    }
                    // When unsHost is not given, each recipient's host is looked up on its own.
                    var recipientUnsHost = unsHost;
                    // An empty string counts as not given, the same as null.
                    if (string.IsNullOrEmpty(unsHost))
                    {
                        Module module = null; // if UNS is local
                        if (recipient.User != null && recipient.User.Id > 0)
                        {
                            // Single throws unless the user has exactly one main device address,
                            // and First throws if that address has no module.
                            module = newRecipient.User.DeviceAddresses.Single(device => device.IsUserMainDeviceAddress).Modules.First();
                        }
                        else if (!string.IsNullOrEmpty(recipient.CallId))
                        {
                            // First throws when no user with this CallId has a main device
                            // address; the inner FirstOrDefault can still yield a null module.
                            module = context.Users.Where(user => user.CallId == recipient.CallId
                            && user.DeviceAddresses.Any(device => device.IsUserMainDeviceAddress)).
                                Select(user => user.DeviceAddresses.FirstOrDefault(device => device.IsUserMainDeviceAddress).Modules.FirstOrDefault()).First();
                        }
                        if (module!=null
                            && module.GetKind() == ApplicationModuleKind.UspServer)
                        {
                            recipientUnsHost = "http://" + context.ServerEndpoints.First().Host;
                        }
                        else
                        {
                            recipientUnsHost = module?.Url;
                        }
                    }

                    newRecipient.UnsHost = recipientUnsHost;

                    context.UniteMessageRecipients.Add(newRecipient);
                }
                // One SaveChanges stores the message and all recipients together; converting
                // afterwards means database-generated keys are already set.
                context.SaveChanges();
                returnValue = UniteMessageConverter.Convert(newUniteMessage);
            }
            return returnValue;
        }

        /// <summary>
        /// Single throws if no message has this id.
        /// </summary>
        public virtual UniteMessageDataContract GetUniteMessage(int id)
        {
            using (var context = new Context(connectionString))
            {
                return UniteMessageConverter.Convert(context.UniteMessages.Single(item => item.Id == id));
            }
        }

        /// <summary>
        /// Same lookup as GetUniteMessage, but converted with ConvertWithoutUser.
        /// </summary>
        public virtual UniteMessageDataContract GetUniteMessageWithoutUser(int id)
        {
            using (var context = new Context(connectionString))
            {
                return
                    UniteMessageConverter.ConvertWithoutUser(context.UniteMessages.Single(item => item.Id == id));
            }
        }

        /// <summary>
        /// Loads the existing message, overlays the incoming values and inserts the result as a new
        /// message through AddUniteMessage.
        /// </summary>
        public virtual UniteMessageDataContract AddUpdateUniteMessageFromUniteMessage(
            UniteMessageDataContract uniteMessage)
        {
            UniteMessageDataContract returnValue;
            //determine UnsHost once
            string unsHost;
            using (var context = new Context(connectionString))
            {
                returnValue = UniteMessageConverter.Convert(
                    context.UniteMessages.Single(item => item.Id == uniteMessage.Id));
            }
            // First throws if the stored message has no recipients; passing this non-empty host
            // makes AddUniteMessage skip the per-recipient lookup, so every recipient gets it.
            unsHost = returnValue.Recipients.First().UnsHost;
            // Populate takes the target first and the source second, as in AddUniteMessage, so the
            // incoming values land on the loaded copy.
            UniteMessageConverter.Populate(returnValue, uniteMessage);
            return AddUniteMessage(returnValue, unsHost);
        }

        /// <summary>
        /// Rebuilds a message from its archive rows, one row per recipient, and returns null when
        /// no archive rows exist for this id.
        /// </summary>
        public virtual UniteMessageDataContract AddUpdateUniteMessageFromUniteMessageArchiveItem(UniteMessageDataContract uniteMessage)
        {
            UniteMessageDataContract returnValue = null;
            using (var context = new Context(connectionString))
            {
                var uniteMessageArchiveItems =
                    context.UniteMessageArchiveItems.Where(item => item.UniteMessageId == uniteMessage.Id).ToArray();
                if (uniteMessageArchiveItems.Any())
                {
                    // Message-level data such as sender, site and USP id is taken from the first
                    // archive row only.
                    var uniteMessageArchiveItem = uniteMessageArchiveItems.First();
                    // Content, kinds and priorities come from the incoming contract, while sender,
                    // site, sending user and USP id come from the archive.
                    var uniteMessageRepeated = new UniteMessage
                    {
                        CreationTimeClientLocal = uniteMessage.CreationTimeClientLocal,
                        CreationTimeServerUtc = DateTime.UtcNow,
                        Message = uniteMessage.Message,
                        MessageKind = (int)uniteMessage.MessageKind,
                        PriorityKind = (int)uniteMessage.PriorityKind,
                        Sender = uniteMessageArchiveItem.Sender,
                        Site = uniteMessageArchiveItem.Site,
                        Title = uniteMessage.Title,
                        UsdPriority = uniteMessage.UsdPriority,
                        User = uniteMessageArchiveItem.SenderUser,
                        UspId = uniteMessageArchiveItem.UspId,
                        UspIndicationCode = (int)uniteMessage.IndicationKind,
                        UspPriority = uniteMessage.UspPriority
                    };

                    context.UniteMessages.Add(uniteMessageRepeated);

                    foreach (var recipient in uniteMessageArchiveItems)
                    {
                        // Response time comes from the incoming contract's CreationTimeServerUtc,
                        // not from the new message's creation time.
                        var newRecipient = new UniteMessageRecipient
                        {
                            CallId = recipient.RecipientCallId,
                            Recipient = recipient.Recipient,
                            UniteMessage = uniteMessageRepeated,
                            UniteMessageStatusKind =
                                (int)UniteMessageStatusKindDataContract.RecipientStatusNotSetYet,
                            UsdResponseCode = 0,
                            UnsHost = recipient.UnsHost,
                            UsdResponseReceivedServerUtc = uniteMessage.CreationTimeServerUtc,
                            User = recipient.RecipientUser
                        };
                        context.UniteMessageRecipients.Add(newRecipient);
                    }

                    // The new message and all its recipients are stored in one SaveChanges.
                    context.SaveChanges();
                    returnValue = UniteMessageConverter.Convert(uniteMessageRepeated);
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Turns an existing message into a delete message of kind Usd and inserts it as a new
        /// message, reusing the first recipient's host for all recipients.
        /// </summary>
        public virtual UniteMessageDataContract AddDeleteUniteMessageFromUniteMessage(int uniteMessageId)
        {
            UniteMessageDataContract existingMessage;
            string unsHost;
            using (var context = new Context(connectionString))
            {
                existingMessage = UniteMessageConverter.Convert(
                    context.UniteMessages.Single(item => item.Id == uniteMessageId));
                existingMessage.IsDeleteMessage = true;
                existingMessage.MessageKind = UniteMessageKindDataContract.Usd;
                // First throws if the stored message has no recipients.
                unsHost = existingMessage.Recipients.First().UnsHost;
            }

            return AddUniteMessage(existingMessage, unsHost);
        }

        /// <summary>
        /// Like the archive update variant, but every message field comes from the first archive
        /// row and the message is flagged as a delete of kind Usd; returns null without archive
        /// rows.
        /// </summary>
        public virtual UniteMessageDataContract AddDeleteUniteMessageFromUniteMessageArchiveItem(int uniteMessageId)
        {
            UniteMessageDataContract returnValue = null;
            using (var context = new Context(connectionString))
            {
                var uniteMessageArchiveItems =
                    context.UniteMessageArchiveItems.Where(item => item.UniteMessageId == uniteMessageId).ToArray();
                if (uniteMessageArchiveItems.Any())
                {
                    var uniteMessageArchiveItem = uniteMessageArchiveItems.First();
                    var uniteMessageOriginal = new UniteMessage
                    {
                        IsDeleteMessage = true,
                        CreationTimeClientLocal = uniteMessageArchiveItem.CreationTimeClientLocal,
                        CreationTimeServerUtc = DateTime.UtcNow,
                        Message = uniteMessageArchiveItem.Message,
                        MessageKind = (int)UniteMessageKindDataContract.Usd,
                        PriorityKind = uniteMessageArchiveItem.PriorityKind,
                        Sender = uniteMessageArchiveItem.Sender,
                        Site = uniteMessageArchiveItem.Site,
                        Title = uniteMessageArchiveItem.Title,
                        UsdPriority = uniteMessageArchiveItem.UsdPriority,
                        User = uniteMessageArchiveItem.SenderUser,
                        UspId = uniteMessageArchiveItem.UspId,
                        UspIndicationCode = uniteMessageArchiveItem.UspIndicationCode,
                        UspPriority = uniteMessageArchiveItem.UspPriority
                    };

                    context.UniteMessages.Add(uniteMessageOriginal);

                    foreach (var recipient in uniteMessageArchiveItems)
                    {
                        var newRecipient = new UniteMessageRecipient
                        {
                            CallId = recipient.RecipientCallId,
                            Recipient = recipient.Recipient,
                            UniteMessage = uniteMessageOriginal,
                            UniteMessageStatusKind =
                                (int)UniteMessageStatusKindDataContract.RecipientStatusNotSetYet,
                            UsdResponseCode = 0,
                            UnsHost = recipient.UnsHost,
                            UsdResponseReceivedServerUtc = uniteMessageOriginal.CreationTimeServerUtc,
                            User = recipient.RecipientUser
                        };
                        context.UniteMessageRecipients.Add(newRecipient);
                    }

                    context.SaveChanges();
                    returnValue = UniteMessageConverter.Convert(uniteMessageOriginal);
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Pages through the messages sent by one user, ordered by Id ascending.
        /// </summary>
        public virtual UniteMessageResultDataContract GetUniteMessagesByUser(int senderUserId, int index, int batchCount)
        {
            var validatedBatchCount = LimitBatchCount(batchCount);
            using (var context = new Context(connectionString))
            {
                var uniteMessages = context.UniteMessages.Where(item => item.User.Id == senderUserId);
                var orderUniteMessages = uniteMessages.OrderBy(item => item.Id).Skip(index).Take(validatedBatchCount);

                // ToList runs the SQL first, because the converter cannot be translated into a
                // query.
                var uniteMessagesConvertedToUniteMessageContract =
                    orderUniteMessages.ToList().Select(messagingGroup => UniteMessageConverter.Convert(messagingGroup)).ToList();

                var result = new UniteMessageResultDataContract();
                // Index is the next start position, e.g. index 0 with 4 rows returned gives Index
                // 4.
                result.Index = index + orderUniteMessages.Count();
                result.TotalCount = uniteMessages.Count();
                result.BatchCount = validatedBatchCount;
                result.Result = uniteMessagesConvertedToUniteMessageContract;
                return result;
            }
        }

        /// <summary>
        /// Returns every message with at least one recipient in the given status, materialised
        /// before the context is disposed.
        /// </summary>
        public virtual IEnumerable<UniteMessageDataContract> GetUniteMessageWithRecipientOfStatus(
            UniteMessageStatusKindDataContract status)
        {
            using (var context = new Context(connectionString))
            {
                // The stored int status is cast to the enum so it can be compared with the
                // parameter inside the query.
                return context.UniteMessages.Where(messsage => messsage.UniteMessageRecipients.Any(recipient => (UniteMessageStatusKindDataContract)recipient.UniteMessageStatusKind == status)).ToList().Select(item => UniteMessageConverter.ConvertWithoutUser(item)).ToList();
            }
        }
    }
}
