/*
 * Ties an event element id to a condition string, which arrives under "conditionString" and is
 * stored in EventValue.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Modules.Services.DataContracts
{
    [DataContract]
    public class LocationConditionDataContract
    {
        [DataMember(Name = "eventElementId")]
        public int EventElementId { get; set; }

        [DataMember(Name = "conditionString")]
        public string EventValue { get; set; }
    }
}
