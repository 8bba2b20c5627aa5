/*
 * Fault giving a Message, a TeamInUseReason, related messaging groups and work shifts, and a flag
 * for use in an activated shift.
 */
namespace Ascom.Unite.Services.DataContracts.ServiceFaults
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class TeamInUseServiceFault : ServiceFault
    {
        [DataMember]
        public string Message { get; set; }

        [DataMember]
        public TeamInUseReason Reason { get; set; }

        [DataMember]
        public IEnumerable<MessagingGroupDataContract> MessagingGroups { get; set; }

        [DataMember]
        public IEnumerable<WorkShiftDataContract> WorkShifts { get; set; }

        /// <summary>
        /// Reads as false whenever the sender does not set it.
        /// </summary>
        [DataMember]
        public bool TeamIsUsedInActivatedShift { get; set; }
    }
}
