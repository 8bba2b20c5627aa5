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
    public class OrganizationMiniQueryResult : GenericPaginatedQueryResult<OrganizationMiniContract>
    {
        /// <summary>
        /// Gets the list of result. Generated according to Storyboard
        /// </summary>
        /// <value>
        /// The list of result.
        /// </value>
        public IEnumerable<OrganizationMiniContract> Organizations => this.Items;

        public override string ToString()
        {
            // Counts Items, the same sequence that Organizations returns. A null Items prints UC:
            // 0.
            return string.Format("{{ TC: {0} BC: {1} I: {2} UC: {3} }}", this.TotalCount, this.BatchCount, this.Index, this.Items?.Count() ?? 0);
        }
    }
}
