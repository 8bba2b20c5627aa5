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
    public class ModuleRoleQueryResult : QueryResult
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
        public IEnumerable<ModuleRoleContract> ModuleRoles { get; set; }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Builds the shared paging summary for module roles. For example, 50, 10, 20 and ten
            // roles give "{ TC: 50 BC: 10 I: 20 UC: 10 }".
            var stringBuilder = new StringBuilder("{ ");

            // The null-conditional count keeps ToString from throwing when ModuleRoles was never
            // assigned, and in that case it prints 0.
            stringBuilder.Append(
                string.Format(
                    "TC: {0} BC: {1} I: {2} UC: {3}",
                    this.TotalCount,
                    this.BatchCount,
                    this.Index,
                    this.ModuleRoles?.Count() ?? 0));

            // The closing brace matches the opening "{ " of the builder.
            stringBuilder.Append(" }");

            return stringBuilder.ToString();
        }
    }
}
