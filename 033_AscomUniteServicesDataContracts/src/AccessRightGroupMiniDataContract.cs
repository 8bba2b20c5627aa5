/*
 * Smallest access-right group shape: an id, a name and a kind typed as the full contract's
 * GroupKind. ToString returns Name, which is null until it is set.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts
{
    [DataContract]
    public class AccessRightGroupMiniDataContract
    {
        [DataMember]
        public System.Guid Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public AccessRightGroupDataContract.GroupKind Kind { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
