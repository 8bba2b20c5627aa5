using Prism.Events;
 
namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Events
{
    /// <summary>
    /// Raised when all Nursecall/Telligence inbound events completed loading
    /// </summary>
    public class NurseCallEventsCompletedLoadingEvent : PubSubEvent<bool> { }
}
