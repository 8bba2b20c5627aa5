/*
 * Query result saying whether a user has claims.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.QueryResults
{
    [DataContract]
    public class UserClaimsQueryResult : QueryResult
    {
        [DataMember]
        public bool HasClaims { get; set; }

        /// <summary>
        /// E.g. a true flag prints "{ HasClaims: True }".
        /// </summary>
        public override string ToString()
        {
            return $"{{ HasClaims: {HasClaims} }}";
        }
    }
}
