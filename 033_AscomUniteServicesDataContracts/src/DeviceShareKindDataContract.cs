/*
 * Wire enum of device share kinds; three base members take values 0 to 2, and the later names are
 * aliases of them.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts
{
    [DataContract]
    public enum DeviceShareKindDataContract
    {
        [EnumMember]
        NotShared,

        [EnumMember]
        SharedWithUserExtension,

        [EnumMember]
        SharedWithDeviceExtension,

        /// <summary>
        /// These aliases are not in base order: Unshared is 0, Shared equals
        /// SharedWithDeviceExtension 2, and SharedLogin equals SharedWithUserExtension 1.
        /// </summary>
        [EnumMember]
        Unshared = NotShared,

        [EnumMember]
        Shared = SharedWithDeviceExtension,

        [EnumMember]
        SharedLogin = SharedWithUserExtension,
    }
}
