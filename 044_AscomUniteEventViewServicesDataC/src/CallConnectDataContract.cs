using System.Runtime.Serialization;

namespace Ascom.Unite.EventView.Services.DataContracts
{
    /// <summary>
    /// Request to connect a call between two users. Call-site ids are nullable so that a call can
    /// be made without reference to an event.
    /// </summary>
    [DataContract]
    public class CallConnectDataContract
    {
        [DataMember]
        public int CallerAmUserId { get; set; }

        [DataMember]
        public int CalleeAmUserId { get; set; }

        [DataMember]
        public int InitiatorAmUserId { get; set; }

        [DataMember]
        public int? UspId { get; set; }

        /// <summary>
        /// This value can not be used as a unique identifier. Integration Id overflows at 10 000 000 thus non-unique.
        /// </summary>
        [DataMember]
        public int? IntegrationId { get; set; }

        [DataMember]
        public string LogId { get; set; }
    }
}
