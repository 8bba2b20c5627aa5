/*
 * Fault adding a single CallId string to the inherited handling instance id.
 */
namespace Ascom.Unite.Services.DataContracts.ServiceFaults
{
    using System.Runtime.Serialization;

    [DataContract]
    public class CallIdOccupiedByDeviceAddressServiceFault : ServiceFault
    {
        [DataMember]
        public string CallId { get; set; }
    }
}
