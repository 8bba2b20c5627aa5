namespace Ascom.Unite.Services.DataContracts
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Indication code kind.
    /// </summary>
    [DataContract]
    public enum UniteMessageUspIndicationCodeKindDataContract
    {
        /// <summary>Indication code not set.</summary>
        [EnumMember]
        NotSet = -1,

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
