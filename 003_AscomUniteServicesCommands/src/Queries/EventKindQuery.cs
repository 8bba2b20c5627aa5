/*
 * A paginated query over event kinds, carrying a list of kind filters.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Queries
{
    [DataContract]
    public class EventKindQuery : PaginatedQuery
    {
        [DataMember]
        public IEnumerable<EventKindFilter> Filters { get; set; }

        /// <summary>
        /// Returns only the type name, so logs carry no paging or filter details.
        /// </summary>
        public override string ToString()
        {
            return GetType().Name;
        }
    }
}
