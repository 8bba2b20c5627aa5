/*
 * Internal query result carrying the list of user sync contracts, with status from the QueryResult
 * base.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Ascom.Unite.Services.Commands.DataContracts;

namespace Ascom.Unite.Services.Commands.QueryResults.Internal
{
    [DataContract]
    public class UniteUserSyncQueryResult : QueryResult
    {
        [DataMember]
        public IEnumerable<UniteUserSyncContract> Users { get; set; }
    }
}
