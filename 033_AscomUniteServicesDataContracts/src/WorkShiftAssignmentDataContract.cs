/*
 * Links a work shift to a user, a team, a device address and a badge, with an owner id and an
 * optional overlap flag. The related objects are embedded as whole contracts rather than
 * referenced by id.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts
{
    [DataContract]
    public class WorkShiftAssignmentDataContract
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public byte[] Timestamp { get; set; }

        [DataMember]
        public WorkShiftDataContract WorkShift { get; set; }

        /// <summary>
        /// The nested user is serialized in full, so each assignment carries the complete user
        /// record with all its collections.
        /// </summary>
        [DataMember]
        public UserDataContract User { get; set; }

        [DataMember]
        public TeamDataContract Team { get; set; }

        [DataMember]
        public DeviceAddressDataContract DeviceAddress { get; set; }

        [DataMember]
        public int OwnerId { get; set; }

        [DataMember]
        public RtlsBadgeDataContract RtlsBadge { get; set; }

        [DataMember]
        public bool? ShiftOverlapItem { get; set; }

        /// <summary>
        /// Parts of related objects that are null are left empty.
        /// </summary>
        public override string ToString() => $"Id:{Id}, User:{User?.Id}, DeviceAddress:{DeviceAddress?.Id}, Team:{Team?.Name}, WorkShift:{WorkShift?.Id}, Badge: {RtlsBadge?.Id}";
    }
}
