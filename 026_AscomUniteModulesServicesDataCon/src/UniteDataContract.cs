/*
 * Carries a module key and an optional list of interface names, which is null when "interfaces" is
 * absent.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Modules.Services.DataContracts
{
    [DataContract]
    public class UniteDataContract
    {
        [DataMember(Name = "moduleKey")]
        public string ModuleKey { get; set; }

        [DataMember(Name = "interfaces", IsRequired = false)]
        public string[] Interfaces { get; set; }
    }
}
