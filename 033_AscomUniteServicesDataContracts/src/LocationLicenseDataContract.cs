/*
 * Location licence usage for one integration kind: the total licensed count, the number allocated
 * overall and the part of that allocated by the current integration.
 */
namespace Ascom.Unite.Services.DataContracts
{
    using System.Runtime.Serialization;

    [DataContract]
    public class LocationLicenseDataContract
    {
        [DataMember]
        public IntegrationKindDataContract Kind { get; set; }

        [DataMember]
        public int TotalLocations { get; set; }

        [DataMember]
        public int AllocatedLocations { get; set; }

        [DataMember]
        public int CurrentIntegrationAllocatedLocations { get; set; }
    }
}
