namespace Ascom.Unite.Services.DataContracts
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Same members as UniteMessageUspIndicationCodeKindDataContract but without NotSet = -1, so
    /// values here start at 0 for SilentPaging. A value taken from one enum means the same item in
    /// the other only as long as both lists stay in this order.
    /// </summary>
    [DataContract]
    public enum UniteMessageUspIndicationCodeKindKindDataContract
    {
        /// <summary>
        /// Indication code kind for silent message.
        /// </summary>
        [EnumMember]
        SilentPaging,

        /// <summary>
        /// Indication code kind 1xBleep.
        /// </summary>
        [EnumMember]
        OneBleep,

        /// <summary>
        /// Indication code kind 2xBleep.
        /// </summary>
        [EnumMember]
        TwoBleep,

        /// <summary>
        /// Indication code kind 3xBleep.
        /// </summary>
        [EnumMember]
        ThreeBleep,

        /// <summary>
        /// Indication code kind 4xBleep.
        /// </summary>
        [EnumMember]
        FourBleep,

        /// <summary>
        /// Indication code kind 5xBleep.
        /// </summary>
        [EnumMember]
        FiveBleep,

        /// <summary>
        /// Indication code kind 10xBleep.
        /// </summary>
        [EnumMember]
        TenBleep,

        /// <summary>
        /// Indication code kind Siren.
        /// </summary>
        [EnumMember]
        Siren
    }
}
