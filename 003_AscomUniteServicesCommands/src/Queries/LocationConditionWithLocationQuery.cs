using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;

namespace Ascom.Unite.Services.Commands.Queries
{
    /// <summary>
    /// Paged query for location conditions with their locations.
    /// </summary>
    [DataContract]
    public class LocationConditionWithLocationQuery : PaginatedQuery
    {
        [DataMember]
        public IEnumerable<LocationConditionWithLocationFilter> Filters { get; set; }

        /// <summary>
        /// Gets/sets the flag indicates that results can be returned that are not committed yet.
        /// </summary>
        [DataMember]
        public bool ReadUncommitted { get; set; }

        /// <summary>
        /// Short log form, "{ BC:n I: n F: Yes/No }". ReadUncommitted is not shown.
        /// </summary>
        public override string ToString()
        {
            return new StringBuilder("{ " +
                                     $"BC:{BatchCount} I: {Index} F: {(Filters != null ? "Yes" : "No")}" +
                                     " }").ToString();
        }
    }
}
