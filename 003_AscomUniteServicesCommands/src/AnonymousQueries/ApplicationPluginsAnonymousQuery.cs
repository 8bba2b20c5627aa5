/*
 * Anonymous query with no parameters, whose class adds no data members of its own.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.AnonymousQueries
{
	[DataContract]
	public class ApplicationPluginsAnonymousQuery : AnonymousQuery 
	{
		public ApplicationPluginsAnonymousQuery() { }
	}
}
