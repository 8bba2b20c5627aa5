/*
 * Serializable broadcast messaging group with a string id, call id, description and the interface
 * ids it is linked to.
 */
namespace Ascom.Unite.Modules.Services.DataContracts
{
    using System.Runtime.Serialization;

    [DataContract]
    public class BroadcastMessagingGroupDataContract
    {
        [DataMember(Name = "id")]
        public string Id { get; set; }

        [DataMember(Name = "callId")]
        public string CallId { get; set; }

        [DataMember(Name = "description")]
        public string Description { get; set; }

        /// <summary>
        /// Array under the singular wire name interfaceId; it stays null when the member is absent.
        /// </summary>
        [DataMember(Name = "interfaceId")]
        public string[] InterfaceId { get; set; }
    }
}
