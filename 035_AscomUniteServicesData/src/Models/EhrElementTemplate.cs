/*
 * Template form of EhrElement, with the same element settings arranged as a tree through ParentId,
 * Parent and Children. It is keyed by an application-supplied Guid and linked optionally to a
 * category template and an integration template.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("EhrManagement")]
    public class EhrElementTemplate : IAuditedGuidEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public Guid Id { get; set; }

        public string ElementId { get; set; }

        public string Value { get; set; }

        public bool LimitationEndPointSecurity { get; set; }

        public bool IsSecured { get; set; }

        public string LimitationPolicy { get; set; }

        /// <summary>
        /// Nullable Guid foreign key for Parent by naming convention; null means a root template
        /// element.
        /// </summary>
        public Guid? ParentId { get; set; }

        public virtual EhrElementTemplate Parent { get; set; }

        public int MinimumResponseTime { get; set; }

        public Guid ElementTypeId { get; set; }

        public bool IsConnector { get; set; }

        /// <summary>
        /// Unlike in EhrElement, neither this category nor the integration template is marked
        /// Required, so a template element may be saved without them.
        /// </summary>
        public virtual EhrCategoryTemplate EhrCategory { get; set; }

        public virtual EhrIntegrationTemplate EhrIntegrationTemplate { get; set; }

        public bool Required { get; set; }

        public int Comparison { get; set; }

        public string Criteria { get; set; }

        public virtual ICollection<EhrElementTemplate> Children { get; set; } = new HashSet<EhrElementTemplate>();

        public string DisplayName { get; set; }

        public bool IsAttribute { get; set; }

        public bool Mandatory { get; set; }

        public int Order { get; set; }

        public string ProtocolName { get; set; }

        public string RepeatingSegment { get; set; }

        public bool VisibleInUi { get; set; }
    }
}
