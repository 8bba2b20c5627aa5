/*
 * Pairs a device type with a category under its own int id, with sharing, share-kind and
 * informational details.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts {
    [DataContract]
    public class DeviceTypeWithCategoryDataContract {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public byte[] Timestamp { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public bool IsShared { get; set; }

        [DataMember]
        public DeviceShareKindDataContract ShareKind { get; set; }

        [DataMember]
        public CategoryDataContract Category { get; set; }

        [DataMember]
        public bool IsInformational { get; set; }

        [DataMember]
        public DeviceTypeDataContract DeviceType { get; set; }

        /// <summary>
        /// Not a data member, so it is never sent and reads false after deserialization.
        /// </summary>
        public bool HasDeviceAddresses { get; set; }
    }
}
