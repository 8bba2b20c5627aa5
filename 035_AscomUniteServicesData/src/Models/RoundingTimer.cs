/*
 * Entity Framework entity for a rounding timer template. It holds timing numbers, a priority,
 * flags and optional links to an Organization and a SourceRole, guarded by a row version.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("Platform")]
    public class RoundingTimer : IAuditedEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        [Timestamp]
        [ConcurrencyCheck]
        public byte[] RowVersion { get; set; }

        public int Interval { get; set; }

        public int IntervalSetPoint { get; set; }

        public int Duration { get; set; }

        public int OnDelay { get; set; }

        /// <summary>
        /// Type is a short, so it maps to a smaller integer column than the other numeric fields.
        /// </summary>
        public short Type { get; set; }

        /// <summary>
        /// Unlike the other numbers, State is nullable, so a timer can be stored with no state.
        /// </summary>
        public int? State { get; set; }

        public bool Active { get; set; }

        public bool AllLocations { get; set; }

        public bool ResetOnPresence { get; set; }

        public int Prio { get; set; }

        public string Reason { get; set; }

        public bool IsDefault { get; set; }

        public virtual Organization Organization { get; set; }

        public virtual SourceRole Role { get; set; }

        public int Minutes { get; set; }
    }
}
