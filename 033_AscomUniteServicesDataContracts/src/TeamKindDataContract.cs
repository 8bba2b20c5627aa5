namespace Ascom.Unite.Services.DataContracts
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The team kind.
    /// </summary>
    [DataContract]
    public enum TeamKindDataContract
    {
        /// <summary>
        /// No team kind.
        /// </summary>
        [EnumMember]
        None,

        /// <summary>
        /// Purple team kind.
        /// </summary>
        [EnumMember]
        Purple,

        /// <summary>
        /// Blue team kind.
        /// </summary>
        [EnumMember]
        Blue,

        /// <summary>
        /// Yellow team kind.
        /// </summary>
        [EnumMember]
        Yellow,

        /// <summary>
        /// Orange team kind.
        /// </summary>
        [EnumMember]
        Orange,

        /// <summary>
        /// Turquoise team kind.
        /// </summary>
        [EnumMember]
        Turquoise,

        /// <summary>
        /// Green team kind.
        /// </summary>
        [EnumMember]
        Green,

        /// <summary>
        /// Brown team kind.
        /// </summary>
        [EnumMember]
        Brown,

        /// <summary>
        /// Red team kind.
        /// </summary>
        [EnumMember]
        Red,

        /// <summary>
        /// Cerise team kind.
        /// </summary>
        [EnumMember]
        Cerise,

        /// <summary>
        /// A team with its own uploaded icon and no colour.
        /// </summary>
        [EnumMember]
        NoSpecific
    }
}
