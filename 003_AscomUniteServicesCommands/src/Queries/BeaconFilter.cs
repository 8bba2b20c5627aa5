/*
 * Serializable beacon criteria made of identifier, external identifier and parent location lists,
 * all null unless set.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Queries
{
    [DataContract]
    public class BeaconFilter
    {
        [DataMember]
        public IEnumerable<int> Ids { get; set; }

        [DataMember]
        public IEnumerable<string> ExternalIdentifiers { get; set; }

        [DataMember]
        public IEnumerable<int> ParentLocationIds { get; set; }
    }
}
