/*
 * Wraps a sequence of base active events in one contract so the sequence can be sent as a single
 * object.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts
{
    [DataContract]
    public class ActiveEventsDataContract
    {
        [DataMember]
        public IEnumerable<ActiveEventDataContract> ActiveEvents { get; set; }
    }
}
