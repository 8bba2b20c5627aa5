using System;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts
{
    /// <summary>
    /// Template form of a condition, keyed by Guid. It has no link to a template id.
    /// </summary>
    [DataContract]
    public class EventConditionTemplateDataContract
    {
        #region Public Properties

        /// <summary>
        /// Gets or sets the Id
        /// </summary>
        /// <value>
        /// The Id
        /// </value>
        [DataMember]
        public Guid Id { get; set; }

        /// <summary>
        /// Left out of XML export together with the other template timestamps.
        /// </summary>
        [DataMember]
        [XmlIgnore]
        public byte[] Timestamp { get; set; }

        /// <summary>
        /// Gets or sets the event element id.
        /// </summary>
        /// <value>The event element id.</value>
        [DataMember]
        public int EventElementId { get; set; }

        /// <summary>
        /// Gets or sets the event element value.
        /// </summary>
        /// <value>The event element value.</value>
        [DataMember]
        public string EventElementValue { get; set; }

        /// <summary>
        /// Gets or sets the comparison.
        /// </summary>
        /// <value>The comparison.</value>
        [DataMember]
        public EventConditionComparisonEnumDataContract Comparison { get; set; }

        #endregion Public Properties
    }
}
