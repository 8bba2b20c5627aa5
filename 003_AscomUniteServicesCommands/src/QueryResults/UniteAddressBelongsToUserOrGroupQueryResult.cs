/*
 * Generic query result wrapping items that tell which user or group a Unite address belongs to.
 */
using System.Runtime.Serialization;
using Ascom.Unite.Services.Commands.DataContracts;

namespace Ascom.Unite.Services.Commands.QueryResults
{
    [DataContract]
    public class UniteAddressBelongsToUserOrGroupQueryResult : GenericQueryResult<UniteAddressBelongsToUserOrGroupContract>
    {

    }
}
