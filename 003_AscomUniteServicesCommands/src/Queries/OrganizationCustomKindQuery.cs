/*
 * A paginated query for custom organization kinds. It can be built from filters, ids or names, and
 * each form funnels into the filters constructor, so the result always holds exactly one filter
 * list.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;

namespace Ascom.Unite.Services.Commands.Queries
{
    [DataContract]
    public class OrganizationCustomKindQuery : PaginatedQuery
    {
        public OrganizationCustomKindQuery() { }

        public OrganizationCustomKindQuery(params OrganizationCustomKindFilter[] filters)
        {
            Filters = new List<OrganizationCustomKindFilter>(filters);
        }

        /// <summary>
        /// Ids go through OrganizationCustomKindFilter's constructor, which copies them into a list
        /// owned by that filter.
        /// </summary>
        public OrganizationCustomKindQuery(params int[] ids)
            : this(new OrganizationCustomKindFilter(ids))
        {
        }

        public OrganizationCustomKindQuery(params string[] names)
            : this(new OrganizationCustomKindFilter(names))
        {
        }

        [DataMember]
        public IEnumerable<OrganizationCustomKindFilter> Filters { get; set; }

        /// <summary>
        /// Shows paging state and only whether Filters is non-null.
        /// </summary>
        public override string ToString()
        {
            return new StringBuilder("{ " +
                                     $"BC:{BatchCount} I: {Index} F: {(Filters != null ? "Yes" : "No")}" +
                                     " }").ToString();
        }
    }
}
