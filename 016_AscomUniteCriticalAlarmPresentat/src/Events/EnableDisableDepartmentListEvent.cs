using Prism.Events;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Events
{
    /// <summary>
    /// Raised when department grid is enabled or disabled.
    /// </summary>
    public class EnableDisableDepartmentListEvent : PubSubEvent<bool>
    {
    }
}
