/*
 * Entity Framework entity for an event read from a module's source topology. It holds the source's
 * own ids and text, plus links to source locations and organizations.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("SourceTopology")]
    public class SourceEvent : IAuditedEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        public int SourceEventId { get; set; }

        public string SourceEventInstanceItemId { get; set; }

        public string VersionNumber { get; set; }

        [Required]
        public virtual Module Module { get; set; }

        public string Description { get; set; }

        public string EventString { get; set; }

        public int SourceId { get; set; }

        /// <summary>
        /// SourceLocation and SourceOrganization each carry an Events collection pointing back
        /// here, and both collections start empty on a new event.
        /// </summary>
        public virtual ICollection<SourceLocation> Locations { get; set; } = new HashSet<SourceLocation>();

        public virtual ICollection<SourceOrganization> Organizations { get; set; } = new HashSet<SourceOrganization>();
    }
}
