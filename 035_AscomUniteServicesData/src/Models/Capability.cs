/*
 * EF entity in the Platform schema for a capability that links a module to module API, module
 * information, IP-DECT capability and Unite capability entries, with a row-version concurrency
 * token.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("Platform")]
    public class Capability : IAuditedEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        /// <summary>
        /// Concurrency token: EF checks it on update and delete and fails if the row changed after
        /// it was read.
        /// </summary>
        [Timestamp]
        [ConcurrencyCheck]
        public byte[] RowVersion { get; set; }

        public virtual Module Module { get; set; }

        public virtual ModuleApi ModuleApi { get; set; }

        public virtual ModuleInformation ModuleInformation { get; set; }

        public virtual IpDectCapability IpDectCapability { get; set; }

        public virtual UniteCapability UniteCapability { get; set; }
    }
}
