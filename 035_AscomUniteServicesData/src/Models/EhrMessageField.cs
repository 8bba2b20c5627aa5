/*
 * One node in an integration's message-field tree, holding name, value and description plus flags
 * for interest, segment, optional and repeating. ParentId, Parent and Children build the tree, and
 * every field belongs to a required EhrIntegration.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("EhrManagement")]
    public class EhrMessageField : IAuditedEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        [Timestamp]
        [ConcurrencyCheck]
        public byte[] RowVersion { get; set; }

        public string Name { get; set; }

        public string Value { get; set; }

        public bool Interest { get; set; }

        public bool IsSegment { get; set; }

        /// <summary>
        /// Foreign key for Parent by naming convention; null means a top-level field.
        /// </summary>
        public int? ParentId { get; set; }

        public virtual EhrMessageField Parent { get; set; }

        public Guid TemplateId { get; set; }

        /// <summary>
        /// Required, so saving a field without its integration fails.
        /// </summary>
        [Required]
        public virtual EhrIntegration EhrIntegration { get; set; }

        public virtual ICollection<EhrMessageField> Children { get; set; } = new HashSet<EhrMessageField>();

        public string Description { get; set; }

        public bool IsOptional { get; set; }

        public bool IsRepeating { get; set; }
    }
}
