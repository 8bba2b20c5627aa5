/*
 * Flattens one location row into a bindable object: its level, parent id, organization ids and
 * names, integration id and an attached LocationConditionModel. Every setter stores its value and
 * then calls OnPropertyChanged, even when the value is unchanged. Unlike LocationModel, it derives
 * from NotificationModel and keeps no child collection, so the hierarchy shows only through Level
 * and ParentId.
 */
using System.Linq.Expressions;
using Ascom.Unite.UtilityLibrary;

namespace Ascom.Unite.Presentation.Facades.Models
{
    public class LocationWithConditionModel : NotificationModel
    {
        private int id;
        private string name;
        private LocationKindModel kind;
        private int level;
        private int parentId;
        private int organizationId;
        private string organizationName;
        private string organizationParentName;
        private int primaryOrganizationId;
        private string primaryOrganizationName;
        private string primaryOrganizationParentName;
        private int integrationId;
        private LocationConditionModel condition;

        public int Id
        {
            get => id;
            set
            {
                id = value;
                OnPropertyChanged(() => Id);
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

        public LocationKindModel Kind
        {
            get => kind;
            set
            {
                kind = value;
                OnPropertyChanged(() => Kind);
            }
        }

        /// <summary>
        /// Level is a stored number with no link to ParentId, so setting one never recomputes the
        /// other.
        /// </summary>
        public int Level
        {
            get => level;
            set
            {
                level = value;
                OnPropertyChanged(() => Level);
            }
        }

        public int ParentId
        {
            get => parentId;
            set
            {
                parentId = value;
                OnPropertyChanged(() => ParentId);
            }
        }

        /// <summary>
        /// The organization ids and names are separate plain fields. Changing OrganizationId leaves
        /// OrganizationName and OrganizationParentName as they were, so callers set each one. The
        /// same holds for the three primary organization fields.
        /// </summary>
        public int OrganizationId
        {
            get => organizationId;
            set
            {
                organizationId = value;
                OnPropertyChanged(() => OrganizationId);
            }
        }

        public string OrganizationName
        {
            get => organizationName;
            set
            {
                organizationName = value;
                OnPropertyChanged(() => OrganizationName);
            }
        }

        public string OrganizationParentName
        {
            get => organizationParentName;
            set
            {
                organizationParentName = value;
                OnPropertyChanged(() => OrganizationParentName);
            }
        }

        public int PrimaryOrganizationId
        {
            get => primaryOrganizationId;
            set
            {
                primaryOrganizationId = value;
                OnPropertyChanged(() => PrimaryOrganizationId);
            }
        }

        public string PrimaryOrganizationName
        {
            get => primaryOrganizationName;
            set
            {
                primaryOrganizationName = value;
                OnPropertyChanged(() => PrimaryOrganizationName);
            }
        }

        public string PrimaryOrganizationParentName
        {
            get => primaryOrganizationParentName;
            set
            {
                primaryOrganizationParentName = value;
                OnPropertyChanged(() => PrimaryOrganizationParentName);
            }
        }

        public int IntegrationId
        {
            get => integrationId;
            set
            {
                integrationId = value;
                OnPropertyChanged(() => IntegrationId);
            }
        }

        /// <summary>
        /// Only replacing the Condition reference raises a notification here. Edits to properties
        /// of the held LocationConditionModel are reported by that object alone.
        /// </summary>
        public LocationConditionModel Condition
        {
            get => condition;
            set
            {
                condition = value;
                OnPropertyChanged(() => Condition);
            }
        }

        public override string ToString()
        {
            // Interpolation renders a null Name as nothing. Level 2 with Name "ICU" gives "Level:
            // 2 ICU", and with no name it gives "Level: 2 ".
            return $"Level: {Level} {Name}";
        }
    }
}
