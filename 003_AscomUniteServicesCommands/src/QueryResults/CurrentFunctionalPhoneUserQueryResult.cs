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
    public class CurrentFunctionalPhoneUserQueryResult : QueryResult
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
        public IEnumerable<CurrentFunctionalPhoneUserContract> CurrentFunctionalPhoneUsers { get; set; }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Builds the same "{ TC: .. BC: .. I: .. UC: .. }" summary as the other paged results,
            // so log lines share one shape. For example, 5, 5, 0 and five users give "{ TC: 5 BC:
            // 5 I: 0 UC: 5 }".
            var stringBuilder = new StringBuilder("{ ");

            // The ?. and ?? 0 let ToString run on a result whose user list was never set, and
            // Count() enumerates the sequence each time it is called.
            stringBuilder.Append(
                string.Format(
                    "TC: {0} BC: {1} I: {2} UC: {3}",
                    this.TotalCount,
                    this.BatchCount,
                    this.Index,
                    this.CurrentFunctionalPhoneUsers?.Count() ?? 0));

            // The closing brace pairs with the "{ " the builder was created with.
            stringBuilder.Append(" }");

            return stringBuilder.ToString();
        }
    }
}
