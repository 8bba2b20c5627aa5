using System.Diagnostics.CodeAnalysis;

namespace Ascom.Unite.Services.DataContracts
{
    /// <summary>
    /// Retrieves or sets the map kind types.
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1602:EnumerationItemsMustBeDocumented", Justification = "Obvious")]
    public enum MapKind
    {
        /// <summary>
        /// Numbering starts at 1, so a default zero value matches no defined member.
        /// </summary>
        Department = 1,
        Location = 2,
        Event = 3,
        Organization,
        UnaMap,
        EventTranslation,
        Org,
        Telligence,
        Module,
        Disabled,
        DepartmentNurseCallIntegration,
        RemoteOrganizationToLocalOrganization,
        RemoteOrganizationToLocalLocation,
        Departments = Department,
    }
}
