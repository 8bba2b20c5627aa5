/*
 * One member of a multicast messaging group, identified by a string id and call id, with an
 * integer status.
 */
namespace Ascom.Unite.Modules.Services.DataContracts
{
    using System.Runtime.Serialization;

    [DataContract]
    public class MulticastMessagingGroupMemberDataContract
    {
        [DataMember(Name = "id")]
        public string Id { get; set; }

        [DataMember(Name = "callId")]
        public string CallId { get; set; }

        [DataMember(Name = "status")]
        public int Status { get; set; }
    }
}
