namespace Ascom.Unite.Services.DataContracts
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Text;
    using System.Xml;
    using System.Xml.Linq;
    using System.Xml.Serialization;

    /// <summary>
    /// Contract for the "Integration" information.
    /// </summary>
    /// <remarks>
    /// Need 3 formats:
    /// 1) WCF service format (xml), made up of a combination of Attributes and Tags
    /// 2) Configuration serialized format for persistence to disk via Xml files --> same format as 1?
    /// 3) DataContract / JSON format, NOT TO BE SERIALIZED as Xml (1 or 2 formats), must contain Xml Serialization Filters
    /// </remarks>
    [DataContract]
    public class IntegrationTemplateDataContract
    {
        /// <summary>
        /// Gets or sets the Unique not empty identifier of this instance of an Integration.
        /// </summary>
        [DataMember]
        public Guid Id { get; set; }

        /// <summary>
        /// Gets or sets the Times stamp for row versioning for this instance of an Integration, this is what is used instead of the Id 
        /// if the Id does not exist yet.
        /// </summary>
        [DataMember]
        [XmlIgnore]
        public byte[] Timestamp { get; set; }
        
        /// <summary>
        /// Gets or sets the Unique Name for the Integration
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the Product name in question.
        /// </summary>
        [DataMember]
        public string ProductName { get; set; }

        /// <summary>
        /// Gets or sets the Product item number. This is an identifier for a particular product.
        /// </summary>
        [DataMember]
        public string ProductItemNumber { get; set; }

        /// <summary>
        /// Gets or sets the Product revision number. This is a version number for this version of the product
        /// </summary>
        [DataMember]
        public string ProductRevision { get; set; }

        /// <summary>
        /// Gets or sets the Date the product was built. This is a product build date stamp.
        /// </summary>
        [DataMember]
        public string BuildDate { get; set; }

        /// <summary>
        /// Gets or sets the Formal Description of the Integration this will be shown to the user in the UI in many cases.
        /// </summary>
        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the integration has been approved by the developers for operational use in a live environment.
        /// </summary>
        /// <remarks>
        /// This is associated with the final quality of the delivered product.
        /// </remarks>
        [DataMember]
        public bool Approved { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the integration has been certified by a third party as useful for an installation.
        /// </summary>
        [DataMember]
        public bool Certified { get; set; }

        /// <summary>
        /// Gets or sets the Revision of the Integration representing breaking changes to how the Integration must be configured.
        /// </summary>
        [DataMember]
        public string TemplateRevision { get; set; }

        /// <summary>
        /// Gets or sets the Origin of the Template this is typically a file name for where the Integration information came from on disk.
        /// </summary>
        [DataMember]
        public string Origin { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this integration is the Baseline, that is, it is built in to the system.
        /// Baselines will not be updated.
        /// </summary>
        [DataMember]
        [XmlIgnore]
        public bool Baseline { get; set; }
        
        /// <summary>
        /// Gets or sets any Plugins required for Location Awareness.
        /// </summary>
        [DataMember]
        [XmlIgnore]
        public IEnumerable<string> RequiredPlugins { get; set; }

        /// <summary>
        /// Used by Xml Serialization to delegate the work of building this property to our premade method that uses the
        /// <see cref="RequiredPlugins"/> Property.
        /// </summary>
        [XmlArray("RequiredPlugins")]
        [XmlArrayItem("Plugin", typeof(string))]
        public string[] ExportableRequiredPlugins
        {
            // Export view for XmlSerializer. A null source gives a null array, so the element is
            // omitted, not written empty.
            get
            {
                if (this.RequiredPlugins == null)
                {
                    return null;
                }

                // ToArray copies the sequence, so changes to the returned array do not reach
                // RequiredPlugins.
                return this.RequiredPlugins.ToArray();
            }

            // On read, the serializer's array becomes the backing sequence.
            set
            {
                this.RequiredPlugins = value;
            }
        }
        
        /// <summary>
        /// Gets or sets any versions supported by the Integration.
        /// </summary>
        [DataMember]
        [XmlIgnore]
        public IEnumerable<string> SupportedVersions { get; set; }

        /// <summary>
        /// Used by Xml Serialization to delegate the work of building this property to our premade method that uses the
        /// <see cref="SupportedVersions"/> Property.
        /// </summary>
        [XmlArray("SupportedVersions")]
        [XmlArrayItem("Version", typeof(string))]
        public string[] ExportableSupportedVersions
        {
            get
            {
                if (this.SupportedVersions == null)
                {
                    return null;
                }

                return this.SupportedVersions.ToArray();
            }

            set
            {
                this.SupportedVersions = value;
            }
        }
        
        // Districoder Integrations need more specific IntegrationKinds
        // CustomEventAPI integrations will use the Id property for IntegrationKindExtended
        [DataMember]
        public IntegrationKindDataContract IntegrationKind { get; set; }

        /// <summary>
        /// Carries the Guid-based kind. IntegrationKind alone cannot tell apart kinds that share a
        /// base, such as those under CustomEventAPI.
        /// </summary>
        [DataMember]
        public IntegrationKindExtendedDataContract IntegrationKindExtended { get; set; }

        /// <summary>
        /// Gets or sets the Version of the Unite AM that is required
        /// </summary>
        [DataMember]
        public string UniteAMVersion { get; set; }

        /// <summary>
        /// Gets or sets the Events associated with this Integration Template.
        /// </summary>
        [DataMember]
        [XmlIgnore]
        public IEnumerable<EventTemplateDataContract> EventTemplates { get; set; }

        /// <summary>
        /// Used by Xml Serialization to delegate the work of building this property to our premade method that uses the
        /// <see cref="EventTemplates"/> Property.
        /// </summary>
        [XmlArray("Events")]
        [XmlArrayItem("Event", typeof(EventTemplateDataContract))]
        public EventTemplateDataContract[] ExportableEventTemplates
        {
            // Same null-preserving pattern as the other export arrays; the items are written as
            // Event elements.
            get
            {
                if (this.EventTemplates == null)
                {
                    return null;
                }

                return this.EventTemplates.ToArray();
            }

            set
            {
                this.EventTemplates = value;
            }
        }

        /// <summary>
        /// Gets or sets the Location configuration for this Integration.
        /// </summary>
        [DataMember]
        [XmlIgnore]
        public IEnumerable<LocationKindDataContract> LocationKinds { get; set; }

        /// <summary>
        /// Used by Xml Serialization to delegate the work of building this property to our premade method that uses the
        /// <see cref="LocationKinds"/> Property.
        /// </summary>
        [XmlArray(ElementName = "LocationKinds")]
        [XmlArrayItem("LocationKind", typeof(LocationKindDataContract))]
        public LocationKindDataContract[] ExportableLocationKinds
        {
            get
            {
                if (this.LocationKinds == null)
                {
                    return null;
                }

                return this.LocationKinds.ToArray();
            }

            set
            {
                this.LocationKinds = value;
            }
        }

        /// <summary>
        /// Gets or sets the Integration Events of this Event Template.
        /// </summary>
        [DataMember]
        [XmlIgnore]
        public IEnumerable<EventElementTemplateDataContract> EventElements { get; set; }

        /// <summary>
        /// Gets or sets the Integration Event Values of this Event Template.
        /// </summary>
        [DataMember]
        [XmlIgnore]
        public IEnumerable<StaticEventElementValueTemplateDataContract> StaticEventElementValues { get; set; }

        /// <summary>
        /// Used by Xml Serialization to delegate the work of building this property to our premade method that uses the
        /// <see cref="StaticEventElementValues"/> Property.
        /// </summary>
        [XmlIgnore]
        [XmlArray("StaticEventElements")]
        [XmlArrayItem("StaticEventElement", typeof(StaticEventElementValueTemplateDataContract))]
        public StaticEventElementValueTemplateDataContract[] ExportableStaticEventElementsValue
        {
            // Same copy-to-array pattern as the other export properties.
            get
            {
                if (this.StaticEventElementValues == null)
                {
                    return null;
                }

                return this.StaticEventElementValues.ToArray();
            }

            set
            {
                this.StaticEventElementValues = value;
            }
        }

        /// <summary>
        /// Used by Xml Serialization to delegate the work of building this property to our premade method that uses the
        /// <see cref="EventElements"/> Property.
        /// </summary>
        [XmlArray("EventElements")]
        [XmlArrayItem("EventElement", typeof(EventElementTemplateDataContract))]
        public EventElementTemplateDataContract[] ExportableEventElements
        {
            get
            {
                if (this.EventElements == null)
                {
                    return null;
                }

                return this.EventElements.ToArray();
            }

            set
            {
                this.EventElements = value;
            }
        }

        /// <summary>
        /// Gets or sets the Assignments between Events.
        /// </summary>
        [DataMember]
        [XmlIgnore]
        public IEnumerable<EventAssignmentTemplateDataContract> EventAssignments { get; set; }

        /// <summary>
        /// Used by Xml Serialization to delegate the work of building this property to our premade method that uses the
        /// <see cref="EventAssignments"/> Property.
        /// </summary>
        [XmlArray("EventAssignments")]
        [XmlArrayItem("EventAssignment", typeof(EventAssignmentTemplateDataContract))]
        public EventAssignmentTemplateDataContract[] ExportableEventAssignments
        {
            get
            {
                if (this.EventAssignments == null)
                {
                    return null;
                }

                return this.EventAssignments.ToArray();
            }

            set
            {
                this.EventAssignments = value;
            }
        }

        /// <summary>
        /// Gets or sets the Source address for the integration. This may be a Url or a file path.
        /// </summary>
        [DataMember]
        public string SourceAddress { get; set; }

        /// <summary>
        /// Gets or sets the Data associated with this Integration.
        /// </summary>
        [XmlIgnore]
        public string TemplateData
        {
            // Kept out of XML output; it travels only through the data contract.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the IntegrationTemplate of the module.
        /// </summary>
        /// <remarks>
        /// Use when the source of the new template is from a file on the module. It will be used to replace the
        /// module running on the module from the integration Engine. This is an Add Ons concept. Add Ons modules typically 
        /// maintain their own embedded integration templates.
        /// </remarks>
        public byte[] ModuleTemplate { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the integration uses, or is expecting, the Event Manager.
        /// </summary>
        [DataMember]
        public bool UsesEventManager { get; set; }

        /// <summary>
        /// Gets or sets the version of the Event Manager required, or expected, by the integration.
        /// </summary>
        [DataMember]
        public int EventManagerVersion { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the integration that integrates with Nurse Call and if manageable by event services.
        /// </summary>
        [DataMember]
        public bool IntegratedNurseCall { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether all locations for this integration should 
        /// be forced to be created with a UniteId as the name - an "OR" condition against 
        /// the Location Kinds element.
        /// </summary>
        [DataMember]
        public bool UseUniteIdForLocationCondition { get; set; }

        /// <summary>
        /// Gets or sets the Custom Extension Information for this integration.
        /// </summary>
        /// <remarks>
        /// The ExtensionData XElement found in an Integration template that contains information that the Integration
        /// needs to "extend" the base IntegrationTemplate.  This information will be persisted along with the base
        /// Integration Template.
        /// </remarks>
        [DataMember]
        [XmlIgnore]
        public XElement ExtensionDataElement { get; set; }

        /// <summary>
        /// Gets or sets the obsolete string based extension data.  The XML content in the string has to be valid.
        /// This object has been updated to use an XElement
        /// </summary>
        [Obsolete("Replaced by ExtensionDataElement")]
        [XmlIgnore]
        public string ExtensionData
        {
            // Read-only projection of ExtensionDataElement for older callers.
            get
            {
                // No element yields an empty string, not null.
                if (this.ExtensionDataElement == null)
                {
                    return string.Empty;
                }

                // When the element is an "ExtensionData" wrapper, only its first child is returned
                // as text and any further children are dropped.
                if (this.ExtensionDataElement.Name == "ExtensionData")
                {
                    var children = this.ExtensionDataElement.Elements();
                    if (children == null)
                    {
                        return null;
                    }

                    return children.FirstOrDefault()?.ToString();
                }

                // Any other element is returned whole, including its own tag.
                return this.ExtensionDataElement.ToString();
            }

            set
            {
            }
        }
        
        /// <summary>
        /// Gets or sets the encrypted Product License information
        /// </summary>
        /// <remarks>The encrypted license information is currently held in the IntegrationTemplate because the
        /// IntegrationTemplate it is how the Integrations (originally) conveyed information through Unite.</remarks>
        public SignedLicenseInfoDataContract SignedLicenseInfo { get; set; }

        /// <summary>
        /// Xml serializer to perform a manual deserialization when the 
        /// </summary>
        /// <param name="xelement">The Integration to be de serialized.</param>
        /// <returns>An <see cref="IntegrationTemplateDataContract"/> that represents the <paramref name="xelement"/>.</returns>
        public static IntegrationTemplateDataContract DeSerialize(XElement xelement)
        {
            // The element is first written out as XML text so the template serializer can read it
            // back from a stream.
            var xmlSerializer = new XmlSerializer(typeof(XElement));
            using (var stream = new MemoryStream())
            {
                xmlSerializer.Serialize(stream, xelement);

                // The stream must be rewound after writing, otherwise Deserialize starts at the
                // end and finds no content.
                stream.Position = 0;

                // De serialize as integration template data contract
                xmlSerializer = new XmlSerializer(typeof(IntegrationTemplateDataContract));
                // The root element must match what XmlSerializer expects for this type, otherwise
                // it throws InvalidOperationException.
                return (IntegrationTemplateDataContract)xmlSerializer.Deserialize(stream);
            }
        }

        /// <summary>
        /// Gets a XML string representation of the current instance
        /// </summary>
        /// <returns>Returns a XML string representation</returns>
        public XElement Serialize()
        {
            // Output goes to an in-memory string, then is parsed back into an element.
            var sb = new StringBuilder();
            var xmlSerializer = new XmlSerializer(typeof(IntegrationTemplateDataContract));
            // The writer is disposed before the string is read, so all pending output is already
            // in sb.
            using (var output = XmlWriter.Create(sb))
            {
                xmlSerializer.Serialize(output, this);
                output.Flush();
            }

            // Members marked XmlIgnore, such as Timestamp, Baseline and ExtensionDataElement, are
            // absent from the result.
            return XElement.Parse(sb.ToString());
        }
    }
}
