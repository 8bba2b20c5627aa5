/*
 * Entity Framework entity staging a multicast messaging group for sync. It holds a name, number
 * and call id, recipients and envelope data as strings, an import flag, and its members. It is
 * tied to a required Module.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("Platform")]
    public class SyncMulticastMessagingGroup : IAuditedEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        public string GroupName { get; set; }

        /// <summary>
        /// Recipients, roles and envelope properties are kept as strings, not as related rows.
        /// </summary>
        public string GroupRecipientIdentifiers { get; set; }

        public string GroupRecipientSerializedRoles { get; set; }

        public string MessageEnvelopeSenderIdentifier { get; set; }

        public string MessageEnvelopeSerializedApplicationProperties { get; set; }

        [Required]
        public virtual Module Module { get; set; }

        public bool IsImported { get; set; }

        public string CallId { get; set; }

        public string Description { get; set; }

        public string GroupNumber { get; set; }

        /// <summary>
        /// Starts empty; each member's required SyncMulticastMessagingGroup link holds the other
        /// side.
        /// </summary>
        public virtual ICollection<SyncMulticastMessagingGroupMember> MessagingGroupMembers { get; set; } = new HashSet<SyncMulticastMessagingGroupMember>();

        public string ModuleMessagingGroupId { get; set; }

        public string ModuleCategoryIds { get; set; }
    }
}
