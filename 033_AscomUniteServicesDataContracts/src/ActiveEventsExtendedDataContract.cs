/*
 * Same wrapper as ActiveEventsDataContract but typed for extended events, so their extra members
 * serialize without known-type declarations.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts
{
    [DataContract]
    public class ActiveEventsExtendedDataContract
    {
        [DataMember]
        public IEnumerable<ActiveEventExtendedDataContract> ActiveEvents { get; set; }
    }
}
