/*
 * Turns an XML stream into EhrCategoryTemplate objects, one for each EhrCategory element at any
 * depth, with its Id text parsed as a Guid and its Description copied.
 */
namespace Ascom.Unite.Services.Data.DataPopulation
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Xml.Linq;

    using Ascom.Unite.Services.Data.Models;
    using Ascom.Unite.UtilityLibrary.DotNet;

    public class EhrCategoryTemplateReader
    {
        public static IEnumerable<EhrCategoryTemplate> Parse(Stream stream)
        {
            // Nothing is read until enumeration starts, and disposing the reader also closes the
            // caller's stream.
            using (StreamReader reader = new StreamReader(stream))
            {
                IEnumerable<XElement> templates = XDocument.Parse(reader.ReadToEnd()).Descendants("EhrCategory");
                foreach (XElement element in templates)
                {
                    // A malformed Id makes new Guid throw in the middle of enumeration.
                    yield return new EhrCategoryTemplate {Id = new Guid(element.GetElementValue("Id")), Description = element.GetElementValue("Description")};
                }
            }
        }
    }
}
