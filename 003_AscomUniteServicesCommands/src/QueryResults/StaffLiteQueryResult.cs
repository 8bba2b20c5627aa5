/*
 * Query result carrying a list of light staff contracts, with status from the base.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

using Ascom.Unite.Services.Commands.DataContracts;

namespace Ascom.Unite.Services.Commands.QueryResults
{
    [DataContract]
    public class StaffLiteQueryResult : QueryResult
    {
        [DataMember]
        public IEnumerable<StaffLiteContract> Staff { get; set; }
    }
}
