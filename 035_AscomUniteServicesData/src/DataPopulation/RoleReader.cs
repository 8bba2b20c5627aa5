/*
 * Yields a Role for each Role element in an XML stream, with its Id and Name and the claims from
 * the supplied collection whose Guids appear in its Claim elements.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Ascom.Unite.Services.Data.Models;

namespace Ascom.Unite.Services.Data.DataPopulation
{
    internal static class RoleReader
    {
        public static IEnumerable<Role> Parse(Stream stream, IEnumerable<Claim> claims)
        {
            using (var reader = new StreamReader(stream))
            {
                var xml = XDocument.Parse(reader.ReadToEnd());

                // Descendants matches Role elements at any depth, so a Role nested inside another
                // would also become a role.
                foreach (var roleElement in xml.Descendants("Role"))
                {
                    var id = new Guid(roleElement.GetElementValue("Id"));
                    var name = roleElement.GetElementValue("Name");
                    var claimIds = roleElement.Descendants("Claim").Select(item => new Guid(item.Value));

                    var role = new Role
                    {
                        Id = id,
                        Name = name
                    };

                    // Claims keep the order of the claims argument; unlisted ids are ignored and
                    // repeated ids link once.
                    foreach (var claim in claims.Where(claim => claimIds.Contains(claim.Id)))
                    {
                        role.Claims.Add(claim);
                    }

                    yield return role;
                }
            }
        }
    }
}
