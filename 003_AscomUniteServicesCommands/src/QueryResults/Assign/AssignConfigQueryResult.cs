/*
 * Query result bundling one assignment area with its locations that carry assignment info and a
 * list of light event entries. The status comes from the QueryResult base.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Ascom.Unite.Services.Commands.DataContracts.Assign;

namespace Ascom.Unite.Services.Commands.QueryResults.Assign
{
    [DataContract]
    public class AssignConfigQueryResult : QueryResult
    {
        [DataMember]
        public AssignmentAreaContract AssignmentArea { get; set; }

        [DataMember]
        public IEnumerable<LocationWithAssignInfoContract> LocationsWithAssignInfo { get; set; }

        [DataMember]
        public IEnumerable<EventLiteContract> EventLites { get; set; }
    }
}
