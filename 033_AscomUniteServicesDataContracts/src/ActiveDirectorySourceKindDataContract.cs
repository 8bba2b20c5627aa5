/*
 * Wire enum naming the import source: the directory itself, or a file.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts
{
    [DataContract]
    public enum ActiveDirectorySourceKindDataContract
    {
        [EnumMember]
        ActiveDirectory,

        [EnumMember]
        File,
    }
}
