/*
 * EF entity in the Platform schema for a competence title of a site, with a name, a short
 * abbreviation, an optional level and the users who hold it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("Platform")]
    public class CompetenceTitle : IAuditedEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        /// <summary>
        /// The row-version concurrency token is the Version property. The separate Timestamp
        /// property below is plain bytes with no concurrency role.
        /// </summary>
        [Timestamp]
        [ConcurrencyCheck]
        public byte[] Version { get; set; }

        [MaxLength(50)]
        public string Name { get; set; }

        [MaxLength(5)]
        public string Abbreviation { get; set; }

        [Required]
        public virtual Site Site { get; set; }

        public int? Level { get; set; }

        public byte[]? Timestamp { get; set; }

        public virtual ICollection<User> Users { get; set; } = new HashSet<User>();
    }
}
