/*
 * Full sequential messaging group: a header with the group settings and a content array of
 * members, in the same shape as the multicast complete contract.
 */
namespace Ascom.Unite.Modules.Services.DataContracts
{
    using System.Runtime.Serialization;

    [DataContract]
    public class SequentialMessagingGroupCompleteDataContract
    {
        [DataMember(Name = "header")]
        public SequentialMessagingGroupHeadDataContract Header { get; set; }

        [DataMember(Name = "content")]
        public SequentialMessagingGroupMemberDataContract[] Content { get; set; }
    }
}
