/*
 * Lazily reads every Claim element in an XML stream into a Claim with its id, type, value and
 * display name. Nothing is read until the result is enumerated, and the reader and stream are
 * disposed when enumeration ends.
 */
namespace Ascom.Unite.Services.Data.DataPopulation
{
    using Ascom.Unite.Services.Data.Models;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Xml.Linq;

    internal static class ClaimReader
    {
        public static IEnumerable<Claim> Parse(Stream stream)
        {
            using (var reader = new StreamReader(stream))
            {
                var claims = XDocument.Parse(reader.ReadToEnd()).Descendants("Claim");

                foreach (var elem in claims)
                {
                    // new Guid throws FormatException if the Id text is not a valid Guid.
                    var id = new Guid(elem.GetElementValue("Id"));
                    string claimType = elem.GetElementValue("ClaimType");
                    string claimValue = elem.GetElementValue("Value");
                    string displayName = elem.GetElementValue("DisplayName");
                    yield return new Claim { Id = id, ClaimType = claimType, Value = claimValue, DisplayName = displayName };
                }
            }
        }
    }
}
