/*
 * Fault adding the integer NumberOfUndefinedLocations to the inherited handling instance id.
 */
namespace Ascom.Unite.Services.DataContracts.ServiceFaults
{
    using System.Runtime.Serialization;

    [DataContract]
    public class OrganizationHasUndefinedLocationsServiceFault : ServiceFault
    {
        [DataMember]
        public int NumberOfUndefinedLocations { get; set; }
    }
}
