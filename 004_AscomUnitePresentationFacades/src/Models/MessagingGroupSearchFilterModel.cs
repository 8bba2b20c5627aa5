/*
 * Carries the criteria for a messaging group search. Server endpoint, module IDs, send kinds and
 * organization IDs each call OnPropertyChanged when set, while the two nullable include flags are
 * plain auto-properties.
 */
namespace Ascom.Unite.Presentation.Facades.Models
{
    using System.Collections.Generic;

    public class MessagingGroupSearchFilterModel : NotificationModel
    {
        private ServerEndpointModel serverEndpoint;
        private IEnumerable<int> moduleIds;
        private IEnumerable<MessagingGroupSendKindModel> sendKinds;
        private IEnumerable<int> organizationIds;

        public ServerEndpointModel ServerEndpoint
        {
            get => serverEndpoint;
            set
            {
                serverEndpoint = value;
                OnPropertyChanged(() => ServerEndpoint);
            }
        }

        /// <summary>
        /// Each sequence filter is stored by reference rather than copied, so later changes to the
        /// caller's collection show through the property without a new notification.
        /// </summary>
        public IEnumerable<int> ModuleIds
        {
            get => moduleIds;
            set
            {
                moduleIds = value;
                OnPropertyChanged(() => ModuleIds);
            }
        }

        public IEnumerable<MessagingGroupSendKindModel> SendKinds
        {
            get => sendKinds;
            set
            {
                sendKinds = value;
                OnPropertyChanged(() => SendKinds);
            }
        }

        public IEnumerable<int> OrganizationIds
        {
            get => organizationIds;
            set
            {
                organizationIds = value;
                OnPropertyChanged(() => OrganizationIds);
            }
        }

        /// <summary>
        /// Being nullable, this flag has three states, and assigning it raises no change
        /// notification, unlike the filters above.
        /// </summary>
        public bool? IncludeAssignmentTeams { get; set; }

        /// <summary>
        /// Callers may include or exclude response teams; the converter overrides it from SendKinds when any are given.
        /// </summary>
        public bool? IncludeResponseTeams { get; set; }
    }
}
