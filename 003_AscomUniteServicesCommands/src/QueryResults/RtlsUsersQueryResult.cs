/*
 * Paginated query result of RTLS user contracts, with a compact ToString for logging.
 */
using Ascom.Unite.Services.Commands.DataContracts;
using System.Runtime.Serialization;
using System.Linq;
using System.Collections.Generic;

namespace Ascom.Unite.Services.Commands.QueryResults
{
    [DataContract]
    public class RtlsUsersQueryResult : PaginatedQueryResult
    {
        [DataMember]
        public IEnumerable<RtlsUserContract> RtlsUsers { get; set; }

        public override string ToString()
        {
            // E.g. total 50, batch 10, index 20 with 10 users gives "{ TC: 50 BC: 10 I: 20 UC: 10
            // }"; a null list prints 0.
            return $"{{ TC: {TotalCount} BC: {BatchCount} I: {Index} UC: {RtlsUsers?.Count() ?? 0} }}";
        }
    }
}
