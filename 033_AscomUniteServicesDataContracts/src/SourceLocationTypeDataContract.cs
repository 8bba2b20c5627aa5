namespace Ascom.Unite.Services.DataContracts
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The source location type.
    /// </summary>
    [DataContract]
    public enum SourceLocationTypeDataContract
    {
        /// <summary>
        /// Invalid Source Location Type.
        /// </summary>
        [EnumMember]
        None = 0x00,

        /// <summary>
        /// Assignment Area Location Type.
        /// </summary>
        [EnumMember]
        AssignmentArea,

        /// <summary>
        /// Generic Location Type.
        /// </summary>
        [EnumMember]
        Generic,

        /// <summary>
        /// Building Location Type.
        /// </summary>
        [EnumMember]
        Building,

        /// <summary>
        /// Floor Location Type.
        /// </summary>
        [EnumMember]
        Floor,

        /// <summary>
        /// Corridor Location Type.
        /// </summary>
        [EnumMember]
        Corridor,

        /// <summary>
        /// Room Location Type.
        /// </summary>
        [EnumMember]
        Room,

        /// <summary>
        /// Bed Location Type.
        /// </summary>
        [EnumMember]
        Bed,

        /// <summary>
        /// Toilet Location Type.
        /// </summary>
        [EnumMember]
        Toilet,

        [EnumMember]
        IcarewsHubNetwork,

        [EnumMember]
        BillingArea,

        [EnumMember]
        LoadingZone,

        [EnumMember]
        Unit,

        [EnumMember]
        Undefined = None,
    }
}
