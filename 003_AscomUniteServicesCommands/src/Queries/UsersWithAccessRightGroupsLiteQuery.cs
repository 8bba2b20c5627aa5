/*
 * Paginated user query carrying UserFilter entries, a hidden-users flag and a pattern. Its ids and
 * user-name forms wrap their values in a single filter.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;

namespace Ascom.Unite.Services.Commands.Queries
{
    public class UsersWithAccessRightGroupsLiteQuery : PaginatedQuery
    {
        public UsersWithAccessRightGroupsLiteQuery()
        {
        }

        public UsersWithAccessRightGroupsLiteQuery(params UserFilter[] filters)
        {
            this.Filters = new List<UserFilter>(filters);
        }

        /// <summary>
        /// Unlike UserQuery, a query built from ids leaves IncludeHiddenUsers false.
        /// </summary>
        public UsersWithAccessRightGroupsLiteQuery(params int[] ids) :
            this(new UserFilter(ids))
        {
        }

        public static UsersWithAccessRightGroupsLiteQuery QueryByUserNames(params string[] userNames) => new UsersWithAccessRightGroupsLiteQuery(UserFilter.FilterByUserNames(userNames));

        [DataMember]
        public IEnumerable<UserFilter> Filters { get; set; }

        [DataMember]
        public bool IncludeHiddenUsers { get; set; }

        [DataMember]
        public string Pattern { get; set; }

        public override string ToString()
        {
            // Gives, for example, "{ BC:0 I: 0 P: 'x' F: No }"; IncludeHiddenUsers is not printed.
            return new StringBuilder($"{{ {$"BC:{BatchCount} I: {Index} P: '{Pattern}' F: {(Filters != null ? "Yes" : "No")}"} }}").ToString();
        }
    }
}
