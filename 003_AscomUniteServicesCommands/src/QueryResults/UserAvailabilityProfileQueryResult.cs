/*
 * Paginated query result of user availability profile contracts; it adds no members.
 */
using System.Runtime.Serialization;
using Ascom.Unite.Services.Commands.DataContracts;

namespace Ascom.Unite.Services.Commands.QueryResults
{
    [DataContract]
    public class UserAvailabilityProfileQueryResult : GenericPaginatedQueryResult<UserAvailabilityProfileContract>
    {
    }
}
