/*
 * Lazily reads each ModuleService element into a ModuleService holding its Guid and name. The
 * reader and stream are disposed when enumeration ends, and an invalid Id throws FormatException.
 */
namespace Ascom.Unite.Services.Data.DataPopulation
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Xml.Linq;
    using Ascom.Unite.Services.Data.Models;

    internal static class ModuleServiceReader
    {
        public static IEnumerable<ModuleService> Parse(Stream stream)
        {

            using (var reader = new StreamReader(stream))
            {
                var segments = XDocument.Parse(reader.ReadToEnd()).Descendants("ModuleService");

                foreach (var s in segments)
                {
                    var id = new Guid(s.GetElementValue("Id"));
                    var name = s.GetElementValue("Name");
                    yield return new ModuleService { Id = id, Name = name };
                }
            }
        }
    }
}
