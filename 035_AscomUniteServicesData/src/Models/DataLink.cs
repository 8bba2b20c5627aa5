/*
 * Joins a required Application to another platform object, such as a user, location, event,
 * message template or integration, through optional navigations. It also carries a foreign id
 * string, an object type string and a LinkKind value, under a database-generated key.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("Platform")]
    public class DataLink : IAuditedEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        /// <summary>
        /// Required, so a link saved without an application fails. Every other navigation in this
        /// class may be null.
        /// </summary>
        [Required]
        public virtual Application Application { get; set; }

        public virtual AssignmentArea AssignmentArea { get; set; }

        public virtual DeviceAddress DeviceAddress { get; set; }

        public virtual EventKind EventKind { get; set; }

        public virtual Location Location { get; set; }

        public virtual MessagingGroup MessagingGroup { get; set; }

        public virtual Organization Organization { get; set; }

        public virtual User User { get; set; }

        public virtual Integration Integration { get; set; }

        public virtual Event Event { get; set; }

        public string ForeignId { get; set; }

        public string ForeignObjectType { get; set; }

        public virtual MessageTemplate MessageTemplate { get; set; }

        /// <summary>
        /// Mapped to a column named RowVersion. The store changes it on each write, and a stale
        /// value makes the update fail as a concurrency conflict.
        /// </summary>
        [Timestamp]
        [ConcurrencyCheck]
        [Column("RowVersion")]
        public byte[] Timestamp { get; set; }

        public DataLinkKindEnum LinkKind { get; set; }
    }
}
