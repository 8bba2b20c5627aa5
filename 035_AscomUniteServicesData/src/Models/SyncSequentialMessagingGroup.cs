/*
 * Entity Framework entity staging a sequential messaging group for sync. It holds a name, call id,
 * description and envelope strings, flags for unread checking, diversion and import, and its
 * members. It is tied to a required Module.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("Platform")]
    public class SyncSequentialMessagingGroup : IAuditedEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        public string GroupName { get; set; }

        public string MessageEnvelopeSenderIdentifier { get; set; }

        public string MessageEnvelopeSerializedApplicationProperties { get; set; }

        public bool GroupReliablyCheckUnreadMessages { get; set; }

        [Required]
        public virtual Module Module { get; set; }

        public bool IsImported { get; set; }

        public string CallId { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// Starts empty; each member's required SyncSequentialMessagingGroup link holds the other
        /// side.
        /// </summary>
        public virtual ICollection<SyncSequentialMessagingGroupMember> MessagingGroupMembers { get; set; } = new HashSet<SyncSequentialMessagingGroupMember>();

        public string ModuleMessagingGroupId { get; set; }

        /// <summary>
        /// Unlike the multicast group, this one has a PermitDiversion flag and no GroupNumber or
        /// ModuleCategoryIds.
        /// </summary>
        public bool PermitDiversion { get; set; }
    }
}
