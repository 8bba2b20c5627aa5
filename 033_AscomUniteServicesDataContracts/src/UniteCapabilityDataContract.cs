/*
 * Carries a module key, a customer name, a flag for whether that key is valid and an array of
 * interface names.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts
{
    [DataContract]
    public class UniteCapabilityDataContract
    {
        [DataMember]
        public string ModuleKey { get; set; }

        [DataMember]
        public string CustomerName { get; set; }

        [DataMember]
        public bool ValidModuleKey { get; set; }

        [DataMember]
        public string[] Interfaces { get; set; }
    }
}
