/*
 * Lazily reads each TemplateLocationKind element into a TemplateLocationKind with a Guid and an
 * integer kind. The reader and stream are disposed when enumeration ends, and an invalid Id or a
 * non-numeric Kind throws.
 */
namespace Ascom.Unite.Services.Data.DataPopulation
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Xml.Linq;

    using Models;


    public static class TemplateLocationKindReader
    {
        public static IEnumerable<TemplateLocationKind> Parse(Stream stream)
        {
            using (var reader = new StreamReader(stream))
            {
                var templateLocationKindElements = XDocument.Parse(reader.ReadToEnd()).Descendants("TemplateLocationKind");

                foreach (var templateLocationKindElement in templateLocationKindElements)
                {
                    yield return new TemplateLocationKind
                    {
                        Id = new Guid(templateLocationKindElement.GetElementValue("Id")),
                        Kind = int.Parse(templateLocationKindElement.GetElementValue("Kind"))
                    };
                }
            }
        }
    }
}
