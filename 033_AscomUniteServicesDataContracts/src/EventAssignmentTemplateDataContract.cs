using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts
{
    /// <summary>
    /// Template form of an event assignment, keyed by Guid. It can be written with both the data
    /// contract serializer and XmlSerializer.
    /// </summary>
    [DataContract]
    public class EventAssignmentTemplateDataContract
    {
        #region Public Properties

        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        /// <value>
        /// The id.
        /// </value>
        [DataMember]
        public Guid Id { get; set; }

        /// <summary>
        /// Left out of XML export so that an imported template does not carry a stale row version.
        /// </summary>
        [DataMember]
        [XmlIgnore]
        public byte[] Timestamp { get; set; }

        /// <summary>
        /// Gets or sets the event id.
        /// </summary>
        /// <value>The event id.</value>
        [DataMember]
        public int EventId { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the assignment priority.
        /// </summary>
        /// <value>The priority.</value>
        [DataMember]
        public EventAssignmentPriorityEnumDataContract Priority { get; set; }

        /// <summary>
        /// Gets or sets the event condition templates.
        /// </summary>
        /// <value>The event condition templates.</value>
        [DataMember]
        [XmlIgnore]
        public IEnumerable<EventConditionTemplateDataContract> EventConditionTemplates { get; set; }

        /// <summary>
        /// XmlSerializer needs a concrete array, so this wrapper exports EventConditionTemplates as
        /// an array. The data contract serializer ignores it because it has no DataMember.
        /// </summary>
        [XmlArray("EventConditionTemplates")]
        [XmlArrayItem("EventConditionTemplate", Type = typeof(EventConditionTemplateDataContract))]
        public EventConditionTemplateDataContract[] ExportableEventConditionTemplates
        {
            get
            {
                // A null collection gives null, and the XML element is then left out.
                return EventConditionTemplates?.ToArray();
            }
            set
            {
                // The array is stored as is, so later changes to that array can show through.
                EventConditionTemplates = value;
            }
        }

        [DataMember]
        public int ModuleEventAssignmentId { get; set; }

        #endregion Public Properties
    }
}
