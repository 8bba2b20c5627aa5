namespace Ascom.Unite.Services.Commands.QueryResults
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using Ascom.Unite.Services.Commands.DataContracts;

    /// <summary>
    /// This file is generated from the Storyboard and must not be changed manually.
    /// <see>Query</see>
    /// <see>QueryHandler</see>
    /// </summary>
    public class RelationalMapQueryResult : QueryResult
    {
        /// <summary>
        /// This constructor leaves RelationalMaps null and Status at its default value.
        /// </summary>
        public RelationalMapQueryResult()
        {
        }

        /// <summary>
        /// The collection reference is stored as given, so later changes to the caller's collection
        /// show through RelationalMaps.
        /// </summary>
        public RelationalMapQueryResult(ICollection<RelationalMapContract> relationalMaps)
        {
            // Status is set to Success explicitly for a result built from a list of maps.
            this.Status = OperationStatus.Success;
            this.RelationalMaps = relationalMaps;
        }

        [DataMember]
        public IEnumerable<RelationalMapContract> RelationalMaps { get; set; }
    }
}
