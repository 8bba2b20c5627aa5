/*
 * Fault giving a Message and a DeviceAddressInUseReason, together with messaging groups, work
 * shifts, procedures, active assignment areas and a user tied to the address.
 */
namespace Ascom.Unite.Services.DataContracts.ServiceFaults
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class DeviceAddressInUseServiceFault : ServiceFault
    {
        [DataMember]
        public string Message { get; set; }

        /// <summary>
        /// Reads as None when the sender leaves it unset, since None is the enum's zero value.
        /// </summary>
        [DataMember]
        public DeviceAddressInUseReason Reason { get; set; }

        [DataMember]
        public IEnumerable<MessagingGroupDataContract> MessagingGroups { get; set; }

        [DataMember]
        public IEnumerable<WorkShiftDataContract> WorkShifts { get; set; }

        [DataMember]
        public IEnumerable<CatchNetProcedureDataContract> CatchNetProcedures { get; set; }

        [DataMember]
        public IEnumerable<AssignmentAreaDataContract> AssignmentAreasWhereActive { get; set; }

        /// <summary>
        /// A single user rather than a list; being a reference it can be null.
        /// </summary>
        [DataMember]
        public UserDataContract User { get; set; }
    }
}
