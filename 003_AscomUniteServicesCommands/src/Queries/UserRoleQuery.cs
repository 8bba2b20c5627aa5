/*
 * Paginated, serializable query for user roles, holding a list of UserRoleFilter entries, each
 * with an id list or a name list. Flags choose which extra role data to include or leave out. Each
 * non-empty constructor wraps its ids or names in a single filter.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;

namespace Ascom.Unite.Services.Commands.Queries
{
    [DataContract]
    public class UserRoleQuery : PaginatedQuery
    {
        public UserRoleQuery()
        {
        }

        public UserRoleQuery(params UserRoleFilter[] filters)
        {
            this.Filters = new List<UserRoleFilter>(filters);
        }

        /// <summary>
        /// This and the names overload both take params arrays; a call with no arguments binds to
        /// the parameterless constructor and leaves Filters null.
        /// </summary>
        public UserRoleQuery(params int[] ids) : this(new UserRoleFilter(ids))
        {
        }

        public UserRoleQuery(params string[] names)
            : this(new UserRoleFilter(names))
        {
        }

        [DataMember]
        public bool IncludeOnCallRoleAndResponseTeamOrganizationsAndCompetenceCredentials { get; set; }

        [DataMember]
        public bool IncludeCompetenceCredentials { get; set; }

        [DataMember]
        public bool IncludeOnCallRoleAndResponseTeamOrganizations { get; set; }

        [DataMember]
        public bool DontIncludeInUseInformation { get; set; }

        [DataMember]
        public IEnumerable<UserRoleFilter> Filters { get; set; }

        public override string ToString()
        {
            // Shows only paging and whether Filters is set, for example "{ BC:10 I: 0 F: No }";
            // the include flags are not printed.
            return new StringBuilder($"{{ {$"BC:{BatchCount} I: {Index} F: {(Filters != null ? "Yes" : "No")}"} }}").ToString();
        }
    }

    [DataContract]
    public class UserRoleFilter
    {
        public UserRoleFilter()
        {
        }

        /// <summary>
        /// Each filter constructor fills one list and leaves the other null.
        /// </summary>
        public UserRoleFilter(params int[] ids)
        {
            this.Ids = new List<int>(ids);
        }

        public UserRoleFilter(params string[] names)
        {
            this.Names = new List<string>(names);
        }

        [DataMember]
        public IEnumerable<int> Ids { get; set; }

        [DataMember]
        public IEnumerable<string> Names { get; set; }
    }
}
