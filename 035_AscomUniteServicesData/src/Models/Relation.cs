/*
 * Entity Framework entity describing a link from a source module to a target module, each named by
 * name and type strings. It also has an optional IpDectCapability and four address strings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("Platform")]
    public class Relation : IAuditedEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        [Timestamp]
        [ConcurrencyCheck]
        public byte[] RowVersion { get; set; }

        public string SourceModuleName { get; set; }

        public string SourceModuleType { get; set; }

        public string TargetModuleName { get; set; }

        public string TargetModuleType { get; set; }

        public virtual IpDectCapability IpDectCapability { get; set; }

        /// <summary>
        /// The four address fields are free strings, and nothing in this class checks their format.
        /// </summary>
        public string DeviceManagementIpAddressFp { get; set; }

        public string DeviceManagementIpAddressPp { get; set; }

        public string RemoteIpAddress { get; set; }

        public string SmsIpAddress { get; set; }
    }
}
