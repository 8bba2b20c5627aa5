using System.Runtime.Serialization;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.EventView.Services.DataContracts
{
    /// <summary>
    /// Request to clear an event, carrying the operator who cleared it.
    /// </summary>
    [DataContract]
    public class ClearDataContract
    {
        /// <summary>
        /// This value can not be used as a unique identifier. Integration Id overflows at 10 000 000 thus non-unique.
        /// </summary>
        [DataMember]
        public int IntegrationId { get; set; }

        [DataMember]
        public int UspId { get; set; }

        [DataMember]
        public string LogId { get; set; }

        [DataMember]
        public int LocationId { get; set; }

        [DataMember]
        public UserDataContract OperatorUser { get; set; }
    }
}
