/*
 * Describes a paged request for scheduled alerts, with a flag for descending order. The id
 * constructor wraps bare ids into a single filter.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Services.Commands.Queries
{
    [DataContract]
    public class ScheduledAlertQuery : PaginatedQuery
    {
        [DataMember]
        public IEnumerable<ScheduledAlertFilter> Filters { get; set; }

        [DataMember]
        public bool UseDescendingOrder { get; set; }

        public ScheduledAlertQuery(params ScheduledAlertFilter[] filters)
        {
            // Copies the params array into a new List, so later edits to the caller's array do not
            // reach the query.
            this.Filters = new List<ScheduledAlertFilter>(filters);
        }

        /// <summary>
        /// For example, ScheduledAlertQuery(3, 5) yields one filter whose Ids are 3 and 5.
        /// </summary>
        public ScheduledAlertQuery(params int[] ids) : this(new ScheduledAlertFilter(ids))
        {
        }
    }

    [DataContract]
    public class ScheduledAlertFilter
    {
        public ScheduledAlertFilter()
        {
        }

        public ScheduledAlertFilter(params int[] ids)
        {
            this.Ids = new List<int>(ids);
        }

        [DataMember]
        public IEnumerable<int> Ids { get; set; }
    }
}
