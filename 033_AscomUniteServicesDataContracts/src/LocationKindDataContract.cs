using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts
{
    /// <summary>
    /// Retrieves or sets a value indicating the location kind.
    /// </summary>
    [DataContract]
    [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1602:EnumerationItemsMustBeDocumented", Justification = "Obvious")]
    public enum LocationKindDataContract
    {
        /// <summary>
        /// Building is zero here, so an unset value reads as Building rather than as no kind.
        /// </summary>
        [EnumMember]
        Building = 0,

        [EnumMember]
        Floor = 1,

        [EnumMember]
        Corridor = 2,

        [EnumMember]
        Room = 3,

        [EnumMember]
        Toilet = 4,

        /// <summary>
        /// The order differs from LocationTypeDataContract, where Bed and Toilet swap, so the two
        /// enums cannot be cast into each other.
        /// </summary>
        [EnumMember]
        Bed = 5,

        [EnumMember]
        DutyArea = 6,

        [EnumMember]
        Custom = 7,

        [EnumMember]
        Complex,

        [EnumMember]
        Level,

        [EnumMember]
        Group,

        [EnumMember]
        Facility,

        [EnumMember]
        Unit,

        [EnumMember]
        Section,

        [EnumMember]
        Network,

        [EnumMember]
        BillingArea,

        [EnumMember]
        LoadingZone,

        [EnumMember]
        Site = -1,

        /// <summary>
        /// The system setup's name for a toilet; without EnumMember it serializes as Toilet.
        /// </summary>
        WashingRoom = Toilet,
    }
}
