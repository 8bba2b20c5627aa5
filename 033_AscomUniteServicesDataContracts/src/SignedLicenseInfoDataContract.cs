/*
 * WCF contract that wraps one signed license content object as its only member.
 */
namespace Ascom.Unite.Services.DataContracts
{
    using System.Runtime.Serialization;

    [DataContract]
    public class SignedLicenseInfoDataContract
    {
        [DataMember]
        public ContentDataContract SignedContent { get; set; }
    }
}
