/*
 * Query result carrying one user's default voice number as a string.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.QueryResults
{
    [DataContract]
    public class DefaultVoiceNumberByUserQueryResult : QueryResult
    {
        [DataMember]
        public string DefaultVoiceNumber { get; set; }
    }
}
