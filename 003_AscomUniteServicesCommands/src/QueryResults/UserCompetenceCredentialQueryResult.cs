/*
 * Generic query result of user competence credential contracts.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Ascom.Unite.Services.Commands.DataContracts;

namespace Ascom.Unite.Services.Commands.QueryResults
{
    [DataContract]
    public class UserCompetenceCredentialQueryResult : GenericQueryResult<UserCompetenceCredentialContract>
    {
        /// <summary>
        /// Unserialized alias of the inherited Items.
        /// </summary>
        public IEnumerable<UserCompetenceCredentialContract> UserCompetenceCredentials => Items;
    }
}
