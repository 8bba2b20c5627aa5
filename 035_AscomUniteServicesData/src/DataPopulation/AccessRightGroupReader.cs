/*
 * Reads an XML stream of Group elements and lazily turns each one into an AccessRightGroup whose
 * role associations are picked by Guid from an already-loaded collection. Nothing is read until
 * the result is enumerated, and the reader, together with the stream it wraps, is disposed when
 * enumeration ends.
 */
namespace Ascom.Unite.Services.Data.DataPopulation
{
    using Ascom.Unite.Services.Data.Models;

    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Xml.Linq;


    internal static class AccessRightGroupReader
    {
        public static IEnumerable<AccessRightGroup> Parse(Stream stream, IEnumerable<RoleAssociation> roleAssociations)
        {
            using (var reader = new StreamReader(stream))
            {
                var groups = XDocument.Parse(reader.ReadToEnd()).Descendants("Group");

                foreach (var elem in groups)
                {

                    var id = new Guid(elem.GetElementValue("Id"));
                    var name = elem.GetElementValue("Name");
                    var roleAssociationIds = elem.Descendants("RoleAssociation").Select(item => new Guid(item.Value));
                    var accessRightGroup = new AccessRightGroup { Id = id, Name = name };
                    // Matches keep the order of roleAssociations, not the XML order, and ids with
                    // no loaded association are dropped without error.
                    foreach (var roleAssociation in roleAssociations.Where(roleAssociation => roleAssociationIds.Contains(roleAssociation.Id)))
                    {
                        accessRightGroup.RoleAssociations.Add(roleAssociation);
                    }

                    yield return accessRightGroup;
                }
            }
        }
    }
}
