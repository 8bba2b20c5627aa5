/*
 * Paginated query result of mini messaging group contracts, with paging and items from the generic
 * base.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Ascom.Unite.Services.Commands.DataContracts.MessagingGroups;

namespace Ascom.Unite.Services.Commands.QueryResults.MessagingGroups
{
    [DataContract]
    public class MessagingGroupsMiniQueryResult : GenericPaginatedQueryResult<MessagingGroupMiniContract>
    {
        /// <summary>
        /// Unserialized alias of the inherited Items, kept for readable access.
        /// </summary>
        public IEnumerable<MessagingGroupMiniContract> MessagingGroupMinis => Items;
    }
}
