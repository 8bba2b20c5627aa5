using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts
{
    /// <summary>
    /// Send kind.
    /// </summary>
    [DataContract]
    [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1602:EnumerationItemsMustBeDocumented", Justification = "Obvious")]
    public enum MessagingGroupSendKindDataContract
    {
        /// <summary>
        /// Broadcast is zero, so an unset send kind means Broadcast.
        /// </summary>
        [EnumMember]
        Broadcast = 0,
        [EnumMember]
        Multicast = 1,
        [EnumMember]
        Sequential = 2,
        /// <summary>
        /// The values from Settings on sit in the same list as the delivery modes, so code must not
        /// assume every value is a delivery mode.
        /// </summary>
        [EnumMember]
        Settings = 3,
        [EnumMember]
        PredefinedAccess = 4,
        [EnumMember]
        CustomAccess = 5,
        [EnumMember]
        License = 6,

        /// <summary>
        /// Names the server parts use for the kinds above.
        /// </summary>
        [EnumMember]
        MulticastCategory = Multicast,

        [EnumMember]
        Tactical = Sequential,

        [EnumMember]
        UnknownSendKind = Broadcast,

        /// <summary>
        /// Kinds the server tests for that this version has no group of: nothing stores or sends
        /// them.
        /// </summary>
        [EnumMember]
        External = 9,

        [EnumMember]
        Parallel = 10,
    }
}
