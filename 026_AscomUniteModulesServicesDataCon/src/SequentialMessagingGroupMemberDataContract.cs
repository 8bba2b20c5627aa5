/*
 * Sequential group member holding only a string id and call id; unlike the multicast member it has
 * no status field.
 */
namespace Ascom.Unite.Modules.Services.DataContracts
{
    using System.Runtime.Serialization;

    [DataContract]
    public class SequentialMessagingGroupMemberDataContract
    {
        [DataMember(Name = "id")]
        public string Id { get; set; }

        [DataMember(Name = "callId")]
        public string CallId { get; set; }
    }
}
