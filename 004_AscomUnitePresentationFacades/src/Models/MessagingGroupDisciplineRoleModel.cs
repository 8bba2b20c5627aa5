/*
 * Describes one role entry of a discipline: its Id, a numeric Level, the AssignmentRoleModel it
 * refers to and the MessagingGroupDisciplineId of its owner. Each setter calls OnPropertyChanged
 * after storing.
 */
using System.Linq.Expressions;

namespace Ascom.Unite.Presentation.Facades.Models
{
    public class MessagingGroupDisciplineRoleModel : NotificationModel
    {
        private int id;
        private int level;
        private AssignmentRoleModel assignmentRole;
        /// <summary>
        /// The owner is held only as an id. Adding this object to a MessagingGroupDisciplineModel's
        /// role list does not set it, so callers set it themselves.
        /// </summary>
        private int messagingGroupDisciplineId;

        public int Id
        {
            get => id;
            set
            {
                id = value;
                OnPropertyChanged(() => Id);
            }
        }

        public int Level
        {
            get => level;
            set
            {
                level = value;
                OnPropertyChanged(() => Level);
            }
        }

        public AssignmentRoleModel AssignmentRole
        {
            get => assignmentRole;
            set
            {
                assignmentRole = value;
                OnPropertyChanged(() => AssignmentRole);
            }
        }

        public int MessagingGroupDisciplineId
        {
            get => messagingGroupDisciplineId;
            set
            {
                messagingGroupDisciplineId = value;
                OnPropertyChanged(() => MessagingGroupDisciplineId);
            }
        }
    }
}
