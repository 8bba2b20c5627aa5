using System.Linq;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Services.Data.Converters
{
    /// <summary>
    /// Extension class for converting a role association to from/to a data contract.
    /// </summary>
    internal static class RoleAssociationConverter
    {
        /// <summary>
        /// Converts this instance.
        /// </summary>
        /// <returns>The role association data contract</returns>
        public static RoleAssociationDataContract Convert(this RoleAssociation item)
        {
            // Roles and OrganizationScopes must not be null, because Select on a null collection
            // throws.
            return new RoleAssociationDataContract
            {
                Id = item.Id,
                Timestamp = item.Timestamp,
                Name = item.Name,
                Roles = item.Roles.Select(role => role.Convert()).ToList(),
                OrganizationScopes = item.OrganizationScopes.Select(scope => scope.Convert()).ToList(),
            };
        }

        /// <summary>
        /// Populates the role association from the specified role association data contract.
        /// </summary>
        /// <param name="target">The role association.</param>
        /// <param name="source">The role association data contract.</param>
        public static void Populate(this RoleAssociation target, RoleAssociationDataContract source)
        {
            // Only the name is copied. Roles and organization scopes on the target are not changed
            // by this call.
            target.Name = source.Name;
        }
    }
}
