using System;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts
{
    /// <summary>
    /// Template form of an event element, keyed by Guid. The Timestamp is left out of XML export.
    /// </summary>
    [DataContract]
    public class EventElementTemplateDataContract
    {
        #region Public Properties

        /// <summary>
        /// Gets or sets the Id.
        /// </summary>
        /// <value>
        /// The Id.
        /// </value>
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        [XmlIgnore]
        public byte[] Timestamp { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the is location element flag.
        /// </summary>
        /// <value>
        /// The is location element flag.
        /// </value>
        [DataMember]
        public bool IsLocationElement { get; set; }

        /// <summary>
        /// Copied to the element created from this template.
        /// </summary>
        [DataMember]
        public bool AllowConfiguration { get; set; }
        [DataMember]
        public int ModuleEventElementId { get; set; }



        #endregion Public Properties
    }
}
