/*
 * Holds a sequential messaging group for binding. Scalar setters store their value and notify,
 * while the members are kept in one ObservableCollection that lives as long as the model.
 * Assigning MessagingGroupMembers copies the given members into that collection, so views bound to
 * it see collection change events rather than a property change.
 */
namespace Ascom.Unite.Presentation.Facades.Models {
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using UtilityLibrary.Extensions;

    public class SyncSequentialMessagingGroupModel : NotificationModel {
        #region Fields

        /// <summary>
        /// Readonly, so bindings to MessagingGroupMembers keep seeing this same instance across
        /// reassignments.
        /// </summary>
        private readonly ObservableCollection<SyncSequentialMessagingGroupMemberModel> messagingGroupMembers = new ObservableCollection<SyncSequentialMessagingGroupMemberModel>();

        private int id;
        private int moduleId;
        private string description;
        private string callId;
        private string moduleMessagingGroupId;
        private bool permitDiversion;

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

        public string ModuleMessagingGroupId {
            get => this.moduleMessagingGroupId;

            set {
                this.moduleMessagingGroupId = value;
                this.OnPropertyChanged(() => this.ModuleMessagingGroupId);
            }
        }

        /// <summary>
        /// A plain flag; nothing in this model reads it.
        /// </summary>
        public bool PermitDiversion {
            get => this.permitDiversion;

            set {
                this.permitDiversion = value;
                this.OnPropertyChanged(() => this.PermitDiversion);
            }
        }

        public ICollection<SyncSequentialMessagingGroupMemberModel> MessagingGroupMembers {
            get => this.messagingGroupMembers;

            set {
                // Assigning the collection's own instance returns early, because clearing it first
                // would leave nothing to copy.
                if (Equals(value, this.messagingGroupMembers)) {
                    return;
                }

                // No PropertyChanged is raised here. Instead Clear and each Add raise
                // CollectionChanged on the observable collection, so reassigning n members
                // produces one reset event followed by n add events.
                this.messagingGroupMembers.Clear();
                value.ForEach(model => this.messagingGroupMembers.Add(model));
            }
        }

        #endregion
    }
}
