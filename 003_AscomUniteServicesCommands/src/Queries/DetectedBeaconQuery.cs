/*
 * Serializable query with no members of its own.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Queries
{
    [DataContract]
    public class DetectedBeaconQuery : Query
    {
    }
}
