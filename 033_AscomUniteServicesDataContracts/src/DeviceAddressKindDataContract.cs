using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts
{
    /// <summary>
    /// Personal is 0, so an unset address kind reads as Personal.
    /// </summary>
    [DataContract]
    public enum DeviceAddressKindDataContract
    {
        [EnumMember]
        Personal,

        [EnumMember]
        Functional,

        [EnumMember]
        Shared,

        [EnumMember]
        Fixed,

        /// <summary>
        /// Names the server parts use: a user's regular number is personal; an additional
        /// number on a shared device type is shared.
        /// </summary>
        [EnumMember]
        Additional = Shared,

        [EnumMember]
        Regular = Personal,

        [EnumMember]
        SharedWithDevice = Shared,
    }
}
