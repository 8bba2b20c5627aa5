using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;

namespace Ascom.Unite.Services.DataContracts
{
    /// <summary>
    /// Contains information about a message, e.g. time stamp, from user, etc.
    /// </summary>
    [DataContract]
    public class UniteMessageDataContract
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
        /// The message title.
        /// </summary> 
        [DataMember]
        public string Title { get; set; }

        /// <summary>
        /// The message content.
        /// </summary>
        [DataMember]
        public string Message { get; set; }

        /// <summary>
        /// The sender of the message.
        /// </summary>
        [DataMember]
        public string Sender { get; set; }

        /// <summary>
        /// Message creation time, in server timezone.
        /// </summary>
        [DataMember]
        public DateTime CreationTimeServerUtc { get; set; }

        /// <summary>
        /// Message creation time, in client's (i.e. transmitter's) timezone.
        /// </summary>
        [DataMember]
        public DateTime CreationTimeClientLocal { get; set; }

        /// <summary>
        /// Tells the recipients to delete a message with the same UniteMessageIdentifier.
        /// </summary>
        [DataMember]
        public bool IsDeleteMessage { get; set; }

        /// <summary>
        /// Kind, indication and priority are typed enums here, whereas the archive item stores its
        /// kind as an int.
        /// </summary>
        [DataMember]
        public UniteMessageKindDataContract MessageKind { get; set; }

        [DataMember]
        public UniteMessageUspIndicationCodeKindDataContract IndicationKind { get; set; }

        [DataMember]
        public UniteMessagePriorityKindDataContract PriorityKind { get; set; }

        /// <summary>
        /// Priority values for the two transport sides, passed on as given.
        /// </summary>
        [DataMember]
        public int UsdPriority { get; set; }

        /// <summary>
        /// Identifier on the USP side.
        /// </summary>
        [DataMember]
        public string UspId { get; set; }

        [DataMember]
        public int UspPriority { get; set; }

        /// <summary>
        /// Gets/sets the user object of the user that sent the message.
        /// </summary>
        [DataMember]
        public UserDataContract User { get; set; }

        /// <summary>
        /// Gets/sets the list of recipients.
        /// </summary>
        [DataMember]
        public ICollection<UniteMessageRecipientDataContract> Recipients { get; set; }

        /// <summary>
        /// The site that own this message
        /// </summary>
        [DataMember]
        public SiteDataContract Site { get; set; } 
        #endregion
    }
}
