/*
 * Serializable dispatch step: an assignment level, its timeout and the user ids attached to it.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ascom.Unite.EventView.Services.DataContracts
{
    [DataContract]
    public class ActiveEventDispatchAssignmentDataContract
    {
        [DataMember]
        public int Level { get; set; }

        [DataMember]
        public int Timeout { get; set; }

        [DataMember]
        public IEnumerable<int> Users { get; set; }
    }
}
