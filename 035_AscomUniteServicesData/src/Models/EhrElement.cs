/*
 * One node in a tree of EHR elements that belongs to a category and an integration. It carries
 * protocol and display names, a value, ordering, security and limitation settings, comparison
 * criteria, flags, and the mappings that use it. Parent and Children form the tree, while
 * ElementTypeId and TemplateId are plain Guids with no navigation here.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("EhrManagement")]
    public class EhrElement : IAuditedEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        [Timestamp]
        [ConcurrencyCheck]
        public byte[] RowVersion { get; set; }

        public string ElementId { get; set; }

        public string Value { get; set; }

        public bool LimitationEndPointSecurity { get; set; }

        public bool IsSecured { get; set; }

        public string LimitationPolicy { get; set; }

        /// <summary>
        /// Foreign key for Parent by naming convention; null marks a top-level element, and an
        /// element whose ParentId is 5 appears in the Children of element 5.
        /// </summary>
        public int? ParentId { get; set; }

        public virtual EhrElement Parent { get; set; }

        public int MinimumResponseTime { get; set; }

        public Guid ElementTypeId { get; set; }

        public bool IsConnector { get; set; }

        /// <summary>
        /// This category and the integration below are both required, so an element saved without
        /// either one fails.
        /// </summary>
        [Required]
        public virtual EhrCategory EhrCategory { get; set; }

        [Required]
        public virtual EhrIntegration EhrIntegration { get; set; }

        public bool Required { get; set; }

        public int Comparison { get; set; }

        public string Criteria { get; set; }

        public string DisplayName { get; set; }

        public virtual ICollection<EhrMapping> EhrMappings { get; set; } = new HashSet<EhrMapping>();

        public bool IsAttribute { get; set; }

        public bool Mandatory { get; set; }

        public int Order { get; set; }

        public string ProtocolName { get; set; }

        public string RepeatingSegment { get; set; }

        public bool VisibleInUi { get; set; }

        public virtual ICollection<EhrElement> Children { get; set; } = new HashSet<EhrElement>();

        public Guid TemplateId { get; set; }
    }
}
