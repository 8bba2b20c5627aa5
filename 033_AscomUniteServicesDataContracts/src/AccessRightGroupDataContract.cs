/*
 * Describes one access-right group as a serializable contract: its roles, server endpoint, kind
 * and custom child groups. The children are carried as the smaller
 * AccessRightGroupMiniDataContract. The GroupKind enum declared here is reused by the mini and
 * lite contracts, so all three share the same kind values.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts
{
    [DataContract]
    public class AccessRightGroupDataContract
    {
        [DataMember]
        public System.Guid Id { get; set; }

        [DataMember]
        public byte[] Timestamp { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public IEnumerable<RoleAssociationDataContract> RoleAssociations { get; set; }

        [DataMember]
        public ServerEndpointDataContract ServerEndpoint { get; set; }

        [DataMember]
        public GroupKind Kind { get; set; }

        [DataMember]
        public IEnumerable<AccessRightGroupMiniDataContract> CustomGroupChildren { get; set; }

        [DataMember]
        public string ThirdPartyGuiSectionName { get; set; }

        [DataMember]
        public int ThirdPartySortOrder { get; set; }

        /// <summary>
        /// The enum is marked as a data contract, so only values with [EnumMember] serialize; a new
        /// value without it makes serialization throw.
        /// </summary>
        [DataContract]
        public enum GroupKind
        {
            [EnumMember] Other,
            [EnumMember] Predefined,
            [EnumMember] Hidden,
            [EnumMember] License,
            [EnumMember] Custom,
            [EnumMember] ThirdParty
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
