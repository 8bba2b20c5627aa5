/*
 * Serializable reply that pairs an event record id and integration id with a flag saying whether
 * the reminder was accepted.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.EventView.Services.DataContracts
{
    [DataContract]
    public class AcceptorReminderResponseDataContract
    {
        [DataMember]
        public int EventRecordId { get; set; }

        [DataMember]
        public int IntegrationId { get; set; }

        [DataMember]
        public bool Accepted { get; set; }
    }
}
