/*
 * Gives an event element, named by its id, a fixed string value within an EventDataContract.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Modules.Services.DataContracts
{
    [DataContract]
    public class StaticEventElementDataContract
    {
        [DataMember(Name = "eventElementId")]
        public int EventElementId { get; set; }

        [DataMember(Name = "staticValue")]
        public string StaticValue { get; set; }
    }
}
