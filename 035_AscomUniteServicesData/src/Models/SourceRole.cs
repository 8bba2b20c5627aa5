/*
 * Entity Framework entity for a role in a module's source topology. It has an order, name, need,
 * level and description, and is tied to a required Module and to source organizations.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("SourceTopology")]
    public class SourceRole : IAuditedEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        public int Order { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Need is a plain int, not a link to SourceNeed.
        /// </summary>
        public int Need { get; set; }

        [Required]
        public virtual Module Module { get; set; }

        public string Description { get; set; }

        public int Level { get; set; }

        public virtual ICollection<SourceOrganization> Organizations { get; set; } = new HashSet<SourceOrganization>();

        public int SourceId { get; set; }
    }
}
