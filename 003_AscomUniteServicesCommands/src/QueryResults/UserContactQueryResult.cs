/*
 * Paginated query result of user contact contracts.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Ascom.Unite.Services.Commands.DataContracts;

namespace Ascom.Unite.Services.Commands.QueryResults
{
    [DataContract]
    public class UserContactQueryResult : GenericPaginatedQueryResult<UserContactContract>
    {
        /// <summary>
        /// Unserialized alias of the inherited Items.
        /// </summary>
        public IEnumerable<UserContactContract> Users => Items;
    }
}
