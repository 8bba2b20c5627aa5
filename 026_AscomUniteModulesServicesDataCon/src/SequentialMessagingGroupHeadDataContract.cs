/*
 * Header of a sequential messaging group with id, call id and description; unlike the multicast
 * header it has a permitDiversion flag and no interface ids or group number.
 */
namespace Ascom.Unite.Modules.Services.DataContracts
{
    using System.Runtime.Serialization;

    [DataContract]
    public class SequentialMessagingGroupHeadDataContract
    {
        [DataMember(Name = "id")]
        public string Id { get; set; }

        [DataMember(Name = "callId")]
        public string CallId { get; set; }

        [DataMember(Name = "description")]
        public string Description { get; set; }

        [DataMember(Name = "permitDiversion")]
        public bool PermitDiversion { get; set; }
    }
}
