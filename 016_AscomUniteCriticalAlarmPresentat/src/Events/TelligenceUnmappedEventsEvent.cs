/*
 * Prism pub-sub message carrying a NurseCallUnmappedItemsCounterModel from publisher to
 * subscribers.
 */
using Prism.Events;

using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Models;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Events
{
    public class TelligenceUnmappedEventsEvent : PubSubEvent<NurseCallUnmappedItemsCounterModel>
    {
    }
}
