using Prism.Events;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Events
{
    /// <summary>
    /// Raised when all ehr inbound events completed loading
    /// </summary>
    public class EhrIntegrationCompletedLoadingEvent : PubSubEvent<bool>
    {
    }
}
