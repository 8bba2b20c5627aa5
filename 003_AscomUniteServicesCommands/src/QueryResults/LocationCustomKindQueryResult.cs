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
    public class LocationCustomKindQueryResult : GenericPaginatedQueryResult<LocationCustomKindContract>
    {
        /// <summary>
        /// Gets the list of result. Generated according to Storyboard
        /// </summary>
        /// <value>
        /// The list of result.
        /// </value>
        public IEnumerable<LocationCustomKindContract> LocationCustomKinds => this.Items;
    }
}
