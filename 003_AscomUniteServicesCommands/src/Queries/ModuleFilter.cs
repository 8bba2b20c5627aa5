/*
 * Serialized module criteria: optional integer sequences of ids, kinds and site ids, with kinds
 * kept as plain integers.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Queries
{
    [DataContract]
    public class ModuleFilter
    {
        [DataMember]
        public IEnumerable<int> Ids { get; set; }

        [DataMember]
        public IEnumerable<int> Kinds { get; set; }

        [DataMember]
        public IEnumerable<int> SiteIds { get; set; }
    }
}
