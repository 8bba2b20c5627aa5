using System;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts
{
    /// <summary>
    /// One condition that compares an event element value with Comparison.
    /// </summary>
    [DataContract]
    public class EventConditionDataContract
    {
        #region Public Properties

        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        /// <value>The id.</value>
        [DataMember]
        public int Id { get; set; }

        [DataMember]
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

        /// <summary>
        /// Not serialized; stays null on the receiving side.
        /// </summary>
        public Guid? TemplateId { get; set; }

        #endregion Public Properties
    }
}
