/*
 * Header of a multicast messaging group; like the broadcast group contract it has id, callId,
 * description and interfaceId, plus a groupNumber string.
 */
namespace Ascom.Unite.Modules.Services.DataContracts
{
    using System.Runtime.Serialization;

    [DataContract]
    public class MulticastMessagingGroupHeadDataContract
    {
        [DataMember(Name = "id")]
        public string Id { get; set; }

        [DataMember(Name = "callId")]
        public string CallId { get; set; }

        [DataMember(Name = "groupNumber")]
        public string GroupNumber { get; set; }

        [DataMember(Name = "description")]
        public string Description { get; set; }

        [DataMember(Name = "interfaceId")]
        public string[] InterfaceId { get; set; }
    }
}
