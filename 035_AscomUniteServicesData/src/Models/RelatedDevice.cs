/*
 * Entity Framework entity for a device taken from a module's source topology, tied to a required
 * Module and to source locations.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("SourceTopology")]
    public class RelatedDevice : IAuditedEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        public int RelatedDeviceId { get; set; }

        public string ModuleId { get; set; }

        /// <summary>
        /// A device cannot be saved without its Module.
        /// </summary>
        [Required]
        public virtual Module Module { get; set; }

        public virtual SourceLocation SourceLocation { get; set; }

        public string Description { get; set; }

        public int SourceId { get; set; }

        /// <summary>
        /// Starts as an empty set, so covering locations can be added without a null check.
        /// </summary>
        public virtual ICollection<SourceLocation> CoveringLocIds { get; set; } = new HashSet<SourceLocation>();
    }
}
