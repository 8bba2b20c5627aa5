/*
 * Full multicast messaging group: a header that describes the group and a content array that holds
 * its members.
 */
namespace Ascom.Unite.Modules.Services.DataContracts
{
    using System.Runtime.Serialization;

    [DataContract]
    public class MulticastMessagingGroupCompleteDataContract
    {
        [DataMember(Name = "header")]
        public MulticastMessagingGroupHeadDataContract Header { get; set; }

        [DataMember(Name = "content")]
        public MulticastMessagingGroupMemberDataContract[] Content { get; set; }
    }
}
