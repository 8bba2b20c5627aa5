using System.Collections.Generic;
using Prism.Events;

using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Models;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Events
{
    /// <summary>
    /// Carries the unmapped-items summaries for locations, one per location type in use; an empty list resets the counters.
    /// </summary>
    public class TelligenceUnmappedLocationsEvent : PubSubEvent<List<NurseCallUnmappedItemsCounterModel>>
    {
    }
}
