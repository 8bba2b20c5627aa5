/*
 * Serializable query object whose only data is the id of the user whose external device identifier
 * is requested.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Queries
{
    [DataContract]
    public class ExternalDeviceIdentifierByUserQuery : Query
    {
        public ExternalDeviceIdentifierByUserQuery(int userId)
        {
            UserId = userId;
        }

        [DataMember]
        public int UserId { get; set; }
    }
}
