/*
 * Synchronization actions, serialized by name.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts
{
    /// <summary>
    /// Module synchronization action kind.
    /// </summary>
    [DataContract]
    [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1602:EnumerationItemsMustBeDocumented", Justification = "Obvious")]
    public enum ModuleSynchronizationActionDataContract
    {
        /// <summary>
        /// 0, the default, meaning no action.
        /// </summary>
        [EnumMember]
        None = 0,

        [EnumMember]
        Reading = 1,

        [EnumMember]
        Writing = 2,
    }
}
