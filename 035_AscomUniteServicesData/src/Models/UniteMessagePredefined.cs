/*
 * Platform-schema entity for a predefined message: a required code, a required description of up
 * to 1000 characters, optional info text, and the organizations it belongs to.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("Platform")]
    public class UniteMessagePredefined : IAuditedEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        [Timestamp]
        [ConcurrencyCheck]
        public byte[] RowVersion { get; set; }

        [Required]
        public string Code { get; set; }

        [Required]
        [MaxLength(1000)]
        public string Description { get; set; }

        public string Info { get; set; }

        /// <summary>
        /// Starts empty so organizations can be added to a new instance without a null check.
        /// </summary>
        public virtual ICollection<Organization> Organizations { get; set; } = new HashSet<Organization>();
    }
}
