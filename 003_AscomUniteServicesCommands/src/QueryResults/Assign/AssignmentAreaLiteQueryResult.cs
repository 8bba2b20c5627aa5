/*
 * Query result carrying a list of light assignment area contracts, with status from the
 * QueryResult base.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Ascom.Unite.Services.Commands.DataContracts.Assign;

namespace Ascom.Unite.Services.Commands.QueryResults.Assign
{
    [DataContract]
    public class AssignmentAreaLiteQueryResult : QueryResult
    {
        [DataMember]
        public IEnumerable<AssignmentAreaLiteContract> AssignmentAreas { get; set; }
    }
}
