/*
 * Lazily reads EventAssignment elements into EventAssignmentTemplate objects and attaches each
 * one's condition templates by matching EventCondition Guids against the supplied list. Because
 * the whole method body is an iterator, even the ToList of conditions runs only when enumeration
 * starts.
 */
namespace Ascom.Unite.Services.Data.DataPopulation
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Xml.Linq;

    using Models;


    public class EventAssignmentTemplateReader
    {
        public static IEnumerable<EventAssignmentTemplate> Parse(Stream stream, IEnumerable<EventConditionTemplate> eventConditionTemplates)
        {
            var eventConditionTemplateList = eventConditionTemplates.ToList();

            using (var reader = new StreamReader(stream))
            {
                var segments = XDocument.Parse(reader.ReadToEnd()).Descendants("EventAssignment");
                foreach (var s in segments)
                {
                    // Descendants picks EventCondition elements at any depth; an invalid Guid
                    // throws only when this query is enumerated during the match below.
                    var eventElementTemplateIds = s.Descendants("EventCondition").Select(item => new Guid(item.Value));

                    // ModuleEventAssignmentId, EventId and Priority use int.Parse and throw on
                    // non-numeric text; Priority is stored as EventPriority.
                    var eventAssignment = new EventAssignmentTemplate
                                              {
                                                  Id = new Guid(s.GetElementValue("Id")),
                                                  ModuleEventAssignmentId = int.Parse(s.GetElementValue("ModuleEventAssignmentId")),
                                                  Description = s.GetElementValue("Description"),
                                                  EventId = int.Parse(s.GetElementValue("EventId")),
                                                  EventPriority = int.Parse(s.GetElementValue("Priority"))
                                              };

                    // Attached conditions follow the order of the supplied list, and unknown ids
                    // are skipped silently.
                    foreach (var eventConditionTemplate in eventConditionTemplateList.Where(eventConditionTemplate => eventElementTemplateIds.Contains(eventConditionTemplate.Id)))
                    {
                        eventAssignment.ConditionTemplates.Add(eventConditionTemplate);
                    }

                    yield return eventAssignment;
                }
            }
        }
    }
}
