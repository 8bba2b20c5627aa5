/*
 * Query result carrying source event contracts, with a constructor that builds a ready success
 * result.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Ascom.Unite.Services.Commands.DataContracts;

namespace Ascom.Unite.Services.Commands.QueryResults
{
    [DataContract]
    public class SourceEventQueryResult : QueryResult
    {
        public SourceEventQueryResult()
        {
        }

        /// <summary>
        /// Sets Status to the Ok code and stores the passed collection reference without copying;
        /// the parameterless one leaves Status default and SourceEvents null.
        /// </summary>
        public SourceEventQueryResult(ICollection<SourceEventContract> sourceEvents)
        {
            Status = (int)StatusCodes.Ok;
            SourceEvents = sourceEvents;
        }

        [DataMember]
        public IEnumerable<SourceEventContract> SourceEvents { get; set; }
    }
}
