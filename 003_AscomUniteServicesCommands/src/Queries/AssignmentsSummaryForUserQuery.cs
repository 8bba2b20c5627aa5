using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Queries
{
    /// <summary>
    /// Query to get assignment summary information for a user.
    /// </summary>
    [DataContract]
    public class AssignmentsSummaryForUserQuery : Query
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AssignmentsSummaryForUserQuery"/> class.
        /// </summary>
        /// <param name="userId">User identifier.</param>
        public AssignmentsSummaryForUserQuery(int userId)
        {
            // This is the only constructor, so an instance built in code always carries a user id.
            UserId = userId;
        }

        /// <summary>
        /// Gets or sets the user identifier.
        /// </summary>
        /// <value>The user identifier.</value>
        [DataMember]
        public int UserId { get; set; }
    }
}
