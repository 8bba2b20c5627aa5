using System.Collections.Generic;

using Ascom.Unite.Services.DataContracts;

using Prism.Events;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Events
{
    /// <summary>
    /// Raised when departments list is loaded
    /// </summary>
    public class OrganizationsListEvent : PubSubEvent<List<SourceOrganizationDataContract>>
    {
    }
}
