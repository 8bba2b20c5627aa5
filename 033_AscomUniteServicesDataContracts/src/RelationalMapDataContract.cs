/*
 * Maps an identifier on one side to a remote identifier, with its map kind, owner and
 * organization.
 */
namespace Ascom.Unite.Services.DataContracts
{
    using System.Runtime.Serialization;

    [DataContract]
    public class RelationalMapDataContract
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string AscomId { get; set; }

        [DataMember]
        public string RemoteId { get; set; }

        [DataMember]
        public MapKind Kind { get; set; }

        [DataMember]
        public MapOwnerDataContract Owner { get; set; }

        [DataMember]
        public OrganizationDataContract Organization { get; set; }
    }
}
