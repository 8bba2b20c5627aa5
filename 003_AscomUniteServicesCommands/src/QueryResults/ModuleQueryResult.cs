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
    public class ModuleQueryResult : QueryResult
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
        public IEnumerable<ModuleContract> Modules { get; set; }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Builds a log summary in the shared shape. With TotalCount 3, BatchCount 3, Index 0
            // and three modules, it gives "{ TC: 3 BC: 3 I: 0 UC: 3 }".
            var stringBuilder = new StringBuilder("{ ");

            // A null Modules is logged as UC: 0, so the summary cannot tell an unset list from an
            // empty one. Count() enumerates the sequence.
            stringBuilder.Append(
                string.Format(
                    "TC: {0} BC: {1} I: {2} UC: {3}",
                    this.TotalCount,
                    this.BatchCount,
                    this.Index,
                    this.Modules?.Count() ?? 0));

            // The closing brace matches the "{ " that started the builder.
            stringBuilder.Append(" }");

            return stringBuilder.ToString();
        }
    }
}
