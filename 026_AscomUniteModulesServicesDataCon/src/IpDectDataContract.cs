/*
 * Holds a module's IP-DECT settings: a PBX protocol number, broadcast, multicast and primary
 * flags, and an optional secondary address and relation block, both null when absent.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Modules.Services.DataContracts
{
    [DataContract]
    public class IpDectDataContract
    {
        [DataMember(Name = "pbxProt")]
        public int PbxProtocol { get; set; }

        [DataMember(Name = "broadcast")]
        public bool Broadcast { get; set; }

        [DataMember(Name = "multicast")]
        public bool Multicast { get; set; }

        [DataMember(Name = "primary")]
        public bool Primary { get; set; }

        [DataMember(Name = "secondaryIpAddr", IsRequired = false)]
        public string SecondaryIpAddress { get; set; }

        [DataMember(Name = "relations", IsRequired = false)]
        public RelationDataContract Relation { get; set; }
    }
}
