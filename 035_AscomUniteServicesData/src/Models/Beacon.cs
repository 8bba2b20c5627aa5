/*
 * EF entity in the Platform schema for a beacon, identified by an external string and placed under
 * a parent location.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("Platform")]
    public class Beacon : IAuditedEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        /// <summary>
        /// Concurrency token under the name ConcurrencyStamp; a stale value makes an update or
        /// delete throw a concurrency exception.
        /// </summary>
        [Timestamp]
        [ConcurrencyCheck]
        public byte[] ConcurrencyStamp { get; set; }

        [Required]
        [MaxLength(40)]
        public string ExternalIdentifier { get; set; }

        [Required]
        public virtual Location ParentLocation { get; set; }
    }
}
