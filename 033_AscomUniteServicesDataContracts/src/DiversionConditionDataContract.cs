/*
 * A diversion condition: an int kind plus the diversions nested under it, which in turn hold
 * conditions.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts {
    [DataContract]
    public class DiversionConditionDataContract {
        [DataMember]
        public int Kind { get; set; }

        [DataMember]
        public IEnumerable<DiversionDataContract> Diversions { get; set; }
    }
}
