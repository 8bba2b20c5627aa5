/*
 * Team is 0, so a group whose TeamKind is never set reads as Team.
 */
namespace Ascom.Unite.Services.DataContracts
{
    using System.Runtime.Serialization;

    [DataContract]
    public enum MessagingGroupTeamKindDataContract
    {
        [EnumMember]
        Team = 0,

        [EnumMember]
        AssignmentTeam = 1,

        [EnumMember]
        ResponseTeam = 2,
    }
}
