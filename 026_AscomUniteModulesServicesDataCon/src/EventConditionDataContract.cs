/*
 * Single condition of an event assignment: an event element id, the value to compare as a string,
 * and an integer comparison id.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Modules.Services.DataContracts
{
    [DataContract]
    public class EventConditionDataContract
    {
        [DataMember(Name = "eventElementId")]
        public int EventElementId { get; set; }

        [DataMember(Name = "eventElementValue")]
        public string EventElementValue { get; set; }

        [DataMember(Name = "comparisonId")]
        public int ComparisonId { get; set; }
    }
}
