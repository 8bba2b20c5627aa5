namespace Ascom.Unite.Services.Commands.QueryResults
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    /// <summary>
    /// This file is generated from the Storyboard and must not be changed manually.
    /// <see>Query</see>
    /// <see>QueryHandler</see>
    /// </summary>
    [DataContract]
    public class OpenIdValidateJwtAnonymousQueryResult : QueryResult
    {
        /// <summary>
        /// Gets or sets the status.
        /// </summary>
        /// <value>
        /// The status.
        /// </value>
        [DataMember]
        public CredentialStatus CredentialStatus { get; set; }

        /// <summary>
        /// Gets or sets the error message.
        /// </summary>
        /// <value>
        /// The error message.
        /// </value>
        [DataMember]
        public string ErrorMessage { get; set; }

        /// <summary>
        /// Gets or sets the sub.
        /// </summary>
        /// <value>
        /// The sub.
        /// </value>
        [DataMember]
        public string TokenSubject { get; set; }

        /// <summary>
        /// Gets or sets the username.
        /// </summary>
        /// <value>
        /// The username.
        /// </value>
        [DataMember]
        public string Username { get; set; }

        /// <summary>
        /// Gets or sets the get user organizations.
        /// </summary>
        /// <value>
        /// The get user organizations.
        /// </value>
        [DataMember]
        public bool GetUserOrganizations { get; set; }

        /// <summary>
        /// Gets or sets the organization.
        /// </summary>
        /// <value>
        /// The organization.
        /// </value>
        [DataMember]
        public IEnumerable<int> OrganizationIdsByOpenId { get; set; }

        /// <summary>
        /// Gets or sets the get user access rights.
        /// </summary>
        /// <value>
        /// The get user access rights.
        /// </value>
        [DataMember]
        public bool GetUserAccessRights { get; set; }

        /// <summary>
        /// Gets or sets the access right.
        /// </summary>
        /// <value>
        /// The user access rights.
        /// </value>
        [DataMember]
        public IEnumerable<Guid> AccessRightIdsByOpenId { get; set; }
    }
}
