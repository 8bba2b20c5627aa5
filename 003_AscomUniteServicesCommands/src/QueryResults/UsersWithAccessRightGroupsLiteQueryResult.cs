/*
 * Paginated query result of users with their light access right groups; it adds no members.
 */
using System.Runtime.Serialization;
using Ascom.Unite.Services.Commands.DataContracts;

namespace Ascom.Unite.Services.Commands.QueryResults
{
    [DataContract]
    public class UsersWithAccessRightGroupsLiteQueryResult : GenericPaginatedQueryResult<UserWithAccessRightGroupLitesContract>
    {
    }
}
