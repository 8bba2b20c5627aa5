/*
 * An event assignment in StaffAllocation: a named, described entry with order, type and priority
 * values. It is linked to a required Event and Integration, an optional IntegrationTemplate, and
 * the EventCondition rows in Conditions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("StaffAllocation")]
    public class EventAssignment : IAuditedEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        public string Name { get; set; }

        public int AssignmentOrder { get; set; }

        public int AssignmentType { get; set; }

        [Required]
        public virtual Event Event { get; set; }

        [Required]
        public virtual Integration Integration { get; set; }

        public Guid TemplateId { get; set; }

        public string Description { get; set; }

        public int EventPriority { get; set; }

        public int ModuleEventAssignmentId { get; set; }

        /// <summary>
        /// Stored in a column named RowStamp; the store changes it on each write, and a stale value
        /// makes the update fail.
        /// </summary>
        [Timestamp]
        [ConcurrencyCheck]
        [Column("RowStamp")]
        public byte[] Timestamp { get; set; }

        /// <summary>
        /// EventCondition has no navigation back to this class, so this collection alone defines
        /// that link.
        /// </summary>
        public virtual ICollection<EventCondition> Conditions { get; set; } = new HashSet<EventCondition>();

        public virtual IntegrationTemplate IntegrationTemplate { get; set; }
    }
}
