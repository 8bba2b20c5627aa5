/*
 * Describes a beacon by its external identifier and the location it belongs to, with an id and
 * byte-array timestamp.
 */
using System.Runtime.Serialization;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Services.Commands.DataContracts
{
    [DataContract]
    public class BeaconContract : IDataContract
    {
        [DataMember]
        public int Id { get; set; }
        [DataMember]
        public byte[] Timestamp { get; set; }
        [DataMember]
        public string ExternalIdentifier { get; set; }
        [DataMember]
        public int ParentLocationId { get; set; }
    }
}
