/*
 * Entity Framework entity for a badge with an address and a badge id. It belongs to a required
 * Site and optionally to a User and an Organization.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("Platform")]
    public class RtlsBadge : IAuditedEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        [Timestamp]
        [ConcurrencyCheck]
        public byte[] Timestamp { get; set; }

        public string Address { get; set; }

        public virtual User User { get; set; }

        public virtual Organization Organization { get; set; }

        /// <summary>
        /// Only the Site link is required, so a badge may exist with no User or Organization.
        /// </summary>
        [Required]
        public virtual Site Site { get; set; }

        public string BadgeId { get; set; }
    }
}
