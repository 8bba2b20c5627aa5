/*
 * Groups what a module reports about itself: its identity under "module", its API list under
 * "APIs", and optional IP-DECT and Unite sections that stay null when absent from the payload.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Modules.Services.DataContracts
{
    [DataContract]
    public class CapabilityDataContract
    {
        [DataMember(Name = "module")]
        public ModuleInformationDataContract ModuleInformation { get; set; }

        [DataMember(Name = "ipdect", IsRequired = false)]
        public IpDectDataContract IpDect { get; set; }

        [DataMember(Name = "unite", IsRequired = false)]
        public UniteDataContract Unite { get; set; }

        [DataMember(Name = "APIs")]
        public ModuleApiDataContract ModuleApi { get; set; }
    }
}
