/*
 * A diversion to a call id that can be switched off through Disabled. It holds its own conditions,
 * each of which may hold further diversions.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Modules.Services.DataContracts
{
    [DataContract]
    public class DiversionDataContract
    {
        [DataMember(Name = "disabled")]
        public bool Disabled { get; set; }

        [DataMember(Name = "callId")]
        public string CallId { get; set; }

        [DataMember(Name = "conditions")]
        public DiversionConditionDataContract[] DiversionConditions { get; set; }
    }
}
