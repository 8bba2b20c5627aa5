/*
 * Two module fault kinds, written in hex.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts
{
    /// <summary>
    /// Module fault kind.
    /// </summary>
    [DataContract]
    [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1602:EnumerationItemsMustBeDocumented", Justification = "Obvious")]
    public enum ModuleFaultKindDataContract
    {
        /// <summary>
        /// No member has value 0, so a default-initialised value matches no named member. There is
        /// no Flags attribute either.
        /// </summary>
        [EnumMember]
        Synchronization = 0x01,
        [EnumMember]
        Assertion = 0x02,
    }
}
