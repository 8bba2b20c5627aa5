/*
 * Fault carrying an Address string and an integer MessageCode beside the handling instance id.
 */
namespace Ascom.Unite.Services.DataContracts.ServiceFaults
{
    using System.Runtime.Serialization;

    [DataContract]
    public class EventManagerCommunicationServiceFault : ServiceFault
    {
        [DataMember]
        public string Address { get; set; }

        [DataMember]
        public int MessageCode { get; set; }
    }
}
