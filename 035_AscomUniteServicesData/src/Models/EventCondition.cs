/*
 * One condition on an event: type, filter, operator, comparison, and an event element id and
 * value, with an optional Integration and a TemplateId.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("StaffAllocation")]
    public class EventCondition : IAuditedEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        public int ConditionType { get; set; }

        public string Filter { get; set; }

        public int FilterOperator { get; set; }

        public virtual Integration Integration { get; set; }

        public Guid TemplateId { get; set; }

        public int Comparison { get; set; }

        public int EventElementId { get; set; }

        public string EventElementValue { get; set; }

        /// <summary>
        /// Mapped to the RowStamp column, as in EventAssignment; updates that carry a stale value
        /// fail as concurrency conflicts.
        /// </summary>
        [Timestamp]
        [ConcurrencyCheck]
        [Column("RowStamp")]
        public byte[] Timestamp { get; set; }
    }
}
