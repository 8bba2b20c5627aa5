/*
 * Tracks a synchronization run of a module in the Platform schema: its action, kind, state,
 * progress counts, result text, sync id, and the ids of the users who created and modified it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("Platform")]
    public class ModuleSynchronization : IAuditedEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        /// <summary>
        /// StartDate and EndDate are ints, not DateTime values, so any date arithmetic needs a
        /// conversion that the model does not define.
        /// </summary>
        public int StartDate { get; set; }

        public int EndDate { get; set; }

        public int CreatedById { get; set; }

        public int ModifiedById { get; set; }

        public string Details { get; set; }

        [Required]
        public virtual Module Module { get; set; }

        public int Action { get; set; }

        public int CurrentCount { get; set; }

        public int Kind { get; set; }

        public string ResultDescription { get; set; }

        public int State { get; set; }

        public string SyncId { get; set; }

        /// <summary>
        /// The property is named Timestamp but is mapped to a column called RowVersion; EF uses it
        /// as the concurrency token.
        /// </summary>
        [Timestamp]
        [ConcurrencyCheck]
        [Column("RowVersion")]
        public byte[] Timestamp { get; set; }

        public int TotalCount { get; set; }
    }
}
