namespace Ascom.Unite.Services.Commands.Queries.Internal
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Verify if the <see cref="User"/> should be created or updated on where the credentials are coming from
    /// </summary>
    [DataContract]
    public class UniteUserSyncQuery : Query
    {
        /// <summary>
        /// Nullable, so a query sent without a user id serializes as null rather than as zero.
        /// </summary>
        [DataMember]
        public int? UserId { get; set; }
    }
}
