/*
 * Template version of an EHR translation entry with the same strings and flags. It is keyed by an
 * application-supplied Guid and linked optionally to a translation table template and an
 * integration template.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("EhrManagement")]
    public class EhrTranslationDataTemplate : IAuditedGuidEntity
    {
        /// <summary>
        /// The database does not generate this Guid, so each new entry needs it set before insert.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public Guid Id { get; set; }

        public string Key { get; set; }

        public string Data { get; set; }

        public bool IsDefault { get; set; }

        public string Description { get; set; }

        public virtual EhrIntegrationTemplate EhrIntegrationTemplate { get; set; }

        public virtual EhrTranslationTableTemplate EhrTranslationTableTemplate { get; set; }

        public string Comment { get; set; }

        public bool Default { get; set; }

        public string Translation { get; set; }

        public string Value { get; set; }
    }
}
