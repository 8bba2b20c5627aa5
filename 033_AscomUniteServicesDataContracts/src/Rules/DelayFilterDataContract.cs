/*
 * A route node in the rules graph that adds a list of delay filter entries to the base node.
 */
namespace Ascom.Unite.Services.DataContracts.Rules
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class DelayFilterDataContract : RouteNodeBaseDataContract
    {
        [DataMember]
        public IEnumerable<DelayFilterEntryDataContract> FilterEntries { get; set; }
    }
}
