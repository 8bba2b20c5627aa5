/*
 * Entity Framework entity for a location in a module's source topology. It holds the source's
 * numeric and string ids, parent ids, a type and flags. It links to a host, events, organizations
 * and related devices.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("SourceTopology")]
    public class SourceLocation : IAuditedEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        /// <summary>
        /// ParentSourceLocationId and ParentSourceId are plain numbers. This class has no
        /// navigation to a parent SourceLocation, so the parent has to be looked up by value.
        /// </summary>
        public int ParentSourceLocationId { get; set; }

        public int SourceLocationId { get; set; }

        public int SourceLocationItemId { get; set; }

        public string SourceLocationInstanceItemId { get; set; }

        public string VersionNumber { get; set; }

        [Required]
        public virtual Module Module { get; set; }

        public virtual SourceHost Host { get; set; }

        public int SwingLocationId { get; set; }

        public bool SupportServiceTask { get; set; }

        public string Description { get; set; }

        public virtual ICollection<SourceEvent> Events { get; set; } = new HashSet<SourceEvent>();

        public string LocationString { get; set; }

        public int ParentSourceId { get; set; }

        public int SourceId { get; set; }

        public int Type { get; set; }

        public virtual ICollection<SourceOrganization> Organizations { get; set; } = new HashSet<SourceOrganization>();

        /// <summary>
        /// All three collections start empty, so a new location can take events, organizations and
        /// devices without null checks.
        /// </summary>
        public virtual ICollection<RelatedDevice> RelatedDevices { get; set; } = new HashSet<RelatedDevice>();
    }
}
