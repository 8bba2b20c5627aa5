/*
 * Integration data restore modes, as a plain enum.
 */
using System.Diagnostics.CodeAnalysis;

namespace Ascom.Unite.Services.DataContracts
{
    /// <summary>
    /// Data restore type.
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1602:EnumerationItemsMustBeDocumented", Justification = "Obvious")]
    public enum IntegrationRestoreType
    {
        /// <summary>
        /// None is 0, so it is also the default.
        /// </summary>
        None = 0,
        Complete = 1,
        Partial = 2,
        Update = 3,
    }
}
