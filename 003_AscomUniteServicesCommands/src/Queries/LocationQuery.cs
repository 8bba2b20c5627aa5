using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;

namespace Ascom.Unite.Services.Commands.Queries
{
    /// <summary>
    /// Paged location query. The two flags change how results are shaped or read, not which
    /// locations match.
    /// </summary>
    [DataContract]
    public class LocationQuery : PaginatedQuery
    {
        /// <summary>
        /// Gets or sets the flag that indicates that locations should be retrieved without hierarchy.
        /// </summary>
        [DataMember]
        public bool ReturnLocationsFlat { get; set; }
        
        /// <summary>
        /// Gets or sets the flag that indicates to read breadcrumb information from the memory cache rather than from database.
        /// </summary>
        [DataMember]
        public bool ReturnCached { get; set; }

        /// <summary>
        /// A null value adds no condition.
        /// </summary>
        [DataMember]
        public IEnumerable<LocationFilter> Filters { get; set; }

        /// <summary>
        /// Log form, for example "{ BC:20 I: 0 F: No }". The flags are not shown.
        /// </summary>
        public override string ToString()
        {
            return new StringBuilder("{ " +
                                     $"BC:{BatchCount} I: {Index} F: {(Filters != null ? "Yes" : "No")}" +
                                     " }").ToString();
        }
    }
}
