namespace Ascom.Unite.Services.DataContracts
{
    using System.Runtime.Serialization;

    /// <summary>
    /// PBX protocol kinds designation.
    /// </summary>
    [DataContract]
    public enum PbxProtocolKindDataContract
    {
        /// <summary>
        /// Type is unknown.
        /// </summary>
        [EnumMember]
        Unknown,

        /// <summary>
        /// PBX protocol kind H-323/H-341.
        /// </summary>
        [EnumMember]
        H323,

        /// <summary>
        /// PBX protocol kind SIP.
        /// </summary>
        [EnumMember]
        Sip
    }
}
