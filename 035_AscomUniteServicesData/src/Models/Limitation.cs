/*
 * Holds numeric limits in the Platform schema, tied to an API version. They include license counts
 * for access points and alarm transmitters, per-room and per-gateway caps, and maximum numbers of
 * users, locations, levels, assignments and group members.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("Platform")]
    public class Limitation : IAuditedEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        /// <summary>
        /// A rowversion under the name RowVersion; updates and deletes carry it as a concurrency
        /// check, so a stale save fails.
        /// </summary>
        [Timestamp]
        [ConcurrencyCheck]
        public byte[] RowVersion { get; set; }

        public int AccessLicenseCount { get; set; }

        public int AccessPointLicenseCount { get; set; }

        public int AccessPointPerGateway { get; set; }

        public int AccessPointPerLocation { get; set; }

        public int AccessPointPerRoom { get; set; }

        public int AlarmTransmitterLicenseCount { get; set; }

        public int AlarmTransmitterPerRoom { get; set; }

        public virtual ApiVersion ApiVersion { get; set; }

        /// <summary>
        /// MaxNoMembersInSeqGroup and MaxNoSeqGroupMembers, like the two multicast limits below,
        /// are separate columns whose names differ only in word order; neither is derived from the
        /// other.
        /// </summary>
        public int MaxNoMembersInSeqGroup { get; set; }

        public int MaxNoSeqGroupMembers { get; set; }

        public int MaxNoMembersInMcastGroup { get; set; }

        public int MaxNoMcastGroupMembers { get; set; }

        public int MaxNoRtlsUsers { get; set; }

        public int MaxNoIpDectUsers { get; set; }

        public int MaxNoAssignments { get; set; }

        public int MaxNoDataBytes { get; set; }

        public int MaxNoEventElements { get; set; }

        public int MaxNoLevels { get; set; }

        public int MaxNoLocations { get; set; }

        public int MaxNoRoomConfigurations { get; set; }

        public int MaxNoUsers { get; set; }
    }
}
