using Prism.Events;


namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Events
{
    /// <summary>
    /// Raised when all Integration or vendor application events are loaded
    /// </summary>
    public class IntegrationEventsLoadedEvent : PubSubEvent
    {
    }
}
