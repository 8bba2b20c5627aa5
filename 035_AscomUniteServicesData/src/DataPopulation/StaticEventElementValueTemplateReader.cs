/*
 * Lazily reads StaticEventElementValue elements into templates holding a static value, a reference
 * to an event element and, optionally, a reference to an event.
 */
namespace Ascom.Unite.Services.Data.DataPopulation
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Xml.Linq;

    using Models;


    public class StaticEventElementValueTemplateReader
    {
        public static IEnumerable<StaticEventElementValueTemplate> Parse(Stream stream)
        {
            using (var reader = new StreamReader(stream))
            {
                var segments = XDocument.Parse(reader.ReadToEnd()).Descendants("StaticEventElementValue");

                foreach (var s in segments)
                {
                    var eventId = s.GetElementValue("EventId");

                    // The referenced templates are new objects carrying only an Id, not instances
                    // looked up from other readers. An empty EventId leaves EventTemplate null,
                    // while EventElementId must be a valid Guid.
                    yield return new StaticEventElementValueTemplate
                                     {
                                         Id = new Guid(s.GetElementValue("Id")),
                                         EventElementTemplate = new EventElementTemplate { Id = new Guid(s.GetElementValue("EventElementId")) },
                                         EventTemplate = string.IsNullOrEmpty(eventId) ? null : new EventTemplate { Id = new Guid(eventId) },
                                         StaticValue = s.GetElementValue("StaticValue")
                                     };
                }
            }
        }
    }
}
