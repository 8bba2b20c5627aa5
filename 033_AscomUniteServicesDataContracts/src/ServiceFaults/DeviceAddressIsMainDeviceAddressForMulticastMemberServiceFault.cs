/*
 * Fault whose only added data is a collection of MessagingGroupDataContract items.
 */
namespace Ascom.Unite.Services.DataContracts.ServiceFaults
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class DeviceAddressIsMainDeviceAddressForMulticastMemberServiceFault : ServiceFault
    {
        [DataMember]
        public IEnumerable<MessagingGroupDataContract> MessagingGroups { get; set; }
    }
}
