/*
 * Paginated query result of users with their images.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Ascom.Unite.Services.Commands.DataContracts;

namespace Ascom.Unite.Services.Commands.QueryResults
{
    [DataContract]
    public class UserWithImageQueryResult : GenericPaginatedQueryResult<UserWithImageContract>
    {
        /// <summary>
        /// Unserialized alias of the inherited Items.
        /// </summary>
        public IEnumerable<UserWithImageContract> Users => Items;
    }
}
