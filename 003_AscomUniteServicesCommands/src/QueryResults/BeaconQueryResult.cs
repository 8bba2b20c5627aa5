/*
 * Paginated beacon result whose ToString summarizes the paging values and the number of beacons.
 */
namespace Ascom.Unite.Services.Commands.QueryResults
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;

    using Ascom.Unite.Services.Commands.DataContracts;

    [DataContract]
    public class BeaconQueryResult : PaginatedQueryResult
    {
        /// <summary>
        /// Gets or sets the found Beacons that matches the query criteria
        /// </summary>
        [DataMember]
        public IEnumerable<BeaconContract> Beacons { get; set; }

        /// <summary>
        /// Counts Beacons with LINQ and reports 0 when the list is null. For example, TotalCount
        /// 40, BatchCount 10, Index 20 and ten beacons give "{ TC: 40 BC: 10 I: 20 UC: 10 }".
        /// </summary>
        public override string ToString()
        {
            var sb = new System.Text.StringBuilder()
                .Append("{ ")
                .Append($"TC: {TotalCount} BC: {BatchCount} I: {Index} UC: {Beacons?.Count() ?? 0}")
                .Append(" }");
            return sb.ToString();
        }
    }
}
