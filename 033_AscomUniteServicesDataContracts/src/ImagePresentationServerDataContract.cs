/*
 * Serializable data contract describing one image presentation server: an integer Id, a byte-array
 * Timestamp, its address, version string and version date, and a collection of setting contracts.
 */
namespace Ascom.Unite.Services.DataContracts
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class ImagePresentationServerDataContract
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public byte[] Timestamp { get; set; }

        [DataMember]
        public string Address { get; set; }

        [DataMember]
        public string Version { get; set; }

        [DataMember]
        public DateTime VersionDate { get; set; }

        [DataMember]
        public ICollection<SettingDataContract> Settings { get; set; }
    }
}
