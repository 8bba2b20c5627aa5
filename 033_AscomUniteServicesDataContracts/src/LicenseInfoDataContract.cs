/*
 * Wraps the license items as the single serialized member of the license content.
 */
namespace Ascom.Unite.Services.DataContracts
{
    using System.Runtime.Serialization;

    [DataContract]
    public class LicenseInfoDataContract
    {
        [DataMember]
        public LicenseInfoItemsDataContract LicenseInfo { get; set; }
    }
}
