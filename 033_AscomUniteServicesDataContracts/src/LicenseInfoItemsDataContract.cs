/*
 * Carries two license key strings and a software type, each serialized as a DataMember.
 */
namespace Ascom.Unite.Services.DataContracts
{
    using System.Runtime.Serialization;

    [DataContract]
    public class LicenseInfoItemsDataContract
    {
        [DataMember]
        public string IntegrationLicenseKey { get; set; }

        [DataMember]
        public string LocationLicenseKey { get; set; }

        [DataMember]
        public string SoftwareType { get; set; }
    }
}
