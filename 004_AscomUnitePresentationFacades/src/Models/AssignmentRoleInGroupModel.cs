/*
 * Represents a role within a group for binding: id, name, role type, owning organization and a
 * list of messaging groups. The messaging group collection is created once and never replaced; its
 * setter adds incoming items into it, so anything bound to that collection stays attached. The
 * role type label and the joined group names are computed on each read.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Ascom.Unite.UtilityLibrary.Extensions;
using System.Linq;

namespace Ascom.Unite.Presentation.Facades.Models
{
    /// <summary>
    /// Represent small object AssignmentRoleModel which is used
    /// by AssignmentModel only.
    /// </summary>
    public class AssignmentRoleInGroupModel : NotificationModel
    {
        private readonly ObservableCollection<IdNameModel> messagingGroups = new ObservableCollection<IdNameModel>();

        #region Properties

        private int id;

        public int Id
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
                OnPropertyChanged(() => Id);
            }
        }

        private string name;

        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
                OnPropertyChanged(() => Name);
            }
        }

        private AssignmentRoleTypeEnumModel assignmentRoleType;

        public AssignmentRoleTypeEnumModel AssignmentRoleType
        {
            get
            {
                return assignmentRoleType;
            }
            set
            {
                assignmentRoleType = value;
                OnPropertyChanged(() => AssignmentRoleType);
                // AssignmentRoleTypeString is derived from this value, so it is notified here too.
                OnPropertyChanged(() => AssignmentRoleTypeString);
            }
        }

        public string AssignmentRoleTypeString
        {
            // Organization is shown as Unit; every other role type shows its enum name.
            get { return AssignmentRoleType != AssignmentRoleTypeEnumModel.Organization ? AssignmentRoleType.ToString() : "Unit"; }
        }

        private int organizationId;

        public int OrganizationId
        {
            get
            {
                return organizationId;
            }
            set
            {
                organizationId = value;
                OnPropertyChanged(() => OrganizationId);
            }
        }

        private string organizationName;

        public string OrganizationName
        {
            get
            {
                return organizationName;
            }
            set
            {
                organizationName = value;
                OnPropertyChanged(()=> OrganizationName);
            }
        }
        #endregion

        #region Methods        

        public override string ToString()
        {
            return string.Format("{0} {1} {2}", Id, Name, OrganizationName);
        }

        public ICollection<IdNameModel> MessagingGroups
        {
            get
            {
                return messagingGroups;
            }
            set
            {
                // Guards against assigning the collection to itself: clearing first would empty
                // the very source that AddRange then reads from.
                if (Equals(value, messagingGroups))
                {
                    return;
                }

                messagingGroups.Clear();
                // Items from the incoming collection are added into the existing instance, so the
                // caller's collection object is not kept.
                messagingGroups.AddRange(value);

                OnPropertyChanged(() => MessagingGroups);
            }
        }

        public string MessagingGroupNames
        {
            get
            {
                // Joins the group names with a comma and space, e.g. groups named A and B give "A,
                // B"; no notification is raised for this property when the groups change.
                return string.Join(", ", messagingGroups.Select(item => item.Name));
            }
        }

        #endregion
    }
}
