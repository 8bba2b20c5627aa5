using System.Collections.Generic;

using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Models;

using Prism.Events;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Events
{
    /// <summary>
    /// Raised when department is mapped
    /// </summary>
    public class DeparmentMappedEvent : PubSubEvent<ICollection<TelligenceDeptMappingModel>>
    {
    }
}
