/*
 * Paged competence credential query. The id and name constructors each wrap their arguments in one
 * CompetenceCredentialFilter and chain into the filters constructor, which copies them into a
 * list.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;

namespace Ascom.Unite.Services.Commands.Queries
{
    [DataContract]
    public class CompetenceCredentialQuery : PaginatedQuery
    {
        public CompetenceCredentialQuery()
        {
        }

        public CompetenceCredentialQuery(params CompetenceCredentialFilter[] filters)
        {
            Filters = new List<CompetenceCredentialFilter>(filters);
        }

        /// <summary>
        /// For example, new CompetenceCredentialQuery(3, 5) yields Filters with one element whose
        /// Ids is [3, 5] and whose Names is null.
        /// </summary>
        public CompetenceCredentialQuery(params int[] ids)
            : this(new CompetenceCredentialFilter(ids))
        {
        }

        public CompetenceCredentialQuery(params string[] names)
            : this(new CompetenceCredentialFilter(names))
        {
        }

        [DataMember]
        public string Pattern { get; set; }

        [DataMember]
        public bool IncludeAssignmentRoleOrganizations { get; set; }

        [DataMember]
        public IEnumerable<CompetenceCredentialFilter> Filters { get; set; }

        /// <summary>
        /// Pattern and IncludeAssignmentRoleOrganizations are not part of this text.
        /// </summary>
        public override string ToString()
        {
            return new StringBuilder("{ " + $"BC:{BatchCount} I: {Index} F: {(Filters != null ? "Yes" : "No")}" + " }").ToString();
        }
    }
}
