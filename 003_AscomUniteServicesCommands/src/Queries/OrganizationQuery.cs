/*
 * A paginated organization query carrying a list of organization filters.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;

namespace Ascom.Unite.Services.Commands.Queries
{
    [DataContract]
    public class OrganizationQuery : PaginatedQuery
    {
        [DataMember]
        public IEnumerable<OrganizationFilter> Filters { get; set; }

        /// <summary>
        /// Shows inherited BatchCount and Index and whether Filters is non-null, not their content.
        /// </summary>
        public override string ToString()
        {
            return new StringBuilder("{ " +
                                     $"BC:{BatchCount} I: {Index} F: {(Filters != null ? "Yes" : "No")}" +
                                     " }").ToString();
        }
    }
}
