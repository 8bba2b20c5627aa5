/*
 * Guid-keyed template for a translation table, with name, filename, an optional owning integration
 * template and its data templates.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("EhrManagement")]
    public class EhrTranslationTableTemplate : IAuditedGuidEntity
    {
        /// <summary>
        /// Supplied by the application rather than generated by the database.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public Guid Id { get; set; }

        public string TableName { get; set; }

        public virtual EhrIntegrationTemplate EhrIntegrationTemplate { get; set; }

        public string Filename { get; set; }

        /// <summary>
        /// Starts empty, so data templates can be added to a new table template.
        /// </summary>
        public virtual ICollection<EhrTranslationDataTemplate> EhrTranslationDataTemplates { get; set; } = new HashSet<EhrTranslationDataTemplate>();
    }
}
