/*
 * Declares no members of its own beyond the base fault's handling instance id.
 */
namespace Ascom.Unite.Services.DataContracts.ServiceFaults
{
    using System.Runtime.Serialization;

    [DataContract]
    public class InvalidLicenseContentServiceFault : ServiceFault
    {
    }
}
