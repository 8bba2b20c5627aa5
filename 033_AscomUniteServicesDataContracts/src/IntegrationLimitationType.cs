/*
 * Integration limitation levels, as a plain enum without DataContract attributes.
 */
using System.Diagnostics.CodeAnalysis;

namespace Ascom.Unite.Services.DataContracts
{
    /// <summary>
    /// Integration limitation type.
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1602:EnumerationItemsMustBeDocumented", Justification = "Obvious")]
    public enum IntegrationLimitationType
    {
        /// <summary>
        /// Invalid, not None, is 0, so an uninitialised value reads as Invalid.
        /// </summary>
        Invalid = 0,
        None = 1,
        Normal = 2,
        Evaluation = 3,
    }
}
