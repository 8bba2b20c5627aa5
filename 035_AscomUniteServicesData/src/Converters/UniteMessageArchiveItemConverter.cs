/*
 * Maps message archive entries between the Models.UniteMessageArchiveItem entity and its contract.
 * Convert copies the flat sender, recipient and delivery fields. When the linked recipient user,
 * sender user and site are not null, it also converts them through
 * UserConverter.ConvertWithThumbnail and SiteConverter.Convert. Populate copies back only the flat
 * fields.
 */
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Services.Data.Converters
{
    internal static class UniteMessageArchiveItemConverter
    {
        /// <summary>
        /// A null item is not checked and fails with NullReferenceException when Id is read.
        /// </summary>
        public static UniteMessageArchiveItemDataContract Convert(this Models.UniteMessageArchiveItem item)
        {
            // The separate name, initials, username and call id fields are copied alongside the
            // linked users, so the contract still has sender and recipient text when RecipientUser
            // or SenderUser is null.
            return new UniteMessageArchiveItemDataContract
            {
                Id = item.Id,
                CreationTimeClientLocal = item.CreationTimeClientLocal,
                CreationTimeServerUtc = item.CreationTimeServerUtc,
                IsDeleteMessage = item.IsDeleteMessage,
                Message = item.Message,
                MessageKind = item.MessageKind,
                PriorityKind = item.PriorityKind,
                Recipient = item.Recipient,
                RecipientCallId = item.RecipientCallId,
                RecipientUserInitials = item.RecipientUserInitials,
                RecipientUser = item.RecipientUser != null ? UserConverter.ConvertWithThumbnail(item.RecipientUser) : null,
                RecipientUserFirstname = item.RecipientUserFirstname,
                RecipientUserLastname = item.RecipientUserLastname,
                RecipientUserUsername = item.RecipientUserUsername,
                Sender = item.Sender,
                SenderUser = item.SenderUser != null ? UserConverter.ConvertWithThumbnail(item.SenderUser) : null,
                SenderUserCallId = item.SenderUserCallId,
                SenderUserInitials = item.SenderUserInitials,
                SenderUserFirstname = item.SenderUserFirstname,
                SenderUserLastname = item.SenderUserLastname,
                SenderUserUsername = item.SenderUserUsername,
                Site = item.Site != null ? SiteConverter.Convert(item.Site) : null,
                Title = item.Title,
                UniteMessageId = item.UniteMessageId,
                UniteMessageStatusKind = item.UniteMessageStatusKind,
                UnsHost = item.UnsHost,
                UsdPriority = item.UsdPriority,
                UsdResponseCode = item.UsdResponseCode,
                UsdResponseReceivedServerUtc = item.UsdResponseReceivedServerUtc,
                UspId = item.UspId,
                UspIndicationCode = item.UspIndicationCode,
                UspPriority = item.UspPriority
            };
        }

        /// <summary>
        /// The entity's Id, RecipientUser, SenderUser and Site are not assigned, so those links
        /// stay as they were on the target.
        /// </summary>
        public static void Populate(this Models.UniteMessageArchiveItem target, UniteMessageArchiveItemDataContract source)
        {
            target.CreationTimeClientLocal = source.CreationTimeClientLocal;
            target.CreationTimeServerUtc = source.CreationTimeServerUtc;
            target.IsDeleteMessage = source.IsDeleteMessage;
            target.Message = source.Message;
            target.MessageKind = source.MessageKind;
            target.PriorityKind = source.PriorityKind;
            target.Recipient = source.Recipient;
            target.RecipientCallId = source.RecipientCallId;
            target.RecipientUserInitials = source.RecipientUserInitials;
            target.RecipientUserFirstname = source.RecipientUserFirstname;
            target.RecipientUserLastname = source.RecipientUserLastname;
            target.RecipientUserUsername = source.RecipientUserUsername;
            target.Sender = source.Sender;
            target.SenderUserCallId = source.SenderUserCallId;
            target.SenderUserInitials = source.SenderUserInitials;
            target.SenderUserFirstname = source.SenderUserFirstname;
            target.SenderUserLastname = source.SenderUserLastname;
            target.SenderUserUsername = source.SenderUserUsername;
            target.Title = source.Title;
            // UniteMessageId and the status kind are overwritten as well, so the target takes the
            // contract's message identity and status.
            target.UniteMessageId = source.UniteMessageId;
            target.UniteMessageStatusKind = source.UniteMessageStatusKind;
            target.UnsHost = source.UnsHost;
            // The Usd and Usp delivery fields, including UsdResponseReceivedServerUtc, are copied
            // exactly as the contract holds them.
            target.UsdPriority = source.UsdPriority;
            target.UsdResponseCode = source.UsdResponseCode;
            target.UsdResponseReceivedServerUtc = source.UsdResponseReceivedServerUtc;
            target.UspId = source.UspId;
            target.UspIndicationCode = source.UspIndicationCode;
            target.UspPriority = source.UspPriority;
        }
    }
}
