/*
 * Describes a paged request for rounding timers. Each filter can narrow the request by timer,
 * organization, location or title ids. Two separate bools carry the active and deactivated
 * choices. Only the [DataMember] members travel when the contract is serialized.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Services.Commands.Queries
{
    [DataContract]
    public class RoundingTimerQuery : PaginatedQuery
    {
        [DataMember]
        public IEnumerable<RoundingTimerFilter> Filters { get; set; }

        [DataMember]
        public bool OnlyActive { get; set; }

        [DataMember]
        public bool OnlyDeActive { get; set; }

        /// <summary>
        /// Uses the inherited BatchCount and Index and reports only whether Filters is non-null,
        /// not what it holds. For example, batch 50, index 2 and a set Filters print "{ BC:50 I: 2
        /// F: Yes }".
        /// </summary>
        public override string ToString()
        {
            var builder = new StringBuilder("{ " + $"BC:{BatchCount} I: {Index} F: {(Filters != null ? "Yes" : "No")}" + " }");

            return builder.ToString();
        }
    }

    [DataContract]
    public class RoundingTimerFilter
    {
        [DataMember]
        public IEnumerable<int> Ids { get; set; }

        [DataMember]
        public IEnumerable<int> OrganizationIds { get; set; }

        [DataMember]
        public IEnumerable<int> LocationIds { get; set; }

        [DataMember]
        public IEnumerable<int> TitleIds { get; set; }
    }
}
