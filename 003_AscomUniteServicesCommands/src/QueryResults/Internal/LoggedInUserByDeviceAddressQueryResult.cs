/*
 * Query result holding a nullable user id found by device address; null means no id was set.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.QueryResults.Internal
{
    [DataContract]
    public class LoggedInUserByDeviceAddressQueryResult : QueryResult
    {
        [DataMember]
        public int? UserId { get; set; }
    }
}
