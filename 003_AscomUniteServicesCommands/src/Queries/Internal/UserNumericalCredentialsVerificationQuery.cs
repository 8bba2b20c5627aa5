namespace Ascom.Unite.Services.Commands.Queries.Internal
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Verify the user credentials for a user and possibly get a new access token.
    /// </summary>
    [DataContract]
    public class UserNumericalCredentialsVerificationQuery : Query
    {
        /// <summary>
        /// Gets or sets the Numerical UserId.
        /// </summary>
        /// <value>User NumericalUserId.</value>
        [DataMember]
        public string NumericalUserId { get; set; }

        /// <summary>
        /// Gets or sets the Pin.
        /// </summary>
        /// <value>User Pin.</value>
        [DataMember]
        public string Pin { get; set; }
    }
}
