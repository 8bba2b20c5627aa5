using System;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;

namespace Ascom.Unite.Services.DataContracts
{
    /// <summary>
    /// Describes the state of the UniteMessageRecipient.
    /// This is used when searching by UniteMessage and also Recipient
    /// </summary>
    [DataContract]
    public class UniteMessageRecipientDataContract 
    {
        #region Properties

        /// <summary>
        /// Database id.
        /// </summary>
        [DataMember]
        public int Id { get; set; }

        /// <summary> 
        /// Database concurrency handling. 
        /// </summary>
        [DataMember]
        public byte[] Timestamp { get; set; }

        /// <summary>
        /// The call id of the recipient, for synced user this is the SipUserId otherwise it is the same as Recipient.
        /// </summary> 
        [DataMember]
        public string CallId { get; set; }

        /// <summary>
        /// The recipient address as given. CallId may differ from it for synced users.
        /// </summary>
        [DataMember]
        public string Recipient { get; set; }

        /// <summary>
        /// Delivery state of the message at this recipient.
        /// </summary>
        [DataMember]
        public UniteMessageStatusKindDataContract UniteMessageStatusKind { get; set; }

        /// <summary>
        /// Back-reference to the parent message, whose Recipients list contains this object, so the
        /// serializer has to be set up to keep object references or it will loop.
        /// </summary>
        [DataMember]
        public UniteMessageDataContract UniteMessage { get; set; }

        /// <summary>
        /// Response code from the delivery side, with its receive time in UTC.
        /// </summary>
        [DataMember]
        public int UsdResponseCode { get; set; }

        [DataMember]
        public DateTime UsdResponseReceivedServerUtc { get; set; }

        /// <summary>
        /// No DataMember, so UnsHost is never serialized.
        /// </summary>
        public string UnsHost { get; set; }

        /// <summary>
        /// The recipient user, when the recipient is a known user.
        /// </summary>
        [DataMember]
        public UserDataContract User { get; set; }

        /// <summary>
        /// The string contains the Id of the SIP-server the message is sent via
        /// </summary>
        [DataMember]
        public string SentAsapRequest { get; set; }  
        #endregion    
    }
}
