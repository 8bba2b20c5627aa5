/*
 * Paginated query result of user contracts, with a compact ToString for logging.
 */
using System.Linq;
using System.Runtime.Serialization;
using System.Collections.Generic;

using Ascom.Unite.Services.Commands.DataContracts;

namespace Ascom.Unite.Services.Commands.QueryResults
{
    [DataContract]
    public class UserQueryResult : PaginatedQueryResult
    {
        [DataMember]
        public IEnumerable<UserContract> Users { get; set; }

        /// <summary>
        /// E.g. total 100, batch 25, index 50 with 25 users gives "{ TC: 100 BC: 25 I: 50 UC: 25
        /// }"; null prints 0.
        /// </summary>
        public override string ToString()
        {
            return $"{{ TC: {TotalCount} BC: {BatchCount} I: {Index} UC: {Users?.Count() ?? 0} }}";
        }
    }
}
