/*
 * Models a discipline within a messaging group: its Id, the owning MessagingGroupId, a Name, and
 * its MessagingGroupDisciplineRoleModel entries. The entries are kept in one fixed
 * ObservableCollection, in the order they were added.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Ascom.Unite.UtilityLibrary.Extensions;
using System.Linq.Expressions;

namespace Ascom.Unite.Presentation.Facades.Models
{
    public class MessagingGroupDisciplineModel : NotificationModel
    {
        private readonly ObservableCollection<MessagingGroupDisciplineRoleModel> messagingGroupDisciplineRoles = new ObservableCollection<MessagingGroupDisciplineRoleModel>();

        private int id;
        private int messagingGroupId;
        private string name;

        public int Id
        {
            get => id;
            set
            {
                id = value;
                OnPropertyChanged(() => Id);
            }
        }

        public int MessagingGroupId
        {
            get => messagingGroupId;
            set
            {
                messagingGroupId = value;
                OnPropertyChanged(() => MessagingGroupId);
            }
        }

        public string Name
        {
            get => name;
            set
            {
                name = value;
                OnPropertyChanged(() => Name);
            }
        }

        public ICollection<MessagingGroupDisciplineRoleModel> MessagingGroupDisciplineRoles
        {
            get => messagingGroupDisciplineRoles;
            set
            {
                // Assigning the collection to itself returns early, because Clear would otherwise
                // empty the source before AddRange copies it.
                if (Equals(value, messagingGroupDisciplineRoles)) return;

                messagingGroupDisciplineRoles.Clear();
                messagingGroupDisciplineRoles.AddRange(value);

                // Unlike the other collection setters in these models, this one also raises
                // OnPropertyChanged for the property after refilling. This comes on top of the
                // collection's own change events.
                OnPropertyChanged(() => MessagingGroupDisciplineRoles);
            }
        }
    }
}
