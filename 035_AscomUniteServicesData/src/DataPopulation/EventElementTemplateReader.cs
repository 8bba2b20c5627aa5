/*
 * Lazily reads EventElement elements into EventElementTemplate objects, disposing the reader and
 * stream when enumeration ends.
 */
namespace Ascom.Unite.Services.Data.DataPopulation
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Xml.Linq;

    using Models;


    public class EventElementTemplateReader
    {
        public static IEnumerable<EventElementTemplate> Parse(Stream stream)
        {
            using (var reader = new StreamReader(stream))
            {
                var segments = XDocument.Parse(reader.ReadToEnd()).Descendants("EventElement");

                foreach (var s in segments)
                {
                    var allowConfigurationString = s.GetElementValue("AllowConfiguration");
                    // The TryParse result is ignored because a failed parse leaves
                    // allowConfiguration false, and that serves as the default.
                    bool.TryParse(allowConfigurationString, out var allowConfiguration);

                    // IsLocation uses bool.Parse, which accepts true or false in any letter case
                    // but throws on anything else such as "yes"; ModuleEventElementId throws on
                    // non-numeric text, and Id on an invalid Guid.
                    yield return new EventElementTemplate
                                     {
                                         Id = new Guid(s.GetElementValue("Id")),
                                         Name = s.GetElementValue("Name"),
                                         ModuleEventElementId = int.Parse(s.GetElementValue("ModuleEventElementId")),
                                         Description = s.GetElementValue("Description"),
                                         AllowConfiguration = allowConfiguration,
                                         IsLocationElement = bool.Parse(s.GetElementValue("IsLocation"))
                                     };
                }
            }
        }
    }
}
