/*
 * Licensing role, serialized by name, with None as the zero default.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts
{
    /// <summary>
    /// Licensing role data contract.
    /// </summary>
    [DataContract]
    [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1602:EnumerationItemsMustBeDocumented", Justification = "Obvious")]
    public enum LicensingRoleDataContract
    {
        [EnumMember]
        None = 0,

        [EnumMember]
        Client = 1,

        /// <summary>
        /// Only three members exist, so values other than 0, 1 and 2 have no name.
        /// </summary>
        [EnumMember]
        Server = 2,
    }
}
