/*
 * Wire enum of hardware kinds in which Unknown is 0, so an unset value reads as Unknown, and the
 * others run 1 to 7 in declared order.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts
{
    [DataContract]
    public enum HardwareKindDataContract
    {
        [EnumMember]
        Unknown,

        [EnumMember]
        Elise3Standard,

        [EnumMember]
        Elise3Lite,

        [EnumMember]
        Ipbs1,

        [EnumMember]
        Ipbs2,

        [EnumMember]
        Ipbl1,

        [EnumMember]
        GeneralPurposeServer,

        [EnumMember]
        UniteServer,
    }
}
