/*
 * One entry of an EHR translation table, with key, data, value and translation strings, default
 * flags, a description and a comment. It is tied to a required table and an optional integration,
 * under a database-generated key.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("EhrManagement")]
    public class EhrTranslationData : IAuditedEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        [Timestamp]
        [ConcurrencyCheck]
        public byte[] RowVersion { get; set; }

        public string Key { get; set; }

        public string Data { get; set; }

        public bool IsDefault { get; set; }

        public string Description { get; set; }

        public Guid TemplateId { get; set; }

        public virtual EhrIntegration EhrIntegration { get; set; }

        /// <summary>
        /// Required, so an entry saved without its translation table fails, while the
        /// EhrIntegration link above may be null.
        /// </summary>
        [Required]
        public virtual EhrTranslationTable EhrTranslationTable { get; set; }

        public string Comment { get; set; }

        public bool Default { get; set; }

        public string Translation { get; set; }

        public string Value { get; set; }
    }
}
