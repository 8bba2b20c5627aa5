/*
 * Paged device type query with filters and a pattern. ToString also prints the pattern in quotes.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;

namespace Ascom.Unite.Services.Commands.Queries
{
    [DataContract]
    public class DeviceTypeQuery : PaginatedQuery
    {
        [DataMember]
        public IEnumerable<DeviceTypeFilter> Filters { get; set; }

        [DataMember]
        public string Pattern { get; set; }

        public override string ToString()
        {
            // For example, BatchCount 50, Index 2, Pattern "ab" and null Filters give "{ BC:50 I:2
            // P: 'ab' F: No }". A null Pattern prints as ''.
            return new StringBuilder(
                    "{ "
                    + $"BC:{BatchCount} I:{Index} P: '{Pattern}' F: {(Filters != null ? "Yes" : "No")}"
                    + " }")
                .ToString();
        }
    }
}
