/*
 * Paginated, serializable user query holding a list of UserFilter entries, a search pattern, flags
 * for hidden users, access right group custom children and the units collection, and a sort order.
 * The image queries derive from it and reuse its constructors.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;

namespace Ascom.Unite.Services.Commands.Queries
{
    [DataContract]
    public class UserQuery : PaginatedQuery
    {
        public UserQuery()
        {
        }

        public UserQuery(params UserFilter[] filters)
        {
            this.Filters = new List<UserFilter>(filters);
        }

        /// <summary>
        /// Only this constructor turns IncludeHiddenUsers on, after chaining to the filters
        /// constructor. A query by explicit ids therefore goes out with the flag set, while the
        /// filters and user-name forms leave it false.
        /// </summary>
        public UserQuery(params int[] ids) :
            this(new UserFilter(ids)) => this.IncludeHiddenUsers = true;

        public static UserQuery QueryByUserNames(params string[] userNames) => new UserQuery(UserFilter.FilterByUserNames(userNames));

        [DataMember]
        public IEnumerable<UserFilter> Filters { get; set; }

        [DataMember]
        public string Pattern { get; set; }

        [DataMember]
        public bool IncludeHiddenUsers { get; set; }

        [DataMember]
        public bool IncludeAccessRightGroupCustomChildren { get; set; }

        [DataMember]
        public bool PopulateUnitsCollection { get; set; }

        [DataMember]
        public SortOrder SortOrder { get; set; }

        public override string ToString()
        {
            // Gives, for example, "{ BC:20 I: 40 P: '' HU: True F: Yes }" for BatchCount 20, Index
            // 40 and an empty pattern; a null pattern prints the same empty quotes.
            return new StringBuilder($"{{ {$"BC:{BatchCount} I: {Index} P: '{Pattern}' HU: {IncludeHiddenUsers} F: {(Filters != null ? "Yes" : "No")}"} }}").ToString();
        }
    }
}
