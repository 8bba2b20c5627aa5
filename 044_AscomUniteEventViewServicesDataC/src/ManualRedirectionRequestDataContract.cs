/*
 * Asks for an event record to be redirected manually; the record is named by its id and unsigned
 * sequence number, along with the operator and integration ids.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.EventView.Services.DataContracts
{
    [DataContract]
    public class ManualRedirectionRequestDataContract
    {
        [DataMember]
        public int EventRecordId { get; set; }

        [DataMember]
        public uint EventRecordSequenceNumber { get; set; }

        [DataMember]
        public int OperatorId { get; set; }

        [DataMember]
        public int IntegrationId { get; set; }
    }
}
