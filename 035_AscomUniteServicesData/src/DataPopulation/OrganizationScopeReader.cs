/*
 * Reads OrganizationScope elements from an XML stream and yields an OrganizationScope with Id,
 * Name and the All and Self flags for each, parsing lazily on enumeration.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using Ascom.Unite.Services.Data.Models;

namespace Ascom.Unite.Services.Data.DataPopulation
{
    internal static class OrganizationScopeReader
    {
        public static IEnumerable<OrganizationScope> Parse(Stream stream)
        {
            using (var reader = new StreamReader(stream))
            {
                var xml = XDocument.Parse(reader.ReadToEnd());

                foreach (var organizationScopeElement in xml.Descendants("OrganizationScope"))
                {
                    var id = new Guid(organizationScopeElement.GetElementValue("Id"));
                    var name = organizationScopeElement.GetElementValue("Name");
                    // Unlike Id, which throws when absent, the flags fall back to false through
                    // ParseBool.
                    var all = ParseBool(organizationScopeElement.GetElementValue("All"));
                    var self = ParseBool(organizationScopeElement.GetElementValue("Self"));

                    var organizationScope = new OrganizationScope
                    {
                        Id = id,
                        Name = name,
                        All = all,
                        Self = self
                    };

                    yield return organizationScope;
                }
            }
        }

        private static bool ParseBool(string text)
        {
            // Case-insensitive: "True" gives true, while the empty string from a missing element
            // or any other text gives false.
            return bool.TryParse(text, out bool value) ? value : false;
        }
    }
}
