/*
 * Lazily reads Event elements into EventTemplate objects. Each one's Kind is resolved against the
 * supplied event kinds, and seven flags are filled with defaults when their text isn't a valid
 * bool. The stream is read on first enumeration, and the reader and stream are disposed when it
 * ends.
 */
namespace Ascom.Unite.Services.Data.DataPopulation
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Xml.Linq;

    using Models;


    public class EventTemplateReader
    {
        public static IEnumerable<EventTemplate> Parse(Stream stream, IEnumerable<EventKind> eventKinds)
        {
            using (var reader = new StreamReader(stream))
            {
                var segments = XDocument.Parse(reader.ReadToEnd()).Descendants("Event");

                foreach (var s in segments)
                {
                    // Single throws InvalidOperationException unless exactly one kind has the
                    // element's Kind Guid. The Guid text is re-parsed for each kind compared, and
                    // eventKinds is enumerated once per event.
                    var eventKind = eventKinds.Single(item => item.Id == new Guid(s.GetElementValue("Kind")));

                    // Every flag defaults to true except ExternalClear, which defaults to false.
                    // So Dispatchable text "no" gives true, while "False" gives false.
                    if (!bool.TryParse(s.GetElementValue("ShowInView"), out var showInView))
                    {
                        showInView = true;
                    }

                    if (!bool.TryParse(s.GetElementValue("Dispatchable"), out var dispatchable))
                    {
                        dispatchable = true;
                    }

                    if (!bool.TryParse(s.GetElementValue("OperatorMode"), out var operatorMode))
                    {
                        operatorMode = true;
                    }

                    if (!bool.TryParse(s.GetElementValue("RunMessagingEscalation"), out var runMessagingEscalation))
                    {
                        runMessagingEscalation = true;
                    }

                    if (!bool.TryParse(s.GetElementValue("ExternalClear"), out var externalClear))
                    {
                        externalClear = false;
                    }

                    if (!bool.TryParse(s.GetElementValue("ShowInMapping"), out var showInMapping))
                    {
                        showInMapping = true;
                    }

                    if (!bool.TryParse(s.GetElementValue("AllowMapping"), out var allowMapping))
                    {
                        allowMapping = true;
                    }

                    // Levels maps to AssignableLevels. It and ModuleEventId use int.Parse and
                    // throw on non-numeric text, and an invalid Id throws FormatException.
                    yield return new EventTemplate
                                     {
                                         Id = new Guid(s.GetElementValue("Id")),
                                         Name = s.GetElementValue("Name"),
                                         ModuleEventId = int.Parse(s.GetElementValue("ModuleEventId")),
                                         Description = s.GetElementValue("Description"),
                                         AssignableLevels = int.Parse(s.GetElementValue("Levels")),
                                         Kind = eventKind,
                                         ShowInView = showInView,
                                         Dispatchable = dispatchable,
                                         OperatorMode = operatorMode,
                                         RunMessagingEscalation = runMessagingEscalation,
                                         ExternalClear = externalClear,
                                         ShowInMapping = showInMapping,
                                         AllowMapping = allowMapping
                                     };
                }
            }
        }
    }
}
