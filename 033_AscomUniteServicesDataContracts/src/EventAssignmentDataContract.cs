using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts
{
    /// <summary>
    /// One assignment rule for an event. It refers to the event by EventId and carries its own
    /// conditions.
    /// </summary>
    [DataContract]
    public class EventAssignmentDataContract
    {
        [DataMember]
        public int Id { get; set; }

        /// <summary>
        /// Row version bytes used for concurrency checks; send back the value that was read.
        /// </summary>
        [DataMember]
        public byte[] Timestamp { get; set; }

        /// <value>
        /// <see cref="EventDataContract"/>
        /// </value>
        [DataMember]
        [Obsolete("Use the EventId not the Event, this will not be populated", true)]
        public EventDataContract Event { get; set; }

        /// <summary>
        /// Use this field to find the event, because the Event property is never filled.
        /// </summary>
        [DataMember]
        public int EventId { get; set; }

        [DataMember]
        public int ModuleEventId { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the priority.
        /// </summary>
        /// <value>The priority.</value>
        [DataMember]
        public EventAssignmentPriorityEnumDataContract Priority { get; set; }

        /// <summary>
        /// Gets or sets the event array element values.
        /// </summary>
        /// <value>The event array element values.</value>
        [DataMember]
        public ICollection<EventConditionDataContract> EventConditions { get; set; }

        [DataMember]
        public IntegrationDataContract Integration { get; set; }

        [DataMember]
        public int ModuleEventAssignmentId { get; set; }

        /// <summary>
        /// Has no DataMember attribute, so it is left out of data contract serialization and is
        /// null after a service round trip.
        /// </summary>
        public Guid? TemplateId { get; set; }
    }
}
