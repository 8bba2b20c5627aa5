/*
 * Pairs the license content with a Signature string; only the two DataMember properties are
 * serialized.
 */
namespace Ascom.Unite.Services.DataContracts
{
    using System.Runtime.Serialization;

    [DataContract]
    public class ContentDataContract
    {
        [DataMember]
        public LicenseInfoDataContract Content { get; set; }

        [DataMember]
        public string Signature { get; set; }
    }
}
