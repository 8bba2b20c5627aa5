/*
 * Names a query for server endpoints, selected by the ids that are handed to the IdQuery base.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Queries
{
  [DataContract]
  public class ServerEndpointQuery : IdQuery
  {
    public ServerEndpointQuery(params int[] ids) : base(ids)
    {
    }
  }
}
