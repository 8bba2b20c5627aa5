/*
 * Query result carrying user assignment contracts for a location, with status from the base.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Ascom.Unite.Services.Commands.DataContracts;

namespace Ascom.Unite.Services.Commands.QueryResults
{
    [DataContract]
    public class UserAssignmentsForLocationQueryResult : QueryResult
    {

        [DataMember]
        public IEnumerable<UserAssignmentsForLocationContract> Assignments { get; set; }
    }
}
