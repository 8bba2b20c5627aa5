using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts
{
    /// <summary>
    /// Defines the properites of an event template.
    /// </summary>
    [DataContract]
    public class EventTemplateDataContract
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
        /// Left out of XML export so that imports do not reuse a row version.
        /// </summary>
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
        /// Gets or sets the event kind.
        /// </summary>
        /// <value>
        /// The event kind.
        /// </value>
        [DataMember]
        public EventKindDataContract Kind { get; set; }

        /// <summary>
        /// Gets or sets the assignable event levels.
        /// </summary>
        /// <value>
        /// The assignable  event levels.
        /// </value>
        [DataMember]
        public int AssignableLevels { get; set; }

        /// <summary>
        /// Module-local id copied to events made from this template.
        /// </summary>
        [DataMember]
        public int ModuleEventId { get; set; }

        /// <summary>
        /// Serialized here, but not on EventDataContract.
        /// </summary>
        [DataMember]
        public string UniteId { get; set; }

        /// <summary>
        /// Display and behaviour flags copied to the event that is created.
        /// </summary>
        [DataMember]
        public bool ShowInView { get; set; }

        [DataMember]
        public bool Dispatchable { get; set; }

        [DataMember]
        public bool OperatorMode { get; set; }

        [DataMember]
        public bool RunMessagingEscalation { get; set; }

        [DataMember]
        public bool ExternalClear { get; set; }
        /// <summary>
        /// Mapping flags copied to the event.
        /// </summary>
        [DataMember]
        public bool ShowInMapping { get; set; }
        /// <summary>
        /// Whether mapping is allowed for events made from this template.
        /// </summary>
        [DataMember]
        public bool AllowMapping { get; set; }

        /// <summary>
        /// Gets or sets the static event element values.
        /// </summary>
        /// <value>
        /// The static event element values.
        /// </value>
        [DataMember]
        [XmlIgnore]
        public IEnumerable<StaticEventElementValueTemplateDataContract> StaticEventElementValues { get; set; }

        #endregion Public Properties
    }
}
