/*
 * The root of an Ehr configuration: message fields and categories under one integration.
 * IsReference = true makes the serializer write each instance once and refer back to it, so
 * repeated references arrive as one shared object.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts {
    [DataContract(IsReference = true)]
    public class EhrIntegrationDataContract : IDataContract, IDataExtension {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public byte[] Timestamp { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public IEnumerable<MessageFieldDataContract> MessageFields { get; set; }

        [DataMember]
        public IEnumerable<EhrCategoryDataContract> EhrCategories { get; set; }

        [DataMember]
        public IntegrationDataContract Integration { get; set; }
    }
}
