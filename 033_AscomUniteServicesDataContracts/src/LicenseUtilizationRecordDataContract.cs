/*
 * One license utilization record: the record id, the site as a nested SiteDataContract, the
 * software type, the license key and an integer count that the record states as consumed.
 */
namespace Ascom.Unite.Services.DataContracts
{
    using System.Runtime.Serialization;

    [DataContract]
    public class LicenseUtilizationRecordDataContract
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public SiteDataContract Site { get; set; }

        [DataMember]
        public string SoftwareType { get; set; }

        [DataMember]
        public string LicenseKey { get; set; }

        [DataMember]
        public int ConsumedCount { get; set; }
    }
}
