/*
 * Wire enum with three modes for handling initials on import; each member carries EnumMember,
 * which data contract serialization requires for a value to be sent.
 */
using System.Runtime.Serialization;


namespace Ascom.Unite.Services.DataContracts
{
    [DataContract]
    public enum ActiveDirectoryImportInitialsModeDataContract
    {
        [EnumMember]
        Import,

        [EnumMember]
        DoNotImportAndProposeInitials,

        [EnumMember]
        DoNotImportAndLeaveEmpty
    }
}
