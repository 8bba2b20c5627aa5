/*
 * Has the same shape as LocationQuery with no added members; only the type differs.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Queries
{
    [DataContract]
    public class LocationExQuery : LocationQuery
    {
    }
}
