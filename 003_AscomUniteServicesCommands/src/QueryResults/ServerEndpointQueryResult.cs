/*
 * Generic query result wrapping server endpoint contracts; it adds no members.
 */
using System.Runtime.Serialization;
using Ascom.Unite.Services.Commands.DataContracts;

namespace Ascom.Unite.Services.Commands.QueryResults
{
    [DataContract]
    public class ServerEndpointQueryResult : GenericQueryResult<ServerEndpointContract>
    {
    }
}
