/*
 * Module service states, serialized by name.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts
{
    /// <summary>
    /// Module service state.
    /// </summary>
    [DataContract]
    [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1602:EnumerationItemsMustBeDocumented", Justification = "Obvious")]
    public enum ModuleStateDataContract
    {
        /// <summary>
        /// 0, so this is the default state.
        /// </summary>
        [EnumMember]
        Offline = 0,

        [EnumMember]
        Faulted = 1,

        [EnumMember]
        Querying = 2,

        [EnumMember]
        Synchronizing = 3,

        [EnumMember]
        Operating = 4,

        [EnumMember]
        SyncRequired = 5,

        /// <summary>
        /// An alias with value 0, so it compares equal to Offline.
        /// </summary>
        [EnumMember]
        RegisteredOffline = Offline,
    }
}
