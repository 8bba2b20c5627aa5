namespace Ascom.Unite.Services.Commands.Queries.Internal
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Verify the credentials for the service client and possibly get a new access token.
    /// </summary>
    [DataContract]
    public class ServerCheckCredentialsQuery : Query
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ServerCheckCredentialsQuery"/> class.
        /// </summary>
        /// <param name="username">Service client username.</param>
        /// <param name="password">Service client password.</param>
        public ServerCheckCredentialsQuery(string username, string password)
        {
            // Both values go into DataMember properties, so the password travels in the serialized
            // query and is not added by ToString.
            this.Username = username;
            // Neither argument is checked, so null or empty values reach the receiver unchanged.
            this.Password = password;
        }

        /// <summary>
        /// Gets or sets the username.
        /// </summary>
        /// <value>Service client username.</value>
        [DataMember]
        public string Username { get; set; }

        /// <summary>
        /// Gets or sets the password.
        /// </summary>
        /// <value>Service client password.</value>
        [DataMember]
        public string Password { get; set; }
    }
}
