/*
 * Identifies a module's hardware and software: brand, hardware kind, host name, MAC address,
 * module kind and software name and version.
 */
namespace Ascom.Unite.Services.DataContracts
{
    using System.Runtime.Serialization;

    [DataContract]
    public class ModuleInformationDataContract
    {
        [DataMember]
        public BrandKindDataContract BrandKind { get; set; }

        [DataMember]
        public HardwareKindDataContract HardwareKind { get; set; }

        [DataMember]
        public string HostName { get; set; }

        [DataMember]
        public string MacAddress { get; set; }

        [DataMember]
        public ModuleTypeDataContract ModuleKind { get; set; }

        [DataMember]
        public string SoftwareName { get; set; }

        [DataMember]
        public string SoftwareVersion { get; set; }
    }
}
