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
    public class RoundingTimerTriggerQueryResult : QueryResult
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
        public IEnumerable<RoundingTimerTriggerContract> Triggers { get; set; }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Builds the paging summary for triggers. For example, 8, 4, 4 and four triggers give
            // "{ TC: 8 BC: 4 I: 4 UC: 4 }".
            var stringBuilder = new StringBuilder("{ ");

            // A null Triggers is logged as UC: 0, the same as an empty list. Count() walks the
            // sequence.
            stringBuilder.Append(
                string.Format(
                    "TC: {0} BC: {1} I: {2} UC: {3}",
                    this.TotalCount,
                    this.BatchCount,
                    this.Index,
                    this.Triggers?.Count() ?? 0));

            // The closing brace pairs with the "{ " used to create the builder.
            stringBuilder.Append(" }");

            return stringBuilder.ToString();
        }
    }
}
