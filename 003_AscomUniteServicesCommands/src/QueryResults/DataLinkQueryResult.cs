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
    public class DataLinkQueryResult : PaginatedQueryResult
    {
        /// <summary>
        /// Gets or sets the elements. Generated according to Storyboard
        /// </summary>
        /// <value>
        /// The elements.
        /// </value>
        [DataMember]
        public IEnumerable<DataLinkContract> DataLinks { get; set; }

        public override string ToString()
        {
            // The doubled braces are escapes in string.Format and print as single literal braces.
            // A null DataLinks prints as UC: 0.
            return string.Format("{{ TC: {0} BC: {1} I: {2} UC: {3} }}", this.TotalCount, this.BatchCount, this.Index, this.DataLinks?.Count() ?? 0);
        }
    }
}
