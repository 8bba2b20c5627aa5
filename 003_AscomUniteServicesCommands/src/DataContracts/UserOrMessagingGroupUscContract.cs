/*
 * Wraps one group member as two references, one for a user and one for a nested messaging group.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.DataContracts
{
    [DataContract]
    public class UserOrMessagingGroupUscContract
    {
        [DataMember]
        public UserUscContract User { get; set; }

        [DataMember]
        public MessagingGroupUscContract MessagingGroup { get; set; }
    }
}
