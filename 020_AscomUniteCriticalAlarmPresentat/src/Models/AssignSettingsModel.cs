/*
 * Bundles the assignment display settings: the default override event id, whether all-event-type
 * assignments are used, and the dock side of the alert type list. The constructor looks the id up
 * among the given events to fill DefaultEventKind.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using Ascom.Unite.Presentation.Facades.Models;

namespace Ascom.Unite.CriticalAlarm.Presentation.Models
{
    public class AssignSettingsModel
    {
        public AssignSettingsModel(IEnumerable<EventLiteModel> allEventsForAssignmentArea, int? defaultOverrideEventId, bool usesAllEventTypeAssignments, Dock alertTypeListDock)
        {
            DefaultOverrideEventId = defaultOverrideEventId;
            UsesAllEventTypeAssignments = usesAllEventTypeAssignments;
            if (DefaultOverrideEventId.HasValue)
            {
                var eventModel = allEventsForAssignmentArea.FirstOrDefault(@event => @event.Id == DefaultOverrideEventId.Value);
                DefaultEventKind = eventModel?.Kind;
            }

            AlertTypeListDock = alertTypeListDock;
        }

        public int? DefaultOverrideEventId { get; private set; }

        public bool UsesAllEventTypeAssignments { get; private set; }

        public EventKindModel DefaultEventKind { get; private set; }

        /// <summary>
        /// DefaultEventKind stays null when the id is null or matches no event, so this is false in
        /// both cases.
        /// </summary>
        public bool DefaultEventFound => DefaultOverrideEventId.HasValue && DefaultEventKind != null;

        public Dock AlertTypeListDock { get; private set; }
    }
}
