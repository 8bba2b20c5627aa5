/*
 * Pairs a map owner with its relational map entries.
 */
namespace Ascom.Unite.Services.DataContracts
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class MapResultDataContract
    {
        [DataMember]
        public MapOwnerDataContract MapOwner { get; set; }

        [DataMember]
        public IEnumerable<RelationalMapDataContract> Maps { get; set; }
    }
}
