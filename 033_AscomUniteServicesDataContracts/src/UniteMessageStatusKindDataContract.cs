namespace Ascom.Unite.Services.DataContracts
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Possible statuses for a message.
    /// </summary>
    [DataContract]
    public enum UniteMessageStatusKindDataContract
    {
        /// <summary>
        /// Unite message has not been sent yet.
        /// </summary>
        [EnumMember]
        Unsent,

        /// <summary>
        /// Unite message send success but no other change detected yet.
        /// </summary>
        [EnumMember]
        SendSuccess,

        /// <summary>
        /// Unite message accepted.
        /// </summary>
        [EnumMember]
        Accepted,

        /// <summary>
        /// Unite message rejected.
        /// </summary>
        [EnumMember]
        Rejected,

        /// <summary>
        /// Unite message is sending.
        /// </summary>
        [EnumMember]
        Sending,

        /// <summary>
        /// Unite message send failed.
        /// </summary>
        [EnumMember]
        SendFailed = 10,

        [EnumMember]
        Sent = SendSuccess,

        [EnumMember]
        Failed = SendFailed,

        [EnumMember]
        RecipientStatusNotSetYet = Unsent,
    }
}
