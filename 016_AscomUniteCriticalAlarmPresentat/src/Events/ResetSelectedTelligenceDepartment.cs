/*
 * Prism pub-sub message whose only payload is a bool for subscribers.
 */
using Prism.Events;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Events
{
    public class ResetSelectedTelligenceDepartment : PubSubEvent<bool> { }
}
