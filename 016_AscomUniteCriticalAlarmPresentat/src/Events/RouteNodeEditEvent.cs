using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Models;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels.Rule;
using Prism.Events;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Events
{
    /// <summary>
    /// Raised when a node is edit on the Forwarding Rules list
    /// </summary>
    public class RouteNodeEditEvent : PubSubEvent<RouteNodeViewModel>
    {
    }
}
