/*
 * Entity Framework entity for a host in a module's source topology, with a name, a host string, an
 * optional state and a source id.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("SourceTopology")]
    public class SourceHost : IAuditedEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        /// <summary>
        /// A host cannot be saved without its Module.
        /// </summary>
        [Required]
        public virtual Module Module { get; set; }

        public string Name { get; set; }

        public int? State { get; set; }

        public string UniqueSourceIdString { get; set; }

        public string Host { get; set; }

        public int SourceId { get; set; }
    }
}
