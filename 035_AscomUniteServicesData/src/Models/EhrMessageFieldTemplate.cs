/*
 * Template version of EhrMessageField, keyed by an application-supplied Guid, with the same tree
 * structure and flags and an optional owning EhrIntegrationTemplate.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("EhrManagement")]
    public class EhrMessageFieldTemplate : IAuditedGuidEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public Guid Id { get; set; }

        /// <summary>
        /// Row version maintained by the store; an update made with a stale value fails as a
        /// concurrency conflict.
        /// </summary>
        [Timestamp]
        [ConcurrencyCheck]
        public byte[] RowVersion { get; set; }

        public string Name { get; set; }

        public string Value { get; set; }

        public bool Interest { get; set; }

        public bool IsSegment { get; set; }

        /// <summary>
        /// Nullable Guid key for Parent; null means a root field, and a template's Children are
        /// those whose ParentId equals its Id.
        /// </summary>
        public Guid? ParentId { get; set; }

        public virtual EhrMessageFieldTemplate Parent { get; set; }

        public virtual EhrIntegrationTemplate EhrIntegrationTemplate { get; set; }

        public virtual ICollection<EhrMessageFieldTemplate> Children { get; set; } = new HashSet<EhrMessageFieldTemplate>();

        public string Description { get; set; }

        public bool IsOptional { get; set; }

        public bool IsRepeating { get; set; }
    }
}
