/*
 * Lists, for a module capability in the Platform schema, the API versions supported in each
 * feature area. The areas run from assignments and messaging groups through IP-DECT, licensing and
 * locations to translation and users.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("Platform")]
    public class ModuleApi : IAuditedEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        /// <summary>
        /// A rowversion that guards concurrent saves: the database changes it on each write, and EF
        /// fails any save whose copy no longer matches.
        /// </summary>
        [Timestamp]
        [ConcurrencyCheck]
        public byte[] RowVersion { get; set; }

        public virtual Capability Capability { get; set; }

        /// <summary>
        /// Every collection from here down holds ApiVersion, and EF maps each one as its own
        /// relationship, so the collection an ApiVersion sits in marks the area it applies to. Each
        /// collection starts empty, so versions can be added to a new ModuleApi without a null
        /// check.
        /// </summary>
        public virtual ICollection<ApiVersion> Assignment { get; set; } = new HashSet<ApiVersion>();

        public virtual ICollection<ApiVersion> BroadcastMessagingGroup { get; set; } = new HashSet<ApiVersion>();

        public virtual ICollection<ApiVersion> Connection { get; set; } = new HashSet<ApiVersion>();

        public virtual ICollection<ApiVersion> Event { get; set; } = new HashSet<ApiVersion>();

        public virtual ICollection<ApiVersion> EventElement { get; set; } = new HashSet<ApiVersion>();

        public virtual ICollection<ApiVersion> Integration { get; set; } = new HashSet<ApiVersion>();

        public virtual ICollection<ApiVersion> IntegrationEngine { get; set; } = new HashSet<ApiVersion>();

        public virtual ICollection<ApiVersion> Interface { get; set; } = new HashSet<ApiVersion>();

        public virtual ICollection<ApiVersion> IpDect { get; set; } = new HashSet<ApiVersion>();

        public virtual ICollection<ApiVersion> Licensing { get; set; } = new HashSet<ApiVersion>();

        public virtual ICollection<ApiVersion> Location { get; set; } = new HashSet<ApiVersion>();

        public virtual ICollection<ApiVersion> LocationMap { get; set; } = new HashSet<ApiVersion>();

        /// <summary>
        /// Broadcast, multicast and sequential messaging groups each have their own collection,
        /// matching the first three MessagingGroupSendKind values.
        /// </summary>
        public virtual ICollection<ApiVersion> MulticastMessagingGroup { get; set; } = new HashSet<ApiVersion>();

        public virtual ICollection<ApiVersion> NumberPlan { get; set; } = new HashSet<ApiVersion>();

        public virtual ICollection<ApiVersion> RoomConfiguration { get; set; } = new HashSet<ApiVersion>();

        public virtual ICollection<ApiVersion> RtlsUser { get; set; } = new HashSet<ApiVersion>();

        public virtual ICollection<ApiVersion> SequentialMessagingGroup { get; set; } = new HashSet<ApiVersion>();

        public virtual ICollection<ApiVersion> ServiceTask { get; set; } = new HashSet<ApiVersion>();

        public virtual ICollection<ApiVersion> SourceTopology { get; set; } = new HashSet<ApiVersion>();

        public virtual ICollection<ApiVersion> Synchronization { get; set; } = new HashSet<ApiVersion>();

        public virtual ICollection<ApiVersion> Translation { get; set; } = new HashSet<ApiVersion>();

        public virtual ICollection<ApiVersion> User { get; set; } = new HashSet<ApiVersion>();
    }
}
