/*
 * Maps a uniteId to an externalId, both integers, under its own record Id; the wire name Id is
 * capitalized, unlike the id used by the other contracts, and must stay that way to match.
 */
namespace Ascom.Unite.Modules.Services.DataContracts
{
    using System.Runtime.Serialization;

    [DataContract]
    public class LocationMapDataContract
    {
        [DataMember(Name = "Id")]
        public int Id { get; set; }

        [DataMember(Name = "uniteId")]
        public int UniteId { get; set; }

        [DataMember(Name = "externalId")]
        public int ExternalId { get; set; }
    }
}
