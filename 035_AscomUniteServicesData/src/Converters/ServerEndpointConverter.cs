/*
 * Copies server endpoint data between the entity and its contract: Convert exports id, timestamp,
 * host and port, while Populate imports only host and port.
 */
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Services.Data.Converters
{
    internal static class ServerEndpointConverter
    {
        public static ServerEndpointDataContract Convert(this ServerEndpoint item)
        {
            return new ServerEndpointDataContract
                   {
                       Id = item.Id,
                       Timestamp = item.Timestamp,
                       Host = item.Host,
                       Port = item.Port,
                   };
        }

        /// <summary>
        /// Id and Timestamp on the target are left as they were.
        /// </summary>
        public static void Populate(this ServerEndpoint target,
                                    ServerEndpointDataContract source)
        {
            target.Host = source.Host;
            target.Port = source.Port;
        }
    }
}
