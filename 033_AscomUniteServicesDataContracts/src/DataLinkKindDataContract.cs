/*
 * Wire enum of four link kinds, three covering deletion and one named ModuleType, with values 0 to
 * 3.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts
{
    [DataContract]
    public enum DataLinkKindDataContract
    {
        [EnumMember]
        DeleteAllowed,

        [EnumMember]
        DeleteSupportedApiSupplied,

        [EnumMember]
        DeleteNotAllowed,

        [EnumMember]
        ModuleType,
    }
}
