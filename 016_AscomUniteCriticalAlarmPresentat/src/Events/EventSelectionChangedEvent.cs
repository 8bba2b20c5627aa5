using Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels;
using Prism.Events;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Events
{
    /// <summary>
    /// Raised when event selection changed in inbound events.
    /// </summary>
    public class EventSelectionChangedEvent : PubSubEvent<EventConfigViewModel>
    {
    }
}
