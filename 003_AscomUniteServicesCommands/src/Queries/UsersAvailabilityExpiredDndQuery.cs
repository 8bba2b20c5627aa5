/*
 * Serializable query with no data of its own beyond its base.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Queries
{
    [DataContract]
    public class UsersAvailabilityExpiredDndQuery : Query
    {
    }
}
