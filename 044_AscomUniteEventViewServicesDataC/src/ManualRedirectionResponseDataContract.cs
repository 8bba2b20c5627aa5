/*
 * Answers a manual redirection request with whether it was accepted, keyed by event record and
 * integration id but without the sequence number.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.EventView.Services.DataContracts
{
    [DataContract]
    public class ManualRedirectionResponseDataContract
    {
        [DataMember]
        public int EventRecordId { get; set; }

        [DataMember]
        public int IntegrationId { get; set; }

        [DataMember]
        public bool Accepted { get; set; }
    }
}
