/*
 * Route node whose only addition to the inherited base fields is its collection of pass filter
 * entries.
 */
namespace Ascom.Unite.Services.DataContracts.Rules
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class PassFilterDataContract : RouteNodeBaseDataContract
    {
        [DataMember]
        public IEnumerable<PassFilterEntryDataContract> FilterEntries { get; set; }
    }
}
