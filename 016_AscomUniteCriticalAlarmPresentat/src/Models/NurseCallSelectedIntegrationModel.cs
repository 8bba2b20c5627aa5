/*
 * Bundles the selected modules, integration, site, map owner and the full list of department maps
 * into one payload. These are plain auto-properties with no change notification, and each is null
 * until set.
 */
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.DataContracts;
using System.Collections.Generic;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Models
{
    public class NurseCallSelectedIntegrationModel
    {
        public IEnumerable<ModuleModel> SelectedModuleList { get; set; }

        public IntegrationUiModel SelectedIntegration { get; set; }

        public SiteModel SelectedSite { get; set; }
        
        public MapOwnerDataContract MapOwner { get; set; }

        public List<TelligenceDeptMappingModel> ListOfAllMaps { get; set; }
    }
}
