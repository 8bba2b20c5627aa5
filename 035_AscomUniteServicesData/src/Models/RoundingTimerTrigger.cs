/*
 * Entity Framework entity giving an optional time and day-list strings for a required
 * RoundingTimer template over a set of locations.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("Platform")]
    public class RoundingTimerTrigger : IAuditedEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        public DateTime? Time { get; set; }

        public string DaysOfWeek { get; set; }

        public string DaysOfMonth { get; set; }

        /// <summary>
        /// A trigger cannot be saved without its template.
        /// </summary>
        [Required]
        public virtual RoundingTimer Template { get; set; }

        /// <summary>
        /// Starts empty, so a new trigger covers no locations until some are added.
        /// </summary>
        public virtual ICollection<Location> Locations { get; set; } = new HashSet<Location>();
    }
}
