/*
 * Query result reporting the server's current date and time in UTC.
 */
using System;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.QueryResults
{
    [DataContract]
    public class ServerEnvironmentQueryResult : QueryResult
    {
        [DataMember]
        public DateTime UtcDateTime { get; set; }
    }
}
