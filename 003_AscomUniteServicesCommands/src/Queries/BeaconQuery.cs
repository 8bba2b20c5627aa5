/*
 * Paged beacon query. ToString shows the inherited batch count and index, and only whether Filters
 * is non-null, never the filter contents.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;

namespace Ascom.Unite.Services.Commands.Queries
{
    [DataContract]
    public class BeaconQuery : PaginatedQuery
    {
        [DataMember]
        public IEnumerable<BeaconFilter> Filters { get; set; }

        public override string ToString()
        {
            return new StringBuilder("{ " + $"BC:{BatchCount} I: {Index} F: {(Filters != null ? "Yes" : "No")}" + " }").ToString();
        }
    }
}
