/*
 * Serializable request naming an event record by id and sequence number, plus the operator, the
 * integration id and a free-text reminder comment; it holds no logic.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.EventView.Services.DataContracts
{
    [DataContract]
    public class AcceptorReminderRequestDataContract
    {
        [DataMember]
        public int EventRecordId { get; set; }

        [DataMember]
        public uint EventRecordSequenceNumber { get; set; }

        [DataMember]
        public int OperatorId { get; set; }

        [DataMember]
        public int IntegrationId { get; set; }

        [DataMember]
        public string ReminderComment { get; set; }
    }
}
