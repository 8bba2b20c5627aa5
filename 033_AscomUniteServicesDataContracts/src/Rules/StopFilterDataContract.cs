/*
 * Route node adding only a collection of stop filter entries to the inherited base fields.
 */
namespace Ascom.Unite.Services.DataContracts.Rules
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class StopFilterDataContract : RouteNodeBaseDataContract
    {
        [DataMember]
        public IEnumerable<StopFilterEntryDataContract> FilterEntries { get; set; }
    }
}
