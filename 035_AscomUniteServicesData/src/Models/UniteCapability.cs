/*
 * Platform-schema entity holding a Capability link, a settings string, module key values, and the
 * set of interfaces that point back to it through their required UniteCapability.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("Platform")]
    public class UniteCapability : IAuditedEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        /// <summary>
        /// Row version checked on every update, so saving over a row changed since it was read
        /// fails instead of overwriting it.
        /// </summary>
        [Timestamp]
        [ConcurrencyCheck]
        public byte[] RowVersion { get; set; }

        public string Settings { get; set; }

        public virtual Capability Capability { get; set; }

        public string ModuleKeyFile { get; set; }

        public string ModuleKey { get; set; }

        public virtual ICollection<UniteCapabilityInterface> Interfaces { get; set; } = new HashSet<UniteCapabilityInterface>();
    }
}
