namespace Ascom.Unite.Services.DataContracts
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The unite message kind designation.
    /// </summary>
    [DataContract]
    public enum UniteMessageKindDataContract
    {
        /// <summary>
        /// Unite message kind normal.
        /// </summary>
        [EnumMember]
        Normal,

        /// <summary>
        /// Unite message kind manual ack.
        /// </summary>
        [EnumMember]
        ManualAck,

        /// <summary>
        /// Unite message kind delivery receipt.
        /// </summary>
        [EnumMember]
        DeliveryReceipt,

        [EnumMember]
        Usd,
    }
}
