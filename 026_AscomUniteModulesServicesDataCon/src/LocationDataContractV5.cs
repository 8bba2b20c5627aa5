/*
 * Adds no members, so it has the same wire shape as its base.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Modules.Services.DataContracts
{
    [DataContract]
    public class LocationDataContractV5 : LocationDataContractV3And4
    {
    }
}
