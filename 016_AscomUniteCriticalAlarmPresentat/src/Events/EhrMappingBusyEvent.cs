/*
 * Prism pub-sub message carrying one bool from publisher to subscribers.
 */
using Prism.Events;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Events
{
    public class EhrMappingBusyEvent : PubSubEvent<bool>
    {
    }
}
