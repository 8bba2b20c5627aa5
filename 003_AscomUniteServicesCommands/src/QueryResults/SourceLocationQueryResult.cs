/*
 * Query result carrying source location contracts, with a constructor that builds a ready success
 * result.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Ascom.Unite.Services.Commands.DataContracts;

namespace Ascom.Unite.Services.Commands.QueryResults
{
    [DataContract]
    public class SourceLocationQueryResult : QueryResult
    {
        public SourceLocationQueryResult()
        {
        }

        /// <summary>
        /// Sets Status to the Ok code and stores the passed collection reference; the parameterless
        /// constructor leaves Status default and SourceLocations null.
        /// </summary>
        public SourceLocationQueryResult(ICollection<SourceLocationContract> sourceLocations)
        {
            Status = (int)StatusCodes.Ok;
            SourceLocations = sourceLocations;
        }

        [DataMember]
        public IEnumerable<SourceLocationContract> SourceLocations { get; set; }
    }
}
