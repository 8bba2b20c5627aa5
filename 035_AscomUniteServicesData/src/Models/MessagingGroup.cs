/*
 * Describes a messaging group in the Platform schema: its required name and call id, send kind,
 * multicast data, broadcast categories, member users, related groups and owning module.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("Platform")]
    public class MessagingGroup : IAuditedEntity, IDataLinkExtension
    {
        /// <summary>
        /// Name and CallId are both required and limited to 100 characters; Description allows 200
        /// characters and may be null.
        /// </summary>
        [Required]
        [MaxLength(100)]
        public string Name { get; set; }

        [Required]
        [MaxLength(100)]
        public string CallId { get; set; }

        public string MulticastMessagingGroupNumber { get; set; }

        public bool NeedToCheckMulticastStatus { get; set; }

        [MaxLength(200)]
        public string Description { get; set; }

        public int? SettingGroupPriority { get; set; }

        public virtual ICollection<Category> BroadcastCategories { get; set; } = new HashSet<Category>();

        public int Id { get; set; }

        public string ModuleMessagingGroupId { get; set; }

        public bool PermitDiversion { get; set; }

        /// <summary>
        /// Holds MessagingGroupSendKind values: 0 for broadcast, 1 for multicast, 2 for sequential
        /// and 3 for settings, plus the parallel paging value taken from the data contract.
        /// </summary>
        public int SendKind { get; set; }

        [Timestamp]
        [ConcurrencyCheck]
        public byte[] Timestamp { get; set; }

        public virtual ICollection<MessagingGroupUser> MessagingGroupUsers { get; set; } = new HashSet<MessagingGroupUser>();

        public virtual ICollection<RelatedMessagingGroup> RelatedMessagingGroups { get; set; } = new HashSet<RelatedMessagingGroup>();

        public virtual Module Module { get; set; }
    }
}
