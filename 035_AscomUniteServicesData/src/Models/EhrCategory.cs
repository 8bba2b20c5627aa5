/*
 * Groups EhrElement rows under a named, described category that belongs to one required
 * EhrIntegration, and records a TemplateId Guid.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("EhrManagement")]
    public class EhrCategory : IAuditedEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        [Timestamp]
        [ConcurrencyCheck]
        public byte[] RowVersion { get; set; }

        public string Name { get; set; }

        public Guid TemplateId { get; set; }

        /// <summary>
        /// Required, so a category cannot be saved without its integration.
        /// </summary>
        [Required]
        public virtual EhrIntegration EhrIntegration { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// Empty by default, so code can add elements without a null check.
        /// </summary>
        public virtual ICollection<EhrElement> Elements { get; set; } = new HashSet<EhrElement>();
    }
}
