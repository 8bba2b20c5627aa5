namespace Ascom.Unite.Services.Commands.QueryResults
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;

    /// <summary>
    /// Shared paged result. BatchCount defaults to int.MaxValue, which means no batch limit until
    /// the handler sets one.
    /// </summary>
    [DataContract]
    public abstract class GenericPaginatedQueryResult<T> : QueryResult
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
        public int BatchCount { get; set; } = int.MaxValue;

        /// <summary>
        /// Gets or sets the Item index.
        /// </summary>
        [DataMember]
        public int Index { get; set; }

        /// <summary>
        /// Gets or sets the Items found that matches the query criteria
        /// </summary>/
        [DataMember]
        public IEnumerable<T> Items { get; set; }

        /// <summary>
        /// UC counts Items and is 0 when Items is null. Count() enumerates a lazy sequence once
        /// more.
        /// </summary>
        public override string ToString()
        {
            // Doubled braces print literal braces. Example: 120 total, batch 25, index 50, 25
            // items gives "{ TC: 120 BC: 25 I: 50 UC: 25 }".
            return string.Format("{{ TC: {0} BC: {1} I: {2} UC: {3} }}", TotalCount, BatchCount, Index, Items?.Count() ?? 0);
        }
    }
}
