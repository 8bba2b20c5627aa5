/*
 * Query result listing light assignment areas for a user's general roles, looked up by
 * credentials.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Ascom.Unite.Services.Commands.DataContracts.Assign;

namespace Ascom.Unite.Services.Commands.QueryResults.Assign
{
    [DataContract]
    public class GeneralRoleAreasByUserCredentialsQueryResult : QueryResult
    {
        [DataMember]
        public IEnumerable<AssignmentAreaLiteContract> AssignmentAreas { get; set; }
    }
}
