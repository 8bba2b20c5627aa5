using System;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts
{
    /// <summary>
    /// Event kind keyed by Guid. The well-known kinds use the fixed ids in EventKindGuids.
    /// </summary>
    [DataContract]
    public class EventKindDataContract : IDataExtensionGuid
    {
        #region Public Properties

        /// <summary>
        /// Gets or sets the Id.
        /// </summary>
        /// <value>
        /// The Id.
        /// </value>
        [DataMember]
        public System.Guid Id { get; set; }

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
        /// Gets or sets the CAPS event category.
        /// </summary>
        /// <value>
        /// The CAPS event category.
        /// </value>
        [DataMember]
        public string EventCategory { get; set; }

        /// <summary>
        /// Gets or sets the assignment rule.
        /// </summary>
        /// <value>
        /// The assignment rule.
        /// </value>
        [DataMember]
        public EventKindAssignmentRuleEnumDataContract AssignmentRule { get; set; }

        /// <summary>
        /// Gets or sets the icon ref.
        /// </summary>
        /// <value>
        /// The icon ref.
        /// </value>
        [DataMember]
        public Guid IconRef { get; set; }

        #endregion Public Properties
    }
}
