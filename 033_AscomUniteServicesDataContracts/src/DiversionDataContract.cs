/*
 * A call diversion with a disabled flag and a call id. Its conditions nest further diversions, and
 * neither type enables reference tracking.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts {
    [DataContract]
    public class DiversionDataContract {
        [DataMember]
        public bool Disabled { get; set; }

        [DataMember]
        public string CallId { get; set; }

        [DataMember]
        public IEnumerable<DiversionConditionDataContract> Conditions { get; set; }
    }
}
