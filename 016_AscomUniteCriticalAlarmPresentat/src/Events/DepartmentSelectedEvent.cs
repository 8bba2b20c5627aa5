using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Models;

using Prism.Events;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Events
{
    /// <summary>
    /// Raised when department is selected
    /// </summary>
    public class DepartmentSelectedEvent : PubSubEvent<OrganizationGuiModel>
    {
    }
}
