/*
 * Links an event to a description and a priority, identified by its own id and the event id, and
 * carries the list of conditions attached to it.
 */
namespace Ascom.Unite.Modules.Services.DataContracts
{
    using System.Runtime.Serialization;

    [DataContract]
    public class EventAssignmentDataContract
    {
        [DataMember(Name = "id")]
        public int Id { get; set; }

        [DataMember(Name = "eventId")]
        public int EventId { get; set; }

        [DataMember(Name = "description")]
        public string Description { get; set; }

        [DataMember(Name = "eventPriority")]
        public int EventPriority { get; set; }

        /// <summary>
        /// This array stays null when eventConditions is absent from the payload.
        /// </summary>
        [DataMember(Name = "eventConditions")]
        public EventConditionDataContract[] EventConditions { get; set; }
    }
}
