/*
 * Platform-schema entity naming one interface and its type for a UniteCapability.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("Platform")]
    public class UniteCapabilityInterface : IAuditedEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        [Timestamp]
        [ConcurrencyCheck]
        public byte[] RowVersion { get; set; }

        public string Type { get; set; }

        /// <summary>
        /// Required, so an interface cannot be saved without its owning capability; this is the
        /// other end of UniteCapability.Interfaces.
        /// </summary>
        [Required]
        public virtual UniteCapability UniteCapability { get; set; }

        public string Interface { get; set; }
    }
}
