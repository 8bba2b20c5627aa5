namespace Ascom.Unite.Services.DataContracts
{
    using System.ComponentModel.DataAnnotations;
    using System.Runtime.Serialization;
    using Newtonsoft.Json;

    /// <summary>
    /// Registered module on a given system
    /// </summary>
    [DataContract]
    public class ApplicationDataContract
    {
        /// <summary>
        /// Get or sets the application identifier
        /// </summary>
        [DataMember]
        public System.Guid ApplicationIdentifier { get; set; }

        /// <summary>
        /// Gets or sets the version of the application
        /// </summary>
        [DataMember]
        public string? Version { get; set; }

        /// <summary>
        /// Gets or sets the description
        /// </summary>
        [DataMember]
        public string? Description { get; set; }

        /// <summary>
        /// Gets or sets the name of the xap file
        /// </summary>
        [DataMember]
        public string? XapName { get; set; }

        /// <summary>
        /// Gets or sets the module name
        /// </summary>
        [DataMember]
        public string? ModuleName { get; set; }

        /// <summary>
        /// Gets or sets the module type
        /// </summary>
        [DataMember]
        public string? ModuleType { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the module is active or inactive
        /// </summary>
        [DataMember]
        public bool IsActive { get; set; }

        /// <summary>
        /// Gets or sets the location of the datalink plugins on disk
        /// </summary>
        [DataMember]
        public string? DataLinkPluginFolder { get; set; }

        /// <summary>
        /// Gets or sets the space separated list of relative urls the clients can warm up
        /// </summary>
        [DataMember]
        public string? WarmUpRelativeUrlList { get; set; }
    }
}
