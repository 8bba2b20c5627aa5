/*
 * Defines an event with name, description, category, icon and group references, and flags, plus
 * fixed values for event elements. Several properties use other wire names, so JSON keys must be
 * matched against the DataMember names, not the property names.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Modules.Services.DataContracts
{
    [DataContract]
    public class EventDataContract
    {
        [DataMember(Name = "id")]
        public int Id { get; set; }

        [DataMember(Name = "name")]
        public string Name { get; set; }

        [DataMember(Name = "description")]
        public string Description { get; set; }

        /// <summary>
        /// Sent as "levels" and holds a single int.
        /// </summary>
        [DataMember(Name = "levels")]
        public int AssignableLevels { get; set; }

        [DataMember(Name = "category")]
        public string Category { get; set; }

        [DataMember(Name = "reportEventState")]
        public bool ReportEventState { get; set; }

        /// <summary>
        /// These three flags use the keys "enableDispatch", "runActions" and "requiresEventClear".
        /// </summary>
        [DataMember(Name = "enableDispatch")]
        public bool Dispatchable { get; set; }

        [DataMember(Name = "runActions")]
        public bool RunMessagingEscalation { get; set; }

        [DataMember(Name = "requiresEventClear")]
        public bool RequiresExternalClear { get; set; }

        [DataMember(Name = "iconRef")]
        public string IconRef { get; set; }

        [DataMember(Name = "groupRef")]
        public string GroupRef { get; set; }

        [DataMember(Name = "staticEventElements")]
        public StaticEventElementDataContract[] StaticEventElements { get; set; }

        [DataMember(Name = "uniteId")]
        public string UniteId { get; set; }

        [DataMember(Name = "enableOperatorMode")]
        public bool EnableOperatorMode { get; set; }
    }
}
