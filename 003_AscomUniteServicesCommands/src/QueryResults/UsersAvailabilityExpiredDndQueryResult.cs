/*
 * Query result listing the integer ids of users whose do-not-disturb availability has expired.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.QueryResults
{
    [DataContract]
    public class UsersAvailabilityExpiredDndQueryResult : QueryResult
    {
        [DataMember]
        public IEnumerable<int> UserIds { get; set; }
    }
}
