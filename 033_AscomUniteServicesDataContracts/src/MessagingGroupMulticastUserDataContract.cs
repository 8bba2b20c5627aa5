/*
 * Multicast status of one user in one messaging group, tied to both by id, along with the module's
 * member id and status id.
 */
namespace Ascom.Unite.Services.DataContracts
{
    using System.Runtime.Serialization;

    [DataContract]
    public class MessagingGroupMulticastUserDataContract
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public int MessagingGroupId { get; set; }

        [DataMember]
        public int UserId { get; set; }

        [DataMember]
        public string ModuleMessagingGroupMemberId { get; set; }

        [DataMember]
        public MessagingGroupMulticastStatusKindDataContract MulticastStatusKind { get; set; }

        [DataMember]
        public int MulticastModuleStatusId { get; set; }

        /// <summary>
        /// Kept as a string, so the contract does not parse or check the time format.
        /// </summary>
        [DataMember]
        public string MulticastStatusTimestamp { get; set; }
    }
}
