/*
 * A flattened work shift assignment that refers to shift, user, team, device address and badge by
 * id. It carries its team and role combinations as nested contracts, a Guid assignments version,
 * and the same nullable user and device share fields as the user assignment lite contract.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts
{
    [DataContract]
    public class WorkShiftAssignmentLiteDataContract
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public byte[] Timestamp { get; set; }

        [DataMember]
        public int WorkShiftId { get; set; }

        [DataMember]
        public int UserId { get; set; }

        [DataMember]
        public int TeamId { get; set; }

        [DataMember]
        public int DeviceAddressId { get; set; }

        [DataMember]
        public int OwnerId { get; set; }

        /// <summary>
        /// Null means no badge, unlike the plain int ids, which read 0 when unset.
        /// </summary>
        [DataMember]
        public int? RtlsBadgeId { get; set; }

        [DataMember]
        public Guid UserAssignmentsVersion { get; set; }

        [DataMember]
        public bool? UserIsHidden { get; set; }

        [DataMember]
        public int? RealUserId { get; set; }

        [DataMember]
        public int? MessagingUserId { get; set; }

        [DataMember]
        public DeviceShareKindDataContract? DeviceShareKind { get; set; }

        /// <summary>
        /// Null when the sender omits it; no initializer supplies an empty sequence.
        /// </summary>
        [DataMember]
        public IEnumerable<WorkShiftAssignmentTeamRoleCombinationDataContract> TeamRoleCombinations { get; set; }

        [DataMember]
        public bool ShiftOverlapItem { get; set; }
    }
}
