/*
 * Bindable row pairing a location's identity and place in a hierarchy with its condition and
 * integration. The identity and hierarchy data are Kind, Level, ParentId, organization ids and a
 * names string; the other data are a LocationConditionGuiModel and an integration id. Each setter
 * stores the value and raises a change notification through TimestampModel, whether or not the
 * value changed.
 */
using Ascom.Unite.Presentation.Facades.Models;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Models
{
    public class LocationWithConditionGuiModel : TimestampModel
    {
        /// <summary>
        /// Starts true, so a new row counts as enabled until told otherwise.
        /// </summary>
        private bool isEnabled = true;
        private int id;
        private string name;
        private LocationKindModel kind;
        private int level;
        private int parentId;
        private int organizationId;
        private string organizationTreeNames;
        private int integrationId;
        private LocationConditionGuiModel condition;
        private int primaryOrganizationId;

        public bool IsEnabled
        {
            get => isEnabled;
            set
            {
                isEnabled = value;
                OnPropertyChanged(() => IsEnabled);
            }
        }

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

        public int Level
        {
            get => level;
            set
            {
                level = value;
                OnPropertyChanged(() => Level);
            }
        }

        /// <summary>
        /// The hierarchy is kept only as numbers here. ParentId and Level are plain ints with no
        /// object link or check, unlike the Parent reference in LocationUiMappingModel.
        /// </summary>
        public int ParentId
        {
            get => parentId;
            set
            {
                parentId = value;
                OnPropertyChanged(() => ParentId);
            }
        }

        public int OrganizationId
        {
            get => organizationId;
            set
            {
                organizationId = value;
                OnPropertyChanged(() => OrganizationId);
            }
        }

        /// <summary>
        /// A single stored string. Nothing here derives it from OrganizationId or
        /// PrimaryOrganizationId, so it stays in step only through whoever sets it.
        /// </summary>
        public string OrganizationTreeNames
        {
            get => organizationTreeNames;
            set
            {
                organizationTreeNames = value;
                OnPropertyChanged(() => OrganizationTreeNames);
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
        /// Notification fires only when the reference is replaced. Edits inside the held
        /// LocationConditionGuiModel raise notifications on that object, not on this row.
        /// </summary>
        public LocationConditionGuiModel Condition
        {
            get => condition;
            set
            {
                condition = value;
                OnPropertyChanged(() => Condition);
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
    }
}
