/*
 * Result of a server credential check: credential status, optional blocked-until time, the
 * server's UTC clock and host, and database and account details such as server, name, security
 * mode and usernames.
 */
using System;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.QueryResults
{
    [DataContract]
    public class ServerCheckCredentialsQueryResult : QueryResult
    {
        /// <summary>
        /// Unlike the internal verification results, this is its own property and does not touch
        /// the inherited Status.
        /// </summary>
        [DataMember]
        public CredentialStatus CredentialStatus { get; set; }

        [DataMember]
        public DateTime? UserBlockedUntilUtc = null;

        /// <summary>
        /// Public fields, not properties; the default initializers leave strings null, the flag
        /// false and the time at DateTime.MinValue until set.
        /// </summary>
        [DataMember]
        public DateTime ServerUtcDateTime = default;

        [DataMember]
        public string ServerEndpointHost = default;

        [DataMember]
        public string DatabaseServer = default;

        [DataMember]
        public string DatabaseName = default;

        [DataMember]
        public bool IntegratedSecurity = default;

        [DataMember]
        public string DatabaseUsername = default;

        [DataMember]
        public string IisUsername = default;

        [DataMember]
        public string ModuleMessagingServiceUsername = default;
    }
}
