/*
 * Holds one member of a sequential messaging group for binding; each setter stores its value and
 * raises a change notification for that property.
 */
namespace Ascom.Unite.Presentation.Facades.Models {

    public class SyncSequentialMessagingGroupMemberModel : NotificationModel {
        #region Fields

        private int id;
        private string callId;
        private string moduleMessagingGroupMemberId;
        /// <summary>
        /// Id of the SyncSequentialMessagingGroupModel this member belongs to. That group's
        /// MessagingGroupMembers collection holds these member objects.
        /// </summary>
        private int syncSequentialMessagingGroupId;

        #endregion

        #region Public Properties

        public int Id {
            get => this.id;
            set {
                this.id = value;
                this.OnPropertyChanged(() => this.Id);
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
        /// A string identifier kept apart from the numeric Id, so the two are not interchangeable.
        /// </summary>
        public string ModuleMessagingGroupMemberId {
            get => this.moduleMessagingGroupMemberId;

            set {
                this.moduleMessagingGroupMemberId = value;
                this.OnPropertyChanged(() => this.ModuleMessagingGroupMemberId);
            }
        }

        public int SyncSequentialMessagingGroupId {
            get => this.syncSequentialMessagingGroupId;

            set {
                this.syncSequentialMessagingGroupId = value;
                this.OnPropertyChanged(() => this.SyncSequentialMessagingGroupId);
            }
        }
        #endregion
    }
}
