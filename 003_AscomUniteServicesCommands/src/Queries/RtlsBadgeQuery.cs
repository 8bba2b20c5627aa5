/*
 * Describes a paged request for RTLS badges. Each filter can narrow by organization, user, record,
 * badge, badge type or site, and ToString gives a short log form of the paging state.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Services.Commands.Queries
{
    [DataContract]
    public class RtlsBadgeQuery : PaginatedQuery
    {
        [DataMember]
        public IEnumerable<RtlsBadgeFilter> Filters { get; set; }

        /// <summary>
        /// Reads the inherited BatchCount and Index. A Filters that is non-null but empty still
        /// prints "F: Yes".
        /// </summary>
        public override string ToString()
        {
            var builder = new StringBuilder("{ " + $"BC:{BatchCount} I: {Index} F: {(Filters != null ? "Yes" : "No")}" + " }");

            return builder.ToString();
        }
    }

    [DataContract]
    public class RtlsBadgeFilter
    {
        [DataMember]
        public IEnumerable<int> OrganizationIds { get; set; }

        [DataMember]
        public IEnumerable<int> UserIds { get; set; }

        [DataMember]
        public IEnumerable<int> Ids { get; set; }

        [DataMember]
        public IEnumerable<string> BadgeIds { get; set; }

        [DataMember]
        public IEnumerable<int> BadgeTypes { get; set; }

        [DataMember]
        public IEnumerable<int> SiteIds { get; set; }
    }
}
