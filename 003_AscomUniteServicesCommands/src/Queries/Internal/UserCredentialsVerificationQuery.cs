namespace Ascom.Unite.Services.Commands.Queries.Internal
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Verify the user credentials for a user and possibly get a new access token.
    /// </summary>
    [DataContract]
    public class UserCredentialsVerificationQuery : Query
    {
        /// <summary>
        /// Gets or sets the username.
        /// </summary>
        /// <value>User username.</value>
        [DataMember]
        public string Username { get; set; }

        /// <summary>
        /// Gets or sets the password.
        /// </summary>
        /// <value>User password.</value>
        [DataMember]
        public string Password { get; set; }
    }
}
