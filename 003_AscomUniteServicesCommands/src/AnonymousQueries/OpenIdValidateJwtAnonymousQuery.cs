/*
 * Anonymous query that carries one serialized OpenIdJwtToken string and declares no constructor.
 */
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.AnonymousQueries
{
	[DataContract]
	public class OpenIdValidateJwtAnonymousQuery : AnonymousQuery
	{
		[DataMember]
		public string OpenIdJwtToken { get; set; }
	}
}
