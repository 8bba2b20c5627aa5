/*
 * A paginated query for custom location kinds. It can be built from filters, ids or names, and
 * each form delegates to the filters constructor, which copies them into a list.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;

namespace Ascom.Unite.Services.Commands.Queries
{
    [DataContract]
    public class LocationCustomKindQuery : PaginatedQuery
    {
        public LocationCustomKindQuery()
        { }

        public LocationCustomKindQuery(params LocationCustomKindFilter[] filters)
        {
            Filters = new List<LocationCustomKindFilter>(filters);
        }

        /// <summary>
        /// The ids pass through LocationCustomKindFilter's constructor, which copies them into its
        /// own list, so the caller's array is not kept.
        /// </summary>
        public LocationCustomKindQuery(params int[] ids)
            : this(new LocationCustomKindFilter(ids))
        {
        }

        public LocationCustomKindQuery(params string[] names)
            : this(new LocationCustomKindFilter(names))
        {
        }

        [DataMember]
        public IEnumerable<LocationCustomKindFilter> Filters { get; set; }

        /// <summary>
        /// Shows paging state and whether Filters is non-null, but not the filter contents.
        /// </summary>
        public override string ToString()
        {
            return new StringBuilder("{ " +
                                     $"BC:{BatchCount} I: {Index} F: {(Filters != null ? "Yes" : "No")}" +
                                     " }").ToString();
        }
    }
}
