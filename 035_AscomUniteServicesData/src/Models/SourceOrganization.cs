/*
 * Entity Framework entity for an organization in a module's source topology, grouping its events,
 * locations, needs and roles. Each of those four types holds an Organizations collection pointing
 * back to it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("SourceTopology")]
    public class SourceOrganization : IAuditedEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        public int SourceOrganizationId { get; set; }

        public string SourceOrganizationInstanceItemId { get; set; }

        /// <summary>
        /// An organization cannot be saved without its Module.
        /// </summary>
        [Required]
        public virtual Module Module { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// All four collections start empty on a new instance.
        /// </summary>
        public virtual ICollection<SourceEvent> Events { get; set; } = new HashSet<SourceEvent>();

        public virtual ICollection<SourceLocation> Locations { get; set; } = new HashSet<SourceLocation>();

        public int SourceId { get; set; }

        public virtual ICollection<SourceNeed> Needs { get; set; } = new HashSet<SourceNeed>();

        public virtual ICollection<SourceRole> Roles { get; set; } = new HashSet<SourceRole>();
    }
}
