namespace Ascom.Unite.Services.Commands.QueryResults
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;

    using Ascom.Unite.Services.Commands.DataContracts;

    /// <summary>
    /// Paged audit trail. Unlike the generic base, BatchCount here defaults to 0, not int.MaxValue.
    /// </summary>
    [DataContract]
    public class AuditTrailQueryResult : QueryResult
    {
        /// <summary>
        /// Gets or sets total number of items
        /// </summary>
        [DataMember]
        public int TotalCount { get; set; }

        /// <summary>
        /// Gets or sets the number of items requested
        /// </summary>
        [DataMember]
        public int BatchCount { get; set; }

        /// <summary>
        /// Gets or sets the Item index.
        /// </summary>
        [DataMember]
        public int Index { get; set; }

        /// <summary>
        /// Gets or sets the AuditTrails found that matches the query criteria
        /// </summary>/
        [DataMember]
        public IEnumerable<AuditTrailContract> AuditTrails { get; set; }

        /// <summary>
        /// UC is 0 when AuditTrails is null. Count() enumerates the sequence.
        /// </summary>
        public override string ToString()
        {
            // Example: 300 total, batch 100, index 200, 100 rows gives "{ TC: 300 BC: 100 I: 200
            // UC: 100 }".
            var sb = new System.Text.StringBuilder()
                .Append("{ ")
                .Append($"TC: {TotalCount} BC: {BatchCount} I: {Index} UC: {AuditTrails?.Count() ?? 0}")
                .Append(" }");
            return sb.ToString();
        }
    }
}
