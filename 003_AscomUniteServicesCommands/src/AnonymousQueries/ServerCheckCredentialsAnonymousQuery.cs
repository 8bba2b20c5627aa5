/*
 * Anonymous query carrying a credential check. The constructor copies a username, a password, an
 * OpenID JWT, a client UTC time and a server URL into serialized members without checking any of
 * them.
 */
using Newtonsoft.Json;
using System;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.AnonymousQueries
{
	[DataContract]
	public class ServerCheckCredentialsAnonymousQuery : AnonymousQuery
	{
		public ServerCheckCredentialsAnonymousQuery(string username, string password, string openIdJwt,
			DateTime clientUtcDateTime, string serverUrl)
		{
			this.Username = username;
			this.Password = password;
			this.OpenIdJwt = openIdJwt;
			this.ClientUtcDateTime = clientUtcDateTime;
			this.ServerUrl = serverUrl;
		}

		[DataMember]
		public string Username { get; set; }

		[DataMember]
		public string Password { get; set; }

		[DataMember]
		public string OpenIdJwt { get; set; }

		/// <summary>
		/// This is a public field, not a property, and DataMember serializes it the same way.
		/// </summary>
		[DataMember]
		public DateTime ClientUtcDateTime;

		[DataMember]
		public string ServerUrl { get; set; }
	}
}
