/*
 * Query result carrying the list of user module authorization contracts, with status from the
 * base.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Ascom.Unite.Services.Commands.DataContracts;

namespace Ascom.Unite.Services.Commands.QueryResults
{
    [DataContract]
    public class UserModuleAuthorizationQueryResult : QueryResult
    {
        [DataMember]
        public IEnumerable<UserModuleAuthorizationContract> UserModuleAuthorizations { get; set; }
    }
}
