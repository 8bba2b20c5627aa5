/*
 * Query result of source role contracts that declares its own paging counters, since it derives
 * from QueryResult rather than PaginatedQueryResult.
 */
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Collections.Generic;
using Ascom.Unite.Services.Commands.DataContracts;

namespace Ascom.Unite.Services.Commands.QueryResults
{
    [DataContract]
    public class SourceRoleQueryResult : QueryResult
    {
        [DataMember]
        public int TotalCount { get; set; }

        [DataMember]
        public int BatchCount { get; set; }

        [DataMember]
        public int Index { get; set; }

        [DataMember]
        public IEnumerable<SourceRoleContract> SourceRoles { get; set; }

        /// <summary>
        /// E.g. total 12, batch 5, index 5 with 5 roles gives "{ TC: 12 BC: 5 I: 5 UC: 5 }"; a null
        /// list prints 0, and Count enumerates the sequence.
        /// </summary>
        public override string ToString()
        {
            var retVal = new StringBuilder("{ ");
            retVal.Append($"TC: {TotalCount} BC: {BatchCount} I: {Index} UC: {SourceRoles?.Count() ?? 0}");
            retVal.Append(" }");
            return retVal.ToString();
        }
    }
}
