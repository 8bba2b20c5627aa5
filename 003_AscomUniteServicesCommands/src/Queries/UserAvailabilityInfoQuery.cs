/*
 * Serializable query for one user's availability details. The constructor fills only UserId, while
 * UusId, Service, NumberAddress, Ip and ModuleKind stay at their defaults (0, null or the enum's
 * zero value) until set through their properties.
 */
using System.Runtime.Serialization;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Services.Commands.Queries
{
    [DataContract]
    public class UserAvailabilityInfoQuery : Query
    {
        public UserAvailabilityInfoQuery(int userId)
        {
            UserId = userId;
        }

        [DataMember]
        public int UserId { get; set; }

        [DataMember]
        public int UusId { get; set; }

        [DataMember]
        public string Service { get; set; }

        [DataMember]
        public string NumberAddress { get; set; }

        [DataMember]
        public string Ip { get; set; }

        [DataMember]
        public ModuleTypeDataContract ModuleKind { get; set; }
    }
}
