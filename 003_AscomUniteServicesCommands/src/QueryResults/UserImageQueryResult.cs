/*
 * Paginated query result of image contracts, with a compact ToString for logging.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Ascom.Unite.Services.Commands.DataContracts;

namespace Ascom.Unite.Services.Commands.QueryResults
{
    [DataContract]
    public class UserImageQueryResult : PaginatedQueryResult
    {
        [DataMember]
        public IEnumerable<ImageContract> Images { get; set; }

        /// <summary>
        /// E.g. total 8, batch 4, index 4 with 4 images gives "{ TC: 8 BC: 4 I: 4 UC: 4 }"; null
        /// prints 0.
        /// </summary>
        public override string ToString()
        {
            return $"{{ TC: {TotalCount} BC: {BatchCount} I: {Index} UC: {Images?.Count() ?? 0} }}";
        }
    }
}
