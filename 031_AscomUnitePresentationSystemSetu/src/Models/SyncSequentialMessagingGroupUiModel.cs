/*
 * A bindable model for a sequential messaging group: each setter stores its field and raises a
 * change notification, Name falls back to CallId when Description is empty, and the members are
 * held in a single ObservableCollection that is refilled in place.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Ascom.Unite.Presentation.Extensions;
using Ascom.Unite.Presentation.Facades.Models;

using Prism.Mvvm;

namespace Ascom.Unite.Presentation.SystemSetup.Models
{
    public class SyncSequentialMessagingGroupUiModel : BindableBase
    {
        /// <summary>
        /// Backing fields for the bindable properties below; each is changed only through its
        /// setter, which raises the matching notification.
        /// </summary>
        private int id;
        private int moduleId;
        private string description;
        private string callId;
        private string moduleMessagingGroupId;
        private bool permitDiversion;
        private bool faulted;

        /// <summary>
        /// The description, or the call id when the group has no description.
        /// </summary>
        public string Name => string.IsNullOrEmpty(Description) ? CallId : Description;

        public int Id
        {
            get => this.id;
            set
            {
                this.id = value;
                this.OnPropertyChanged(() => this.Id);
            }
        }

        public int ModuleId
        {
            get => this.moduleId;
            set
            {
                this.moduleId = value;
                this.OnPropertyChanged(() => this.ModuleId);
            }
        }

        public string Description
        {
            get => this.description;
            set
            {
                this.description = value;
                this.OnPropertyChanged(() => this.Description);
            }
        }

        public string CallId
        {
            get => this.callId;
            set
            {
                this.callId = value;
                this.OnPropertyChanged(() => this.CallId);
            }
        }

        public string ModuleMessagingGroupId
        {
            get => this.moduleMessagingGroupId;
            set
            {
                this.moduleMessagingGroupId = value;
                this.OnPropertyChanged(() => this.ModuleMessagingGroupId);
            }
        }

        public bool PermitDiversion
        {
            get => this.permitDiversion;
            set
            {
                this.permitDiversion = value;
                this.OnPropertyChanged(() => this.PermitDiversion);
            }
        }

        public bool Faulted
        {
            get => this.faulted;
            set
            {
                this.faulted = value;
                this.OnPropertyChanged(() => this.Faulted);
            }
        }

        /// <summary>
        /// The setter copies the given items into the existing collection and raises no property
        /// change, so bound views keep the same instance and react to its collection notifications.
        /// </summary>
        public ICollection<SyncSequentialMessagingGroupMemberModel> MessagingGroupMembers
        {
            get => this.messagingGroupMembers;
            set
            {
                // Clearing happens first, so passing this same collection as the value would empty
                // it before anything is copied.
                this.messagingGroupMembers.Clear();
                this.messagingGroupMembers.AddRange(value);
            }
        }

        /// <summary>
        /// Readonly, so the collection instance handed out by MessagingGroupMembers stays the same
        /// for the object's lifetime.
        /// </summary>
        private readonly ObservableCollection<SyncSequentialMessagingGroupMemberModel> messagingGroupMembers = new ObservableCollection<SyncSequentialMessagingGroupMemberModel>();
    }
}
