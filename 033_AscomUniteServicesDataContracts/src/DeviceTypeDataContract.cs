/*
 * A serializable device type keyed by a Guid. It carries a name, image bytes, four capability
 * flags, its share capabilities, a services collection, a server endpoint, a UserEdit string and
 * an input-number format.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts {
    [DataContract]
    public class DeviceTypeDataContract {
        [DataMember]
        public System.Guid Id { get; set; }

        [DataMember]
        public byte[] Timestamp { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public byte[] Image { get; set; }

        [DataMember]
        public bool VoiceCapable { get; set; }

        [DataMember]
        public bool MessageCapable { get; set; }

        [DataMember]
        public bool AlarmCapable { get; set; }

        [DataMember]
        public bool SharedCapable { get; set; }

        [DataMember]
        public IEnumerable<DeviceShareKindDataContract> ShareCapabilities { get; set; }

        [DataMember]
        public ICollection<string> Services { get; set; }

        [DataMember]
        public ServerEndpointDataContract ServerEndpoint { get; set; }

        [DataMember]
        public string UserEdit { get; set; }

        [DataMember]
        public string InputNumberFormat { get; set; }

        /// <summary>
        /// This format string and the two below it have no [DataMember], so they are not serialized
        /// and arrive null on the receiving side.
        /// </summary>
        public string UserCallIdFormat { get; set; }

        public string DeviceCallIdFormat { get; set; }

        public string SubaddressFormat { get; set; }
    }
}
