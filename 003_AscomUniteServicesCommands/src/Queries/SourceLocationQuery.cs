/*
 * Describes a request for source locations, narrowed by host ids and module ids. Both lists start
 * as null.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Queries
{
    [DataContract]
    public class SourceLocationQuery : Query
    {
        [DataMember]
        public IEnumerable<int> HostIds { get; set; }

        [DataMember]
        public IEnumerable<int> ModuleIds { get; set; }
    }
}
