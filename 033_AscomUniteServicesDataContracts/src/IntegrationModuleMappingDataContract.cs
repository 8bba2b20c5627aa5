namespace Ascom.Unite.Services.DataContracts
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Creates a new integration of a given module type
    /// </summary>
    [DataContract]
    public class IntegrationModuleMappingDataContract
    {
        /// <summary>
        /// Gets or sets the id of the integration kind
        /// </summary>
        [DataMember]
        public Guid Id { get; set; }

        /// <summary>
        /// Gets or sets the kind of the module
        /// </summary>
        [DataMember]
        public ModuleTypeDataContract ModuleKind { get; set; }

        /// <summary>
        /// Gets or sets the kind of the integration
        /// </summary>
        [DataMember]
        public IntegrationKindDataContract IntegrationKind { get; set; }

        /// <summary>
        /// Readable pairing such as "EHR &lt;-&gt; " followed by the module kind, using the enum
        /// names.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0} <-> {1}", this.IntegrationKind, this.ModuleKind);
        }
    }
}
