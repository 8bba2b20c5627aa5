using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.AnonymousQueries
{
	// Message sent from login page without user credentials.
	[DataContract]
	public class ServerGetEnvironmentAnonymousQuery : AnonymousQuery
	{
		public ServerGetEnvironmentAnonymousQuery() { }
	}
}
