namespace Ascom.Unite.Services.Commands.QueryResults
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Text;
    using Ascom.Unite.Services.Commands.DataContracts;

    /// <summary>
    /// This file is generated from the Storyboard and must not be changed manually.
    /// <see>Query</see>
    /// <see>QueryHandler</see>
    /// </summary>
    [DataContract]
    public class CompetenceTitleQueryResult : QueryResult
    {
        /// <summary>
        /// Gets or sets the total count.
        /// </summary>
        /// <value>
        /// The total count.
        /// </value>
        [DataMember]
        public int TotalCount { get; set; }

        /// <summary>
        /// Gets or sets the batch count.
        /// </summary>
        /// <value>
        /// The batch count.
        /// </value>
        [DataMember]
        public int BatchCount { get; set; }

        /// <summary>
        /// Gets or sets the index.
        /// </summary>
        /// <value>
        /// The index.
        /// </value>
        [DataMember]
        public int Index { get; set; }

        /// <summary>
        /// Gets or sets the elements. Generated according to Storyboard
        /// </summary>
        /// <value>
        /// The elements.
        /// </value>
        [DataMember]
        public IEnumerable<CompetenceTitleContract> CompetenceTitles { get; set; }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Builds a one-line log summary. With TotalCount 120, BatchCount 20, Index 40 and 20
            // titles, the result is "{ TC: 120 BC: 20 I: 40 UC: 20 }".
            var stringBuilder = new StringBuilder("{ ");

            // A null CompetenceTitles is reported as UC: 0, the same as an empty list, so a
            // summary cannot show whether the list was ever set. Count() walks the whole sequence,
            // so a deferred query runs again on each call.
            stringBuilder.Append(
                string.Format(
                    "TC: {0} BC: {1} I: {2} UC: {3}",
                    this.TotalCount,
                    this.BatchCount,
                    this.Index,
                    this.CompetenceTitles?.Count() ?? 0));

            // The closing brace must come after the counts so it matches the "{ " passed to the
            // constructor.
            stringBuilder.Append(" }");

            return stringBuilder.ToString();
        }
    }
}
