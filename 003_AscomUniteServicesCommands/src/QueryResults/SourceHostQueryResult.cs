/*
 * Query result carrying the list of source host contracts, with status from the base.
 */
using Ascom.Unite.Services.Commands.DataContracts;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.QueryResults
{
    [DataContract]
    public class SourceHostQueryResult : QueryResult
    {
        [DataMember]
        public IEnumerable<SourceHostContract> SourceHosts { get; set; }
    }
}
