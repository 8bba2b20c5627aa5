/*
 * Yields RoleAssociation models from RoleAssociation elements in an XML stream, linking each one
 * to the roles and organization scopes whose Guids it lists. The supplied roles and scopes aren't
 * copied to lists, so they are enumerated again for each association.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Ascom.Unite.Services.Data.Models;

namespace Ascom.Unite.Services.Data.DataPopulation
{
    internal static class RoleAssociationReader
    {
        public static IEnumerable<RoleAssociation> Parse(Stream stream, IEnumerable<Role> roles, IEnumerable<OrganizationScope> organizationScopes)
        {
            using (var reader = new StreamReader(stream))
            {
                var xml = XDocument.Parse(reader.ReadToEnd());

                foreach (var roleAssociationElement in xml.Descendants("RoleAssociation"))
                {
                    var id = new Guid(roleAssociationElement.GetElementValue("Id"));
                    var name = roleAssociationElement.GetElementValue("Name");
                    // Both id queries are deferred, so a non-Guid value throws only when the
                    // filters below evaluate them.
                    var roleIds = roleAssociationElement.Descendants("Role").Select(item => new Guid(item.Value));
                    var organizationScopeIds = roleAssociationElement.Descendants("OrganizationScope").Select(item => new Guid(item.Value));

                    var roleAssociation = new RoleAssociation
                    {
                        Id = id,
                        Name = name
                    };

                    // Linked roles follow the order of the roles argument; unknown ids are skipped
                    // and repeated ids link once.
                    foreach (var role in roles.Where(role => roleIds.Contains(role.Id)))
                    {
                        roleAssociation.Roles.Add(role);
                    }

                    // Scopes are matched the same way, against organizationScopes in its own
                    // order.
                    foreach (var organizationScope in organizationScopes.Where(organizationScope => organizationScopeIds.Contains(organizationScope.Id)))
                    {
                        roleAssociation.OrganizationScopes.Add(organizationScope);
                    }

                    yield return roleAssociation;
                }
            }
        }
    }
}
