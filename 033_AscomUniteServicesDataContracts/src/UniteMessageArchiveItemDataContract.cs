/*
 * Flattens one archived message and one of its recipients into a single row: message text and
 * times, sender and recipient names, delivery status codes, and the related users, site and server
 * endpoint.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts
{
    /// <summary>
    /// Meant to be returned by ArchiveService.FindMessages, where each message is associated with one UserRecipient or GroupRecipient.
    /// </summary>
    [DataContract]
    public class UniteMessageArchiveItemDataContract
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public DateTime CreationTimeServerUtc { get; set; }

        [DataMember]
        public DateTime CreationTimeClientLocal { get; set; }

        [DataMember]
        public bool IsDeleteMessage { get; set; }

        [DataMember]
        public string Message { get; set; }

        /// <summary>
        /// A plain int here, unlike the UniteMessageKindDataContract-typed member on
        /// UniteMessageDataContract; UniteMessageStatusKind below is an int in the same way.
        /// </summary>
        [DataMember]
        public int MessageKind { get; set; }

        /// <summary>
        /// PriorityKind, both Username members, UnsHost, UspIndicationCode, UsdPriority and
        /// UspPriority have no DataMember, so the data contract serializer skips them and a
        /// receiver sees 0 or null.
        /// </summary>
        public int PriorityKind { get; set; }

        [DataMember]
        public string Recipient { get; set; }

        [DataMember]
        public string RecipientCallId { get; set; }

        [DataMember]
        public string RecipientUserInitials { get; set; }

        [DataMember]
        public string RecipientUserLastname { get; set; }

        [DataMember]
        public string RecipientUserFirstname { get; set; }

        public string RecipientUserUsername { get; set; }

        [DataMember]
        public string Sender { get; set; }

        [DataMember]
        public string SenderUserCallId { get; set; }

        [DataMember]
        public string SenderUserInitials { get; set; }

        [DataMember]
        public string SenderUserLastname { get; set; }

        [DataMember]
        public string SenderUserFirstname { get; set; }

        public string SenderUserUsername { get; set; }

        [DataMember]
        public string Title { get; set; }

        [DataMember]
        public int UniteMessageId { get; set; }

        [DataMember]
        public int UniteMessageStatusKind { get; set; }

        public string UnsHost { get; set; }

        [DataMember]
        public int UsdResponseCode { get; set; }

        /// <summary>
        /// Non-nullable, so this member cannot itself mark a recipient that has not responded.
        /// </summary>
        [DataMember]
        public DateTime UsdResponseReceivedServerUtc { get; set; }

        public int UspIndicationCode { get; set; }

        public int UsdPriority { get; set; }

        [DataMember]
        public string UspId { get; set; }

        public int UspPriority { get; set; }

        /// <summary>
        /// Full user objects alongside the flattened name fields; nothing here keeps the two in
        /// step.
        /// </summary>
        [DataMember]
        public UserDataContract RecipientUser { get; set; }

        [DataMember]
        public UserDataContract SenderUser { get; set; }

        [DataMember]
        public SiteDataContract Site { get; set; }

        [DataMember]
        public ServerEndpointDataContract ServerEndpoint { get; set; }
    }
}
