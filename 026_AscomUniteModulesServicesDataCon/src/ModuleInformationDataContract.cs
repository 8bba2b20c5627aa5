/*
 * Identifies a module by brand, hardware kind, host name, MAC address and software kind, name and
 * version. Brand id and host name may be missing from the payload, which leaves them at 0 and
 * null.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Modules.Services.DataContracts
{
    [DataContract]
    public class ModuleInformationDataContract
    {
        [DataMember(Name = "brandId", IsRequired = false)]
        public int BrandKind { get; set; }

        /// <summary>
        /// The keys differ here: "hwType" fills HardwareKind and "swType" fills ModuleKind.
        /// </summary>
        [DataMember(Name = "hwType")]
        public int HardwareKind { get; set; }

        [DataMember(Name = "hostName", IsRequired = false)]
        public string HostName { get; set; }

        [DataMember(Name = "macAddress")]
        public string MacAddress { get; set; }

        [DataMember(Name = "swType")]
        public int ModuleKind { get; set; }

        [DataMember(Name = "swName")]
        public string SoftwareName { get; set; }

        [DataMember(Name = "swVersion")]
        public string SoftwareVersion { get; set; }
    }
}
