/*
 * Prism pub-sub message delivering a NurseCallSelectedIntegrationModel bundle from publisher to
 * subscribers.
 */
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Models;

using Prism.Events;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Events
{
    public class NurseCallSelectedIntegrationEvent : PubSubEvent<NurseCallSelectedIntegrationModel> { }
}
