namespace Ascom.Unite.Services.DataContracts
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using System.Xml.Linq;

    /// <summary>
    /// Full integration shape. Template, Module, Site and the event collections are whole nested
    /// contracts, so one instance carries everything needed to configure the node. Each collection
    /// may be null when not supplied.
    /// </summary>
    public class IntegrationDataContract : IDataExtension
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public byte[] Timestamp { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public bool HasPendingChanges { get; set; }

        [DataMember]
        public IntegrationTemplateDataContract Template { get; set; }

        [DataMember]
        public ModuleDataContract Module { get; set; }

        /// <summary>
        /// Used by the Integration Manager to assign a position to all Assignable Resources under the node.
        /// </summary>
        [DataMember]
        public SiteDataContract Site { get; set; }

        /// <summary>
        /// Used by the Integration Manager to assign all Events under the node.
        /// </summary>
        [DataMember]
        public IEnumerable<EventDataContract> Events { get; set; }

        /// <summary>
        /// Used by the Integration Manager to assign all Event Element under the node.
        /// </summary>
        [DataMember]
        public IEnumerable<EventElementDataContract> EventElements { get; set; }

        /// <summary>
        /// Used by the Integration Manager to assign all Event Element Values under the node.
        /// </summary>
        [DataMember]
        public IEnumerable<StaticEventElementValueDataContract> StaticEventElementValues { get; set; }

        /// <summary>
        /// Used by the Integration Manager to assign all Organization under the node.
        /// </summary>
        [DataMember]
        public IEnumerable<OrganizationDataContract> Organizations { get; set; }
       
        /// <summary>
        /// Revision of the template this integration was configured from. It is kept beside
        /// Template so the two can be compared when the template changes.
        /// </summary>
        [DataMember]
        public string TemplateRevision { get; set; }

        /// <summary>
        /// Port the integration listens on or connects to; zero when it has not been set.
        /// </summary>
        [DataMember]
        public int Port { get; set; }

        [DataMember]
        public EventManagerDataContract EventManager { get; set; }

        [DataMember]
        public DriverDataContract Driver { get; set; }

        /// <summary>
        /// Extension information for this Integration.
        /// </summary>
        /// <remarks> An XElement containing information that is what the Integration needs to "extend" the base contract.  This
        /// element will be added as part of the <see cref="ExtensionData"/> for this Integration contract.  This extension 
        /// element requires the "Name" attribute.  This information will be persisted along with the base Integration contract.</remarks>
        [DataMember]
        public XElement ExtensionData { get; set; }
    }
}
