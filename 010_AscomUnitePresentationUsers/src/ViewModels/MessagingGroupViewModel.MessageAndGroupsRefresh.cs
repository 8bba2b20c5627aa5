using Ascom.Unite.Presentation.Facades.Models;

namespace Ascom.Unite.Presentation.Users.ViewModels
{
    /// <summary>
    /// Members of the messaging group editor that the other parts use.
    /// </summary>
    public partial class MessagingGroupViewModel
    {
        private string message;

        /// <summary>
        /// Message shown over the editor; cleared when the group is reloaded from the server.
        /// </summary>
        public string Message
        {
            get => message;
            set
            {
                message = value;
                OnPropertyChanged(() => Message);
            }
        }

        /// <summary>
        /// Empties the group and role candidate lists so they are searched again with the filters
        /// of the given site.
        /// </summary>
        private void RefreshGroupsAndRoles(SiteModel site)
        {
            messagingGroupGroupsMemberOrCandidateCollectionView.Clear();
            messagingGroupGroupsMemberOrCandidateCollectionView.Refresh();
            messagingGroupAssignmentRolesMemberOrCandidateCollectionView.Clear();
            messagingGroupAssignmentRolesMemberOrCandidateCollectionView.Refresh();
        }

        /// <summary>
        /// Organization kinds of the assignment areas as the assign queries return them.
        /// </summary>
        private static class OrganizationKindEnum
        {
            public const int WorkGroup = (int)OrganizationKindModel.Custom;
        }
    }
}
