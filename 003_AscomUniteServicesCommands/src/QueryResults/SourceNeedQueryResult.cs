/*
 * Query result of source need contracts that declares its own paging counters, since it derives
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
    public class SourceNeedQueryResult : QueryResult
    {
        [DataMember]
        public int TotalCount { get; set; }

        [DataMember]
        public int BatchCount { get; set; }

        [DataMember]
        public int Index { get; set; }

        [DataMember]
        public IEnumerable<SourceNeedContract> SourceNeeds { get; set; }

        /// <summary>
        /// E.g. total 30, batch 10, index 0 with 10 needs gives "{ TC: 30 BC: 10 I: 0 UC: 10 }"; a
        /// null list prints 0, and Count enumerates the sequence.
        /// </summary>
        public override string ToString()
        {
            var retVal = new StringBuilder("{ ");
            retVal.Append($"TC: {TotalCount} BC: {BatchCount} I: {Index} UC: {SourceNeeds?.Count() ?? 0}");
            retVal.Append(" }");
            return retVal.ToString();
        }
    }
}
