using System.Runtime.Serialization;

namespace Ascom.Unite.EventView.Services.DataContracts
{
    /// <summary>
    /// Delivery confirmation for an event; UspSeqNo identifies which update of the event was
    /// delivered.
    /// </summary>
    [DataContract]
    public class DeliveredEventDataContract
    {
        [DataMember]
        public int UspId { get; set; }

        /// <summary>
        /// This value can not be used as a unique identifier. Integration Id overflows at 10 000 000 thus non-unique.
        /// </summary>
        [DataMember]
        public int IntegrationId { get; set; }

        [DataMember]
        public uint UspSeqNo { get; set; }
    }
}
