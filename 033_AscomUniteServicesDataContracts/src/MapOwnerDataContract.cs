/*
 * Names a map owner and carries a Guid for its map version.
 */
namespace Ascom.Unite.Services.DataContracts
{
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    public class MapOwnerDataContract
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public Guid MapVersion { get; set; }
    }
}
