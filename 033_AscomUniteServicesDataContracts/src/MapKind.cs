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
        Organization = 4,
        UnaMap = 5,
        EventTranslation = 6,
        Telligence = 8,
        Module = 9,
        Disabled = 10,
        DepartmentNurseCallIntegration = 11,
        RemoteOrganizationToLocalLocation = 13,
        Departments = Department,

        /// <summary>
        /// Other names the parts use for the organization map.
        /// </summary>
        Org = Organization,
        RemoteOrganizationToLocalOrganization = Organization,
    }
}
