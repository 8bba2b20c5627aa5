/*
 * Paginated query result of user role contracts.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Ascom.Unite.Services.Commands.DataContracts;

namespace Ascom.Unite.Services.Commands.QueryResults
{
    [DataContract]
    public class UserRoleQueryResult : GenericPaginatedQueryResult<UserRoleContract>
    {
        /// <summary>
        /// Unserialized alias of the inherited Items.
        /// </summary>
        public IEnumerable<UserRoleContract> UserRoles => Items;
    }
}
