using System.Collections.Generic;

using Ascom.Unite.Presentation.Facades.Models;

using Prism.Events;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Events
{
    /// <summary>
    /// Raised when site modules are fetched
    /// </summary>
    public class SiteModulesEvent : PubSubEvent<List<ModuleModel>>
    {
    }
}
