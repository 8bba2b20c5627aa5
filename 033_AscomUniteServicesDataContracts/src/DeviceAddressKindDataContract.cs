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

        [EnumMember]
        Additional,

        [EnumMember]
        Regular,

        [EnumMember]
        SharedWithDevice = Shared,
    }
}
