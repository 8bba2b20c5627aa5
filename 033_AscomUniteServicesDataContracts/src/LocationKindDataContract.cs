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

        /// <summary>
        /// The site above the buildings, and a unit: the clients name these too.
        /// </summary>
        [EnumMember]
        Site = -1,

        [EnumMember]
        Unit = 12,

        /// <summary>
        /// Kinds the server tests for or maps from source types this version has no location of:
        /// no location carries them.
        /// </summary>
        [EnumMember]
        Complex = 8,

        [EnumMember]
        Level = 9,

        [EnumMember]
        Group = 10,

        [EnumMember]
        Facility = 11,

        [EnumMember]
        Section = 13,

        [EnumMember]
        Network = 14,

        [EnumMember]
        BillingArea = 15,

        [EnumMember]
        LoadingZone = 16,
    }
}
