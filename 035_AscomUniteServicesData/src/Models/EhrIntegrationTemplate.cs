/*
 * Guid-keyed template for an EHR integration, holding a name and description plus collections of
 * category, element, mapping, translation table and message field templates.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("EhrManagement")]
    public class EhrIntegrationTemplate : IAuditedGuidEntity
    {
        /// <summary>
        /// The application assigns this value, and the database does not generate it.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public Guid Id { get; set; }

        public string SafName { get; set; }

        /// <summary>
        /// All template collections start empty, so children can be attached to a new template
        /// before it is saved.
        /// </summary>
        public virtual ICollection<EhrCategoryTemplate> EhrCategoryTemplates { get; set; } = new HashSet<EhrCategoryTemplate>();

        public virtual ICollection<EhrElementTemplate> EhrElementTemplates { get; set; } = new HashSet<EhrElementTemplate>();

        public virtual ICollection<EhrMappingTemplate> EhrMappingTemplates { get; set; } = new HashSet<EhrMappingTemplate>();

        public virtual ICollection<EhrTranslationTableTemplate> EhrTranslationTableTemplates { get; set; } = new HashSet<EhrTranslationTableTemplate>();

        public virtual ICollection<EhrMessageFieldTemplate> EhrMessageFieldTemplate { get; set; } = new HashSet<EhrMessageFieldTemplate>();

        /// <summary>
        /// The property is named Timestamp but is stored in the RowVersion column; stale updates
        /// fail as concurrency conflicts.
        /// </summary>
        [Timestamp]
        [ConcurrencyCheck]
        [Column("RowVersion")]
        public byte[] Timestamp { get; set; }

        public string Description { get; set; }
    }
}
