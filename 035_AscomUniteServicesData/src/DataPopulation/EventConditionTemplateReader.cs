/*
 * Lazily reads each EventCondition element into an EventConditionTemplate with its Guid, event
 * element number, compared value and comparison code. The stream is read on first enumeration and
 * disposed when it ends.
 */
namespace Ascom.Unite.Services.Data.DataPopulation
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Xml.Linq;

    using Models;


    public class EventConditionTemplateReader
    {
        public static IEnumerable<EventConditionTemplate> Parse(Stream stream)
        {
            using (var reader = new StreamReader(stream))
            {
                var segments = XDocument.Parse(reader.ReadToEnd()).Descendants("EventCondition");

                foreach (var s in segments)
                {
                    // There are no defaults here: EventElementId and ComparisonId go through
                    // int.Parse and throw on non-numeric text, and ComparisonId is stored as
                    // Comparison.
                    yield return new EventConditionTemplate
                                     {
                                         Id = new Guid(s.GetElementValue("Id")),
                                         EventElementId = int.Parse(s.GetElementValue("EventElementId")),
                                         EventElementValue = s.GetElementValue("EventElementValue"),
                                         Comparison = int.Parse(s.GetElementValue("ComparisonId"))
                                     };
                }
            }
        }
    }
}
