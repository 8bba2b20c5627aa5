/*
 * Holds a multicast messaging group for binding, and each scalar setter raises a change
 * notification. Module category ids and members live in readonly lists whose contents are replaced
 * on assignment, so the getters always return the same instances. It derives from
 * NotificationModel rather than TimestampModel, so it carries no timestamp or model operation.
 */
namespace Ascom.Unite.Presentation.Facades.Models {
    using System.Collections.Generic;

    public class SyncMulticastMessagingGroupModel : NotificationModel {
        #region Fields

        private readonly List<int> moduleCategoryIds = new List<int>();

        /// <summary>
        /// Members are plain SyncMulticastMessagingGroupMemberModel pairs, so editing a member's Id
        /// or CallId raises no notification anywhere.
        /// </summary>
        private readonly List<SyncMulticastMessagingGroupMemberModel> messagingGroupMembers = new List<SyncMulticastMessagingGroupMemberModel>();

        private int id;
        private int moduleId;
        private string description;
        private string callId;
        private string groupNumber;
        private string moduleMessagingGroupId;

        #endregion

        #region Public Properties

        public int Id {
            get => this.id;
            set {
                this.id = value;
                this.OnPropertyChanged(() => this.Id);
            }
        }

        public int ModuleId {
            get => this.moduleId;

            set {
                this.moduleId = value;
                this.OnPropertyChanged(() => this.ModuleId);
            }
        }

        public string Description {
            get => this.description;

            set {
                this.description = value;
                this.OnPropertyChanged(() => this.Description);
            }
        }

        public string CallId {
            get => this.callId;

            set {
                this.callId = value;
                this.OnPropertyChanged(() => this.CallId);
            }
        }

        /// <summary>
        /// GroupNumber is stored separately from CallId, and neither is derived from the other
        /// here.
        /// </summary>
        public string GroupNumber {
            get => this.groupNumber;

            set {
                this.groupNumber = value;
                this.OnPropertyChanged(() => this.GroupNumber);
            }
        }

        public string ModuleMessagingGroupId {
            get => this.moduleMessagingGroupId;

            set {
                this.moduleMessagingGroupId = value;
                this.OnPropertyChanged(() => this.ModuleMessagingGroupId);
            }
        }

        public IEnumerable<int> ModuleCategoryIds {
            get => this.moduleCategoryIds;

            set {
                // Clears and refills the existing list, then raises one notification for the whole
                // property rather than one per id.
                this.moduleCategoryIds.Clear();
                this.moduleCategoryIds.AddRange(value);
                this.OnPropertyChanged(() => this.ModuleCategoryIds);
            }
        }

        public IEnumerable<SyncMulticastMessagingGroupMemberModel> MessagingGroupMembers {
            get => this.messagingGroupMembers;

            set {
                // Reassigning the list's own instance returns early, because Clear would otherwise
                // empty the source before AddRange copies it.
                if (Equals(value, this.messagingGroupMembers)) {
                    return;
                }

                this.messagingGroupMembers.Clear();
                this.messagingGroupMembers.AddRange(value);
                this.OnPropertyChanged(() => this.MessagingGroupMembers);
            }
        }

        #endregion
    }
}
