/*
 * Location types, serialized by name.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts
{
    /// <summary>
    /// Retrieves or sets a value indicating the location type.
    /// </summary>
    [DataContract]
    [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1602:EnumerationItemsMustBeDocumented", Justification = "Obvious")]
    public enum LocationTypeDataContract
    {
        /// <summary>
        /// None is 0 and is the default.
        /// </summary>
        [EnumMember]
        None = 0,

        [EnumMember]
        AssignmentArea = 1,

        [EnumMember]
        Generic = 2,

        /// <summary>
        /// These numbers differ from LocationKindDataContract, where Building is 0 rather than 3.
        /// Casting a number between the two enums therefore picks a different kind.
        /// </summary>
        [EnumMember]
        Building = 3,

        [EnumMember]
        Floor = 4,

        [EnumMember]
        Corridor = 5,

        [EnumMember]
        Room = 6,

        [EnumMember]
        Bed = 7,

        [EnumMember]
        Toilet = 8,
    }
}
