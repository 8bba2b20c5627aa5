namespace Ascom.Unite.Services.Commands.QueryResults
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using Ascom.Unite.Services.Commands.DataContracts;

    /// <summary>
    /// The active directory query result.
    /// </summary>
    [DataContract]
    public class ActiveDirectoryQueryResult : QueryResult
    {
        /// <summary>
        /// Gets or sets the active directories.
        /// </summary>
        [DataMember]
        public IEnumerable<ActiveDirectoryContract> ActiveDirectories { get; set; }
    }
}
