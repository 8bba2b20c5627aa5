using System.Collections.Generic;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Models
{
    /// <summary>
    /// Payload sent when a Telligence application is found: its map owner and its source
    /// organizations.
    /// </summary>
    public class TelligenceApplicationInfo
    {
        public MapOwnerDataContract MapOwner { get; set; }

        public List<SourceOrganizationDataContract> OrganizationList { get; set; }
    }
}
