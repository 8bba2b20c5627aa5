namespace Ascom.Unite.Services.Commands.QueryResults
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// This file is generated from the Storyboard and must not be changed manually.
    /// <see>Query</see>
    /// <see>QueryHandler</see>
    /// </summary>
    public class InstallationIdQueryResult : QueryResult
    {
        /// <summary>
        /// Get the instaliation GUID
        /// </summary>
        [DataMember]
        public Guid InstallationId { get; set; }
    }
}
