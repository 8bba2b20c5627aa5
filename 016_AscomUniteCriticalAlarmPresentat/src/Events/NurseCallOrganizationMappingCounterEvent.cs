using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Models;

using Prism.Events;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Events
{
    /// <summary>
    /// Raised when the organization mapping for Nurse Call Configuration has changed.
    /// </summary>
    public class NurseCallOrganizationMappingCounterEvent : PubSubEvent<NurseCallUnmappedItemsCounterModel> { }
}
