/*
 * Flat archive record for a message. It carries the message fields of UniteMessage (kind,
 * priorities, title, creation times, Usp fields) and the per-recipient fields of
 * UniteMessageRecipient (status kind, Usd response code and time, UnsHost, call ID). Sender and
 * recipient names are also held as plain strings beside the optional User links. The message is
 * referenced only through the UniteMessageId integer, with no navigation property. There is no
 * row-version column, so updates to an archive row are not concurrency checked.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("Platform")]
    public class UniteMessageArchiveItem : IAuditedEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        public DateTime LastModifyDateTime { get; set; }

        public DateTime CreateDateTime { get; set; }

        public string DeltaJsonData { get; set; }

        public int Target { get; set; }

        public int MessageStatus { get; set; }

        [MaxLength(300)]
        public string AccessType { get; set; }

        /// <summary>
        /// Limited to 100 characters here, while UniteMessage.Message has no limit, so a longer
        /// message text does not fit this column as it stands.
        /// </summary>
        [MaxLength(100)]
        public string Message { get; set; }

        public string WhenSend { get; set; }

        [MaxLength(100)]
        public string RuleName { get; set; }

        [MaxLength(100)]
        public string VariableName { get; set; }

        /// <summary>
        /// Description allows 64 characters, much shorter than Title, which allows 1000.
        /// </summary>
        [MaxLength(64)]
        public string Description { get; set; }

        [MaxLength(300)]
        public string BLOBJsonPath { get; set; }

        [MaxLength(100)]
        public string ModelName { get; set; }

        public string CollectImageFileRelativePath { get; set; }

        [MaxLength(100)]
        public string SenderName { get; set; }

        [MaxLength(100)]
        public string RecipientName { get; set; }

        [MaxLength(64)]
        public string DeviceId { get; set; }

        [MaxLength(300)]
        public string DeviceAddress { get; set; }

        public int CopyMessageStatus { get; set; }

        public int UniteSignalR { get; set; }

        public string FileConflictStatus { get; set; }

        public int AppState { get; set; }

        public DateTime ArchiveDateTime { get; set; }

        public int FileStatus { get; set; }

        public int RetryCount { get; set; }

        public string ErrorMessage { get; set; }

        public int Priority { get; set; }

        public virtual User RecipientUser { get; set; }

        public virtual User SenderUser { get; set; }

        public virtual Site Site { get; set; }

        public bool IsDeleteMessage { get; set; }

        [MaxLength(1000)]
        public string Title { get; set; }

        public DateTime CreationTimeClientLocal { get; set; }

        public DateTime CreationTimeServerUtc { get; set; }

        public int MessageKind { get; set; }

        public int PriorityKind { get; set; }

        public string Recipient { get; set; }

        public string RecipientCallId { get; set; }

        public string RecipientUserFirstname { get; set; }

        public string RecipientUserInitials { get; set; }

        public string RecipientUserLastname { get; set; }

        public string RecipientUserUsername { get; set; }

        public string Sender { get; set; }

        public string SenderUserCallId { get; set; }

        public string SenderUserFirstname { get; set; }

        public string SenderUserInitials { get; set; }

        public string SenderUserLastname { get; set; }

        public string SenderUserUsername { get; set; }

        /// <summary>
        /// A plain integer, not a foreign key: deleting or changing the UniteMessage leaves this
        /// value as it was.
        /// </summary>
        public int UniteMessageId { get; set; }

        public int UniteMessageStatusKind { get; set; }

        public string UnsHost { get; set; }

        public int UsdPriority { get; set; }

        public int UsdResponseCode { get; set; }

        public DateTime UsdResponseReceivedServerUtc { get; set; }

        public string UspId { get; set; }

        public int UspIndicationCode { get; set; }

        public int UspPriority { get; set; }
    }
}
