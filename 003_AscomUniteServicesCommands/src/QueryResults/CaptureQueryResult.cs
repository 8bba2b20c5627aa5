namespace Ascom.Unite.Services.Commands.QueryResults
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;

    using Ascom.Unite.Services.Commands.DataContracts;

    /// <summary>
    /// Paged captures that declare their own paging fields. BatchCount defaults to 0, unlike the
    /// int.MaxValue of the generic base.
    /// </summary>
    [DataContract]
    public class CaptureQueryResult : QueryResult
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
        /// Gets or sets the Captures found that matches the query criteria
        /// </summary>/
        [DataMember]
        public IEnumerable<CaptureContract> Captures { get; set; }

        /// <summary>
        /// Same log format as the other paged results, so entries line up in logs.
        /// </summary>
        public override string ToString()
        {
            // Example: 8 total, batch 10, index 0, 8 captures gives "{ TC: 8 BC: 10 I: 0 UC: 8 }".
            var sb = new System.Text.StringBuilder().Append("{ ").Append($"TC: {TotalCount} BC: {BatchCount} I: {Index} UC: {Captures?.Count() ?? 0}").Append(" }");
            return sb.ToString();
        }
    }
}
