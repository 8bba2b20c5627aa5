namespace Ascom.Unite.Services.DataContracts
{
    using System.Runtime.Serialization;

    /// <summary>
    /// This contract represents capabilities available in the different modules
    /// </summary>
    [DataContract]
    public class CapabilityDataContract
    {
        /// <summary>
        /// Gets or sets module information
        /// </summary>
        [DataMember]
        public ModuleInformationDataContract? ModuleInformation { get; set; }

        /// <summary>
        /// Gets or sets IP-DECT capability
        /// </summary>
        [DataMember(IsRequired = false)]
        public IpDectCapabilityDataContract? IpDect { get; set; }

        /// <summary>
        /// Gets or sets Unite integration
        /// </summary>
        [DataMember(IsRequired = false)]
        public UniteCapabilityDataContract? Unite { get; set; }

        /// <summary>
        /// Gets or sets API capability
        /// </summary>
        [DataMember]
        public ModuleApiDataContract? Api { get; set; }
    }
}
