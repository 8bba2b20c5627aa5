/*
 * A mid-sized work shift assignment that refers to the shift by id but embeds the user, team and
 * device address contracts and lists its team and role combinations.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts
{
    [DataContract]
    public class WorkShiftAssignmentSmallDataContract
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public byte[] Timestamp { get; set; }

        [DataMember]
        public int WorkShiftId { get; set; }

        [DataMember]
        public UserDataContract User { get; set; }

        [DataMember]
        public TeamDataContract Team { get; set; }

        [DataMember]
        public DeviceAddressDataContract DeviceAddress { get; set; }

        [DataMember]
        public int OwnerId { get; set; }

        /// <summary>
        /// Lacking DataMember, RtlsBadge is not serialized, so a deserialized instance has it null,
        /// while WorkShiftAssignmentDataContract does transmit its badge.
        /// </summary>
        public RtlsBadgeDataContract RtlsBadge { get; set; }

        [DataMember]
        public List<WorkShiftAssignmentTeamRoleCombinationDataContract> TeamRoleCombinations { get; set; }

        [DataMember]
        public bool? ShiftOverlapItem { get; set; }
    }
}
