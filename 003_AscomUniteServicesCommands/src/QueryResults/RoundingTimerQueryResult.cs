namespace Ascom.Unite.Services.Commands.QueryResults
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;
    using Ascom.Unite.Services.Commands.DataContracts;

    /// <summary>
    /// This file is generated from the Storyboard and must not be changed manually.
    /// <see>Query</see>
    /// <see>QueryHandler</see>
    /// </summary>
    [DataContract]
    public class RoundingTimerQueryResult : PaginatedQueryResult
    {
        /// <summary>
        /// Gets or sets the elements. Generated according to Storyboard
        /// </summary>
        /// <value>
        /// The elements.
        /// </value>
        [DataMember]
        public IEnumerable<RoundingTimerContract> RoundingTimers { get; set; }

        public override string ToString()
        {
            // UC comes from RoundingTimers, and null counts as 0. Count() enumerates the sequence
            // on each call.
            return string.Format("{{ TC: {0} BC: {1} I: {2} UC: {3} }}", this.TotalCount, this.BatchCount, this.Index, this.RoundingTimers?.Count() ?? 0);
        }
    }
}
