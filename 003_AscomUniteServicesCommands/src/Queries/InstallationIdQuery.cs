/*
 * A query with no fields; its type alone identifies the request.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Queries
{
    [DataContract]
    public class InstallationIdQuery : Query { }
}
