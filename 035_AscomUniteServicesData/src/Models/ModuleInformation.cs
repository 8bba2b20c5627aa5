/*
 * Describes a module's identity in the Platform schema: names, icons, options form, state, brand
 * and hardware kinds, host and MAC address, module kind, and software name and version.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("Platform")]
    public class ModuleInformation : IAuditedEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        [Timestamp]
        [ConcurrencyCheck]
        public byte[] RowVersion { get; set; }

        public int ClientType { get; set; }

        public string DisplayName { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public string Icon { get; set; }

        public string IconDark { get; set; }

        public string OptionsForm { get; set; }

        public int State { get; set; }

        public virtual Capability Capability { get; set; }

        public int BrandKind { get; set; }

        public int HardwareKind { get; set; }

        public string HostName { get; set; }

        public string MacAddress { get; set; }

        /// <summary>
        /// ModuleExtensions.GetKind reads this through Module.Capability.ModuleInformation and
        /// returns 0 when the capability or this record is missing, so 0 also stands for "no
        /// information". Constants such as ModuleKind.EhrSync are stored here.
        /// </summary>
        public int ModuleKind { get; set; }

        public string SoftwareName { get; set; }

        public string SoftwareVersion { get; set; }
    }
}
