/*
 * A named translation table of one required EhrIntegration, holding a filename, an ActionType
 * Guid, a TemplateId, its TranslationData entries and the EhrMapping rows that use it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("EhrManagement")]
    public class EhrTranslationTable : IAuditedEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        [Timestamp]
        [ConcurrencyCheck]
        public byte[] RowVersion { get; set; }

        public string TableName { get; set; }

        public Guid ActionType { get; set; }

        /// <summary>
        /// Required, so a table saved without its integration fails.
        /// </summary>
        [Required]
        public virtual EhrIntegration EhrIntegration { get; set; }

        public string Filename { get; set; }

        public Guid TemplateId { get; set; }

        /// <summary>
        /// Both collections start empty, and entries and mappings refer back through their own
        /// EhrTranslationTable navigation.
        /// </summary>
        public virtual ICollection<EhrTranslationData> TranslationData { get; set; } = new HashSet<EhrTranslationData>();

        public virtual ICollection<EhrMapping> Mappings { get; set; } = new HashSet<EhrMapping>();
    }
}
