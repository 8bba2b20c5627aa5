using System;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts
{
    /// <summary>
    /// Has no DataContract attribute, so the DataMember attributes do nothing and the serializer
    /// writes every public property, including TemplateId.
    /// </summary>
    public class EventElementDataContract
    {
        #region Public Properties

        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        /// <value>
        /// The id.
        /// </value>
        [DataMember]
        public int Id { get; set; }

        [DataMember]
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
        /// Whether users may configure this element.
        /// </summary>
        [DataMember]
        public bool AllowConfiguration { get; set; }

        [DataMember]
        public IntegrationDataContract Integration { get; set; }

        [DataMember]
        public int ModuleEventElementId { get; set; }

        /// <summary>
        /// Serialized here, unlike on the classes marked with DataContract, because this class has
        /// no DataContract attribute.
        /// </summary>
        public Guid? TemplateId { get; set; }

        #endregion Public Properties
    }
}
