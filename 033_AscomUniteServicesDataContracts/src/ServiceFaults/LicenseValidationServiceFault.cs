/*
 * Fault reporting a license check through software type, key, site id, count and a
 * LicenseValidationStatus reason that reads as None unless set.
 */
namespace Ascom.Unite.Services.DataContracts.ServiceFaults
{
    using System.Runtime.Serialization;

    [DataContract]
    public class LicenseValidationServiceFault : ServiceFault
    {
        [DataMember]
        public string SoftwareType { get; set; }

        [DataMember]
        public string Key { get; set; }

        [DataMember]
        public int SiteId { get; set; }

        [DataMember]
        public int Count { get; set; }

        [DataMember]
        public LicenseValidationStatus Reason { get; set; }
    }
}
