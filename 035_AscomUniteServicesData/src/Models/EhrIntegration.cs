/*
 * Root of one EHR integration's configuration: a name, port and description, a required link to an
 * Integration and an optional template. It also holds collections of the categories, elements,
 * message fields and translation tables that belong to it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("EhrManagement")]
    public class EhrIntegration : IAuditedEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        [Timestamp]
        [ConcurrencyCheck]
        public byte[] RowVersion { get; set; }

        public string SafName { get; set; }

        public int Port { get; set; }

        public virtual EhrIntegrationTemplate Template { get; set; }

        /// <summary>
        /// Required, so saving an EHR integration without its Integration fails.
        /// </summary>
        [Required]
        public virtual Integration Integration { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// Each child collection starts empty, and each child type carries its own EhrIntegration
        /// navigation back to this row.
        /// </summary>
        public virtual ICollection<EhrCategory> EhrCategories { get; set; } = new HashSet<EhrCategory>();

        public virtual ICollection<EhrElement> EhrElements { get; set; } = new HashSet<EhrElement>();

        public virtual ICollection<EhrMessageField> EhrMessageFields { get; set; } = new HashSet<EhrMessageField>();

        public virtual ICollection<EhrTranslationTable> EhrTranslationTables { get; set; } = new HashSet<EhrTranslationTable>();
    }
}
