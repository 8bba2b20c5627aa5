/*
 * Reports an API version and a sync version, each a plain int, along with a limitation and two
 * operation contracts. Operation and RequestOperation share one type but are separate members.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts
{
    [DataContract]
    public class ApiVersionDataContract
    {
        [DataMember]
        public int Version { get; set; }

        [DataMember]
        public LimitationDataContract Limitation { get; set; }

        [DataMember]
        public OperationDataContract Operation { get; set; }

        [DataMember]
        public int SyncVersion { get; set; }

        [DataMember]
        public OperationDataContract RequestOperation { get; set; }
    }
}
