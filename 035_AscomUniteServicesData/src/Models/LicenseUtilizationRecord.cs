/*
 * Records license use for a site in the Platform schema: an identifier, key and software type,
 * with the maximum allowed count beside the consumed count.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("Platform")]
    public class LicenseUtilizationRecord : IAuditedEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        public string LicenseId { get; set; }

        public string Description { get; set; }

        public int MaxCount { get; set; }

        public virtual Site Site { get; set; }

        /// <summary>
        /// Kept as its own int next to MaxCount; the model does not check it against that maximum.
        /// </summary>
        public int ConsumedCount { get; set; }

        public string LicenseKey { get; set; }

        public string SoftwareType { get; set; }
    }
}
