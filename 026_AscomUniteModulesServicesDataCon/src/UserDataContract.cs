/*
 * Holds two users of the same type, one under "uniteCMUser" and one under "ipDectUser", either of
 * which may be null.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Modules.Services.DataContracts
{
    [DataContract]
    public class UserDataContract
    {
        [DataMember(Name = "uniteCMUser")]
        public UniteCmUserDataContract UniteCmUser { get; set; }

        [DataMember(Name = "ipDectUser")]
        public UniteCmUserDataContract IpDectUser { get; set; }
    }
}
