/*
 * A serializable integration driver: an int id and a Guid external id, creation and last-update
 * times, a name, the integration kind and version, the id of its integration, and its settings.
 * Every member is a [DataMember], so each is sent.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts { 
    [DataContract]
    public class DriverDataContract {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public byte[] Timestamp { get; set; }

        [DataMember]
        public Guid ExternalId { get; set; }

        [DataMember]
        public DateTime Created { get; set; }

        [DataMember]
        public DateTime LastUpdate { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public IntegrationKindDataContract IntegrationKind { get; set; }

        [DataMember]
        public string Version { get; set; }

        [DataMember]
        public int IntegrationId { get; set; }

        [DataMember]
        public ICollection<SettingDataContract> Settings { get; set; }
    }
}
