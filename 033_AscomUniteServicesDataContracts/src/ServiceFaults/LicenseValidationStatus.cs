/*
 * Serializable reasons for a failed license check; None is the zero default.
 */
namespace Ascom.Unite.Services.DataContracts.ServiceFaults
{
    using System.Runtime.Serialization;

    [DataContract]
    public enum LicenseValidationStatus
    {
        [EnumMember]
        None,

        [EnumMember]
        SoftwareType,

        [EnumMember]
        SiteNotFound,
    }
}
