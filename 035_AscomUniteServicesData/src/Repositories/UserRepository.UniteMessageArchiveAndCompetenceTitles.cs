/*
 * Records per-recipient delivery results for Unite messages, moves finished messages into a
 * size-capped archive table, pages and searches that archive, and creates, reads, updates and
 * deletes competence titles. Most methods open their own Context on connectionString, so each call
 * works against the database independently, and the writers commit everything with one SaveChanges
 * at the end. Archiving turns each message into one archive row per recipient and copies sender
 * and recipient names into plain string columns, so a row carries them even when the user
 * reference is null. Both archive readers return an Index, TotalCount and BatchCount envelope, so
 * a caller pages by passing the returned Index back in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Security.Principal;
using System.Text;
using System.Globalization;

using LinqKit;
using LinqKit.Core;

using Ascom.Unite.Services.Data.Converters;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.Services.Exceptions;
using Ascom.Unite.UtilityLibrary.DotNet;

namespace Ascom.Unite.Services.Data.Repositories
{
    public partial class UserRepository : Repository
    {
        /// <summary>
        /// Stores one recipient's delivery outcome and stamps the message with uspId; both changes
        /// are committed by the same SaveChanges.
        /// </summary>
        public virtual void UpdateUniteMessageRecipientStatus(int uniteMessageId, string recipientCallId, UniteMessageStatusKindDataContract status, int responseCode, DateTime responseReceived, string uspId)
        {
            using (var context = new Context(connectionString))
            {
                // Single throws if no message has this id, so an unknown id fails before anything
                // is changed.
                var uniteMessage = context.UniteMessages.Single(item => item.Id == uniteMessageId);
                uniteMessage.UspId = uspId;

                // The recipient is matched by CallId within this message only, and Single throws
                // if that call id is missing or appears twice on the message.
                var recipient = uniteMessage.UniteMessageRecipients.Single(item => item.CallId == recipientCallId);
                recipient.UniteMessageStatusKind = (int)status;
                recipient.UsdResponseCode = responseCode;
                recipient.UsdResponseReceivedServerUtc = responseReceived;

                context.SaveChanges();
            }
        }
        /// <summary>
        /// Archives every finished message and returns true only if at least one message was moved;
        /// when nothing qualifies, it saves nothing and returns false.
        /// </summary>
        public virtual bool TryArchiveUniteMessages()
        {
            var result = false;

            using (var context = new Context(connectionString))
            {
                // Alarms are finished once no recipient is Sent or Failed, and other kinds once no
                // recipient is Sent, so a Failed recipient holds back only an alarm; All is true
                // on an empty set, so a message with no recipients always qualifies.
                var candidates = context.UniteMessages.Include("UniteMessageRecipients").Where(uniteMessage
                    => 
                    (uniteMessage.MessageKind == (byte)MessageTypeEnumDataContract.Alarm && uniteMessage.UniteMessageRecipients.All(item => (item.UniteMessageStatusKind != (int)UniteMessageStatusKindDataContract.Sent) && (item.UniteMessageStatusKind != (int)UniteMessageStatusKindDataContract.Failed)))
                    || 
                    (uniteMessage.MessageKind != (byte)MessageTypeEnumDataContract.Alarm && uniteMessage.UniteMessageRecipients.All(item => item.UniteMessageStatusKind != (int)UniteMessageStatusKindDataContract.Sent))
                );

                if (candidates.Any())
                {
                    foreach (var candidate in candidates)
                    {
                        // The cap is checked before each candidate is archived, against the
                        // archive count the database reports at that point.
                        var noOfArchiveItems = context.UniteMessageArchiveItems.Count();

                        if (noOfArchiveItems >= UniteMessagingMaxNoOfArchiveItems)
                        {
                            var extraItemsToDelete = candidate.UniteMessageRecipients.Count();
                            // Frees room for this candidate's rows plus any excess, e.g. max 1000,
                            // count 1005 and 3 recipients delete 3 + 5 = 8 rows, leaving 997
                            // before 3 are added.
                            extraItemsToDelete += noOfArchiveItems - UniteMessagingMaxNoOfArchiveItems;

                            // Ordering by Id picks the rows with the lowest ids first.
                            var archiveItemsToDelete = context.UniteMessageArchiveItems.OrderBy(item => item.Id).Skip(0).Take(extraItemsToDelete);

                            foreach (var archiveItemToDelete in archiveItemsToDelete)
                            {
                                // Rows are only marked Deleted here and are removed by the final
                                // SaveChanges together with the new archive rows.
                                context.Entry(archiveItemToDelete).State = System.Data.Entity.EntityState.Deleted;
                            }
                        }

                        foreach (var recipient in candidate.UniteMessageRecipients)
                        {
                            // A message with n recipients yields n archive rows that repeat the
                            // message fields; the name columns fall back to string.Empty when the
                            // user is null, so they are never null from this path.
                            var archiveItemToArchive = new UniteMessageArchiveItem
                            {
                                CreationTimeClientLocal = candidate.CreationTimeClientLocal,
                                CreationTimeServerUtc = candidate.CreationTimeServerUtc,
                                IsDeleteMessage = candidate.IsDeleteMessage,
                                Message = candidate.Message,
                                MessageKind = candidate.MessageKind,
                                PriorityKind = candidate.PriorityKind,
                                Recipient = recipient.Recipient,
                                RecipientCallId = recipient.CallId,
                                RecipientUser = recipient.User,
                                RecipientUserInitials = (recipient.User != null) ? recipient.User.Initials : string.Empty,
                                RecipientUserFirstname = (recipient.User != null) ? recipient.User.Firstname : string.Empty,
                                RecipientUserLastname = (recipient.User != null) ? recipient.User.Lastname : string.Empty,
                                RecipientUserUsername = (recipient.User != null) ? recipient.User.Username : string.Empty,
                                Sender = candidate.Sender,
                                SenderUser = candidate.User,
                                SenderUserInitials = (candidate.User != null) ? candidate.User.Initials : string.Empty,
                                SenderUserCallId = (candidate.User != null) ? candidate.User.CallId : string.Empty,
                                SenderUserFirstname = (candidate.User != null) ? candidate.User.Firstname : string.Empty,
                                SenderUserLastname = (candidate.User != null) ? candidate.User.Lastname : string.Empty,
                                SenderUserUsername = (candidate.User != null) ? candidate.User.Username : string.Empty,
                                Title = candidate.Title,
                                Site = candidate.Site,
                                UniteMessageId = candidate.Id,
                                UniteMessageStatusKind = recipient.UniteMessageStatusKind,
                                UnsHost = recipient.UnsHost,
                                UsdPriority = candidate.UsdPriority,
                                UsdResponseCode = recipient.UsdResponseCode,
                                UsdResponseReceivedServerUtc = recipient.UsdResponseReceivedServerUtc,
                                UspId = candidate.UspId,
                                UspIndicationCode = candidate.UspIndicationCode,
                                UspPriority = candidate.UspPriority,
                            };
                            context.UniteMessageArchiveItems.Add(archiveItemToArchive);
                        }

                        // The live message is removed in the same unit of work that adds its
                        // archive rows, so after the save it exists either live or archived.
                        context.UniteMessages.Remove(candidate);

                        result = true;
                    }

                    // A single SaveChanges commits all deletions, additions and removals for every
                    // candidate.
                    context.SaveChanges();
                }
            }

            return result;
        }
        /// <summary>
        /// Deletes every archive row whose Site has this id, loading them first and committing in
        /// one SaveChanges; rows with no Site are never matched.
        /// </summary>
        public virtual void DeleteArchivedUniteMessages(int siteId)
        {
            using (var context = new Context(connectionString))
            {
                var archiveItemsToDelete = context.UniteMessageArchiveItems.Where(item => item.Site.Id == siteId);

                foreach (var archiveItemToDelete in archiveItemsToDelete)
                {
                    context.Entry(archiveItemToDelete).State = System.Data.Entity.EntityState.Deleted;
                }

                context.SaveChanges();
            }
        }
        /// <summary>
        /// Returns one page of archive rows sent by one user, ordered by Id so that successive
        /// pages neither overlap nor skip rows.
        /// </summary>
        public virtual UniteMessageArchiveItemResultDataContract GetUniteMessageArchiveItemsBySenderUser(int senderUserId, int index, int batchCount)
        {
            // default and bound limiting batch count 
            var limitedBatchCount = LimitBatchCount(batchCount);

            using (var context = new Context(connectionString))
            {
                var archiveItemsBySenderUser = context.UniteMessageArchiveItems
                    .Where(item => item.SenderUser.Id == senderUserId);

                // Skip(index) counts rows from the start of the ordered set, so index is a row
                // offset, not a page number.
                var batch = archiveItemsBySenderUser.OrderBy(item => item.Id).Skip(index).Take(limitedBatchCount);

                // The page is loaded with ToList first, and conversion to data contracts then runs
                // on the loaded entities.
                var batchArchiveItemsBySenderUser = batch.ToList()
                    .Select(item => UniteMessageArchiveItemConverter.Convert(item))
                    .ToList();

                // Index is the offset for the next call, e.g. index 20 with 5 rows left gives 25,
                // equal to TotalCount, which means the end has been reached; BatchCount reports
                // the limited size that was requested, not the number of rows returned.
                UniteMessageArchiveItemResultDataContract result = new UniteMessageArchiveItemResultDataContract
                {
                    Index = index + batch.Count(),
                    TotalCount = archiveItemsBySenderUser.Count(),
                    BatchCount = limitedBatchCount,
                    Result = batchArchiveItemsBySenderUser,
                };

                return result;
            }
        }
        /// <summary>
        /// Returns one page of archive rows whose sender fields match the parsed search pattern,
        /// sorted by a chosen sender column.
        /// </summary>
        public virtual UniteMessageArchiveItemResultDataContract SearchUniteMessageArchiveItems(string pattern, int index, int batchCount, IEnumerable<UniteMessageArchiveSearchFilterDataContract> filters)
        {
            // A filter carries only the server endpoint, which no archive row records, so with or
            // without filters the filter predicate is True and lets every row through.
            Expression<Func<UniteMessageArchiveItem, bool>> filterPredicate = PredicateBuilder.True<UniteMessageArchiveItem>();

            var searchPattern = new UserServiceSearchPattern(pattern);

            Expression<Func<UniteMessageArchiveItem, bool>> patternPredicate;

            // With no patterns the True predicate matches every row, so an empty search lists the
            // whole archive.
            if (searchPattern.AllPatternsAreNullOrEmpty == true)
            {
                patternPredicate = PredicateBuilder.True<UniteMessageArchiveItem>();
            }
            else
            {
                // Starting from False and OR-ing one clause per non-blank pattern makes a row
                // match when any supplied pattern matches, e.g. a first-name and a last-name
                // pattern together match rows that fit either one.
                patternPredicate = PredicateBuilder.False<UniteMessageArchiveItem>();

                if (string.IsNullOrWhiteSpace(searchPattern.NamePattern) == false)
                {
                    patternPredicate = patternPredicate.Or
                        (
                            uniteMessageArchiveItem => uniteMessageArchiveItem.Sender.Contains(searchPattern.NamePattern)
                        );
                }
                if (string.IsNullOrWhiteSpace(searchPattern.FirstNamePattern) == false)
                {
                    patternPredicate = patternPredicate.Or
                        (
                            uniteMessageArchiveItem => uniteMessageArchiveItem.SenderUserFirstname.Contains(searchPattern.FirstNamePattern)
                        );
                }
                if (string.IsNullOrWhiteSpace(searchPattern.LastNamePattern) == false)
                {
                    patternPredicate = patternPredicate.Or
                        (
                            uniteMessageArchiveItem => uniteMessageArchiveItem.SenderUserLastname.Contains(searchPattern.LastNamePattern)
                        );
                }
                if (string.IsNullOrWhiteSpace(searchPattern.CallIdPattern) == false)
                {
                    patternPredicate = patternPredicate.Or
                        (
                            uniteMessageArchiveItem => uniteMessageArchiveItem.SenderUserCallId.Contains(searchPattern.CallIdPattern)
                        );
                }
                // The generic pattern is tried against both the sender and the sender call id.
                if (string.IsNullOrWhiteSpace(searchPattern.GenericPattern) == false)
                {
                    patternPredicate = patternPredicate.Or
                        (
                            messagingGroup => messagingGroup.Sender.Contains(searchPattern.GenericPattern) || messagingGroup.SenderUserCallId.Contains(searchPattern.GenericPattern)
                        );
                }
            }

            // Sender is the default sort column and stays in place when OrderByPattern is blank or
            // not one of the four known names.
            Expression<Func<UniteMessageArchiveItem, string>> orderBy = uniteMessageArchiveItem => uniteMessageArchiveItem.Sender;

            if (string.IsNullOrWhiteSpace(searchPattern.OrderByPattern) == false)
            {
                // ToUpperInvariant makes the column name case-insensitive, so "lastName" selects
                // SenderUserLastname.
                switch (searchPattern.OrderByPattern.ToUpperInvariant())
                {
                    case "NAME": orderBy = uniteMessageArchiveItem => uniteMessageArchiveItem.Sender; break;
                    case "FIRSTNAME": orderBy = uniteMessageArchiveItem => uniteMessageArchiveItem.SenderUserFirstname; break;
                    case "LASTNAME": orderBy = uniteMessageArchiveItem => uniteMessageArchiveItem.SenderUserLastname; break;
                    case "CALLID": orderBy = uniteMessageArchiveItem => uniteMessageArchiveItem.SenderUserCallId; break;
                }
            }

            using (var context = new Context(connectionString))
            {
                // default and bound limiting batch count 
                var limitedBatchCount = LimitBatchCount(batchCount);

                // AsExpandable lets LinqKit expand the composed predicates so Entity Framework can
                // translate them.
                var archiveItems = context.UniteMessageArchiveItems.AsExpandable()
                    .Where(filterPredicate)
                    .Where(patternPredicate);

                // OrderByDescending only switches the direction; the same key, offset and limit
                // are used either way.
                var batch = searchPattern.OrderByDescending
                    ? archiveItems.OrderByDescending(orderBy).Skip(index).Take(limitedBatchCount)
                    : archiveItems.OrderBy(orderBy).Skip(index).Take(limitedBatchCount);

                var batchArchiveItems = batch.ToList()
                    .Select(item => UniteMessageArchiveItemConverter.Convert(item))
                    .ToList();

                // TotalCount counts every matching row, not only this page, and Index works as in
                // the sender query above.
                UniteMessageArchiveItemResultDataContract result = new UniteMessageArchiveItemResultDataContract
                {
                    Index = index + batch.Count(),
                    TotalCount = archiveItems.Count(),
                    BatchCount = limitedBatchCount,
                    Result = batchArchiveItems
                };

                return result;
            }
        }
        /// <summary>
        /// Fills the archive with rows of random text until it reaches
        /// UniteMessagingMaxNoOfArchiveItems, adding at most MessagingGroupInternalMaxLimitDefault
        /// rows per call.
        /// </summary>
        public bool UniteMessagingWinServiceTestFillUpArchiveIfNeeded()
        {
            int batchCount = 0;

            UsingContextWithSaveWithoutDetectChanges(context =>
            {
                Random rnd = new Random();

                var noOfArchiveItems = context.UniteMessageArchiveItems.Count();

                // The loop stops at whichever comes first, the archive cap or the per-call row
                // limit, and re-reads the count after each row is added.
                while ((noOfArchiveItems < UniteMessagingMaxNoOfArchiveItems) && (batchCount < MessagingGroupInternalMaxLimitDefault))
                {
                    var archiveItemToArchive = new UniteMessageArchiveItem
                    {
                        CreationTimeClientLocal = DateTime.Now,
                        CreationTimeServerUtc = DateTime.Now,
                        Sender = rnd.Next(Int32.MaxValue).ToString(CultureInfo.InvariantCulture),
                        SenderUserCallId = rnd.Next(Int32.MaxValue).ToString(CultureInfo.InvariantCulture),
                        SenderUserFirstname = rnd.Next(Int32.MaxValue).ToString(CultureInfo.InvariantCulture),
                        SenderUserLastname = rnd.Next(Int32.MaxValue).ToString(CultureInfo.InvariantCulture),
                        UsdResponseReceivedServerUtc = DateTime.Now,
                    };

                    context.UniteMessageArchiveItems.Add(archiveItemToArchive);

                    noOfArchiveItems = context.UniteMessageArchiveItems.Count();

                    batchCount++;
                }
            });

            // Returns true when the loop stopped before hitting the per-call limit and false when
            // it hit it, e.g. a limit of 100 with the archive still below its cap after 100 rows
            // gives false.
            return batchCount != MessagingGroupInternalMaxLimitDefault;
        }
        /// <summary>
        /// Returns the title together with a flag saying whether any user refers to it; Single
        /// throws if the id does not exist.
        /// </summary>
        public virtual CompetenceTitleDataContract GetCompetenceTitle(int id)
        {
            using (var context = new Context(connectionString))
            {
                var used = context.Users.Any(user => user.CompetenceTitle.Id == id);
                var title = context.CompetenceTitles.Single(item => item.Id == id);
                return CompetenceTitleConverter.ConvertLite(title, used);
            }
        }
        /// <summary>
        /// Applies the caller's values under optimistic concurrency and returns the saved title
        /// with its usage flag.
        /// </summary>
        public virtual CompetenceTitleDataContract UpdateCompetenceTitle(CompetenceTitleDataContract title)
        {
            using (var context = new Context(connectionString))
            {
                var updatedTitle = context.CompetenceTitles.Single(item => item.Id == title.Id);

                // The stored Timestamp bytes must equal the ones the caller read, otherwise
                // UpdateConflictException reports both values and nothing is saved; SequenceEqual
                // throws if the caller's Timestamp is null.
                if (!updatedTitle.Timestamp.SequenceEqual(title.Timestamp))
                {
                    throw new UpdateConflictException(typeof(CompetenceTitle), title.Id, title.Timestamp, updatedTitle.Timestamp);
                }

                // Update
                CompetenceTitleConverter.Populate(updatedTitle, title);
                context.SaveChanges();
                // Usage is checked after the save, so the returned flag reflects the committed
                // state.
                var used = context.Users.Any(user => user.CompetenceTitle.Id == title.Id);
                return CompetenceTitleConverter.ConvertLite(updatedTitle, used);
            }
        }
        public virtual void DeleteCompetenceTitle(int id)
        {
            using (var context = new Context(connectionString))
            {
               // Single throws if no title has this id, so deleting a missing title raises an
               // exception instead of doing nothing.
               var deletedTitle = context.CompetenceTitles.Single(item => item.Id == id);
               context.CompetenceTitles.Remove(deletedTitle);
               context.SaveChanges();
            }
        }
        public virtual CompetenceTitleDataContract AddCompetenceTitle(CompetenceTitleDataContract title)
        {
            using (var context = new Context(connectionString))
            {
                var createdTitle = new CompetenceTitle();
                CompetenceTitleConverter.Populate(createdTitle, title);
                // The site is looked up in this context by its id, and Single throws if that id
                // does not exist; with no site given, the title is created without this lookup.
                if(title.Site != null)
                {
                    createdTitle.Site = context.Sites.Single(item => item.Id == title.Site.Id);
                }
                context.CompetenceTitles.Add(createdTitle);
                context.SaveChanges();      // Updates createdTitle with primary key, etc.
                // The usage flag is computed from the database once the title has its generated
                // key.
                var used = context.Users.Any(user => user.CompetenceTitle.Id == createdTitle.Id);
                return CompetenceTitleConverter.ConvertLite(createdTitle, used);
            }
        }
    }
}
