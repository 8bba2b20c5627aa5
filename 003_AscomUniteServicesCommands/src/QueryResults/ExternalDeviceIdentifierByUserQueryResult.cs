/*
 * Query result carrying one user's external device identifier as a string.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.QueryResults
{
    [DataContract]
    public class ExternalDeviceIdentifierByUserQueryResult : QueryResult
    {
        [DataMember]
        public string ExternalDeviceIdentifier { get; set; }
    }
}
