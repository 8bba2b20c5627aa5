namespace Ascom.Unite.Services.Commands.QueryResults
{
    using System.Runtime.Serialization;

    /// <summary>
    /// This file is generated from the Storyboard and must not be changed manually.
    /// <see>Query</see>
    /// <see>QueryHandler</see>
    /// </summary>
    [DataContract]
    public class FunctionalPhoneAssignmentQueryResult : QueryResult
    {
        /// <summary>
        /// The ID of the user as saved in the SiteServer module user table.
        /// </summary>
        [DataMember]
        public int? UserId { get; set; }
    }
}
