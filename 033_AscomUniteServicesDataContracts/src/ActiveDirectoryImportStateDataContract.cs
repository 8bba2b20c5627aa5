/*
 * Wire enum for the import state, with five members serialized by name and implicit values running
 * from SyncRequired 0 to Failed 4.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts
{
    [DataContract]
    public enum ActiveDirectoryImportStateDataContract
    {
        [EnumMember]
        SyncRequired,

        [EnumMember]
        InitializingSync,

        [EnumMember]
        InProgress,

        [EnumMember]
        Succeeded,

        [EnumMember]
        Failed,
    }
}
