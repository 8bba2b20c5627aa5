using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Models;
using Prism.Events;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Events
{
    /// <summary>
    /// Raised when Telligence application is found on the system
    /// </summary>
    public class TelligenceApplicationInfoEvent : PubSubEvent<TelligenceApplicationInfo>
    {
    }
}
