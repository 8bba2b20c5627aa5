/*
 * Lists how a kind is assigned, serialized by member name.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts
{
    /// <summary>
    /// Kind assigned enum data contract.
    /// </summary>
    [DataContract]
    [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1602:EnumerationItemsMustBeDocumented", Justification = "Obvious")]
    public enum KindAssignedEnumDataContract
    {
        /// <summary>
        /// Default is 0, so an unset field reads as Default.
        /// </summary>
        [EnumMember]
        Default = 0,
        [EnumMember]
        ForAllAssigned = 1,
        [EnumMember]
        ZoneAssigned = 2,
        [EnumMember]
        PreviousLevelAssigned = 3,
        [EnumMember]
        AllEventsAssigned = 4,
        [EnumMember]
        EventAssigned = 5,
        /// <summary>
        /// The only member above 5, and the numbers run from 0 to 6 without gaps.
        /// </summary>
        [EnumMember]
        FromIntegration = 6, // only used by integration
    }
}
