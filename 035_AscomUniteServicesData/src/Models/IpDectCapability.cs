/*
 * Keeps the IP-DECT settings of a capability in the Platform schema: configuration flags,
 * broadcast and multicast support, the PBX protocol, a related entity, a primary flag and a
 * secondary IP address.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("Platform")]
    public class IpDectCapability : IAuditedEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        /// <summary>
        /// Here the concurrency token is named RowVersion rather than Timestamp; EF checks it on
        /// update and delete just as it does for the Timestamp properties.
        /// </summary>
        [Timestamp]
        [ConcurrencyCheck]
        public byte[] RowVersion { get; set; }

        public int Type { get; set; }

        public bool PhoneConfig { get; set; }

        public bool WallpaperConfig { get; set; }

        public bool ProfileConfig { get; set; }

        public string Image { get; set; }

        public virtual Capability Capability { get; set; }

        public bool Broadcast { get; set; }

        public bool Multicast { get; set; }

        public int PbxProtocol { get; set; }

        public virtual Relation Relation { get; set; }

        public bool Primary { get; set; }

        public string SecondaryIpAddress { get; set; }
    }
}
