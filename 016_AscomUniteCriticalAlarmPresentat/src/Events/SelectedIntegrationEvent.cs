using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Models;
using Prism.Events;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Events
{
    /// <summary>
    /// Raised when a integration is selected
    /// </summary>
    public class SelectedIntegrationEvent : PubSubEvent<IntegrationUiModel>
    {
    }
}
