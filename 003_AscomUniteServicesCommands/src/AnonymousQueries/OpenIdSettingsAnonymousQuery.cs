/*
 * Parameterless anonymous query; the class adds no serialized members of its own.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.AnonymousQueries
{
	[DataContract]
	public class OpenIdSettingsAnonymousQuery : AnonymousQuery
	{
		public OpenIdSettingsAnonymousQuery() { }
	}
}
