/*
 * Extension predicates that classify a messaging group. Each one first requires the Sequential
 * send kind and then checks for a single team kind, so a group with any other send kind matches
 * none of the three.
 */
namespace Ascom.Unite.Services.DataContracts.Helpers
{
    public static class MessagingGroupExtensions
    {
        public static bool IsTeam(this MessagingGroupDataContract messagingGroup)
        {
            // A group whose TeamKind is Team but whose SendKind is not Sequential returns false.
            return (messagingGroup.SendKind == MessagingGroupSendKindDataContract.Sequential) &&
                (messagingGroup.TeamKind == MessagingGroupTeamKindDataContract.Team);
        }

        public static bool IsAssignmentTeam(this MessagingGroupDataContract messagingGroup)
        {
            return (messagingGroup.SendKind == MessagingGroupSendKindDataContract.Sequential) &&
                (messagingGroup.TeamKind == MessagingGroupTeamKindDataContract.AssignmentTeam);
        }

        public static bool IsResponseTeam(this MessagingGroupDataContract messagingGroup)
        {
            return (messagingGroup.SendKind == MessagingGroupSendKindDataContract.Sequential) &&
                (messagingGroup.TeamKind == MessagingGroupTeamKindDataContract.ResponseTeam);
        }
    }
}
