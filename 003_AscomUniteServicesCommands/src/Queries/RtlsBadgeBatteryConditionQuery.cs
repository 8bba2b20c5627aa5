/*
 * Describes a paged request for RTLS badge battery conditions. It takes a single Id string, plus
 * filters that hold integration ids and record ids.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Services.Commands.Queries
{
    [DataContract]
    public class RtlsBadgeBatteryConditionQuery : PaginatedQuery
    {
        [DataMember]
        public IEnumerable<RtlsBadgeBatteryConditionFilter> Filters { get; set; }

        [DataMember]
        public string Id { get; set; }

        /// <summary>
        /// The summary leaves out Id. It shows only the inherited paging values and whether Filters
        /// is set.
        /// </summary>
        public override string ToString()
        {
            var builder = new StringBuilder("{ " + $"BC:{BatchCount} I: {Index} F: {(Filters != null ? "Yes" : "No")}" + " }");

            return builder.ToString();
        }
    }

    [DataContract]
    public class RtlsBadgeBatteryConditionFilter
    {
        [DataMember]
        public IEnumerable<int> IntegrationIds { get; set; }

        [DataMember]
        public IEnumerable<int> Ids { get; set; }
    }
}
