using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Presentation.Facades.Models
{
    /// <summary>
    /// Represents a Active directory group.
    /// </summary>
    public class ActiveDirectoryGroupModel : TimestampModel
    {
        private int id;
        private ActiveDirectoryModel activeDirectory;
        private string groupName;
        private CallIdAttributeContainerModel callIdAttributeContainer;
        private string numericalUserIdAttribute;
        private CallIdAttributeContainerModel sipIdAttributeContainer;
        private ActiveDirectoryImportStateModel state;
        /// <summary>
        /// Created up front so that bindings and callers can add devices without a null check until
        /// another collection is assigned.
        /// </summary>
        private ObservableCollection<ActiveDirectoryGroupExtraDeviceModel> extraDevices = new ObservableCollection<ActiveDirectoryGroupExtraDeviceModel>();
        private DateTime? lastImport;
        private string resultDescription;
        private int totalCount;
        private int currentCount;
        private bool syncTitleWithActiveDirectory;
        private bool syncThumbnailWithActiveDirectory;
        private bool syncSettingsGroupsWithActiveDirectory;
        private DeviceTypeWithCategoryModel defaultDeviceTypeCategory;
        private ICollection<OrganizationModel> defaultOrganizations;
        private ICollection<AccessRightGroupModel> defaultAccessRightsGroups;
        private ICollection<DeviceTypeWithCategoryModel> defaultSharedDeviceTypeWithCategories;
        private ICollection<MessagingGroupModel> settingsGroups;
        private string pinAttribute;
        private string competenceCredentialsAttribute;

        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        /// <value>
        /// The id.
        /// </value>
        public int Id
        {
            get { return id; }
            set
            {
                if (value == id)
                {
                    return;
                }

                id = value;
                OnPropertyChanged(() => Id);
            }
        }

        /// <summary>
        /// Gets or sets the active directory.
        /// </summary>
        /// <value>
        /// The active directory.
        /// </value>
        public ActiveDirectoryModel ActiveDirectory
        {
            get { return activeDirectory; }
            set
            {
                // The static Equals handles a null value or a null field without throwing.
                if (Equals(value, activeDirectory))
                {
                    return;
                }

                activeDirectory = value;
                OnPropertyChanged(() => ActiveDirectory);
            }
        }

        /// <summary>
        /// Gets or sets the name of the group in AD.
        /// </summary>
        /// <value>
        /// The name of the group.
        /// </value>
        public string GroupName
        {
            get { return groupName; }
            set
            {
                if (value == groupName)
                {
                    return;
                }

                groupName = value;
                OnPropertyChanged(() => GroupName);
            }
        }

        /// <summary>
        /// Gets or sets the call id attribute container.
        /// </summary>
        /// <value>
        /// The call id attribute container.
        /// </value>
        public CallIdAttributeContainerModel CallIdAttributeContainer
        {
            get { return callIdAttributeContainer; }
            set
            {
                // The == operator is used here, so equality follows that type's operator.
                if (value == callIdAttributeContainer)
                {
                    return;
                }

                callIdAttributeContainer = value;
                OnPropertyChanged(() => CallIdAttributeContainer);
            }
        }

        public CallIdAttributeContainerModel SipIdAttributeContainer
        {
            get { return sipIdAttributeContainer; }
            set
            {
                // Checked the same way as CallIdAttributeContainer, with its own container
                // instance.
                if (value == sipIdAttributeContainer)
                {
                    return;
                }

                sipIdAttributeContainer = value;
                OnPropertyChanged(() => SipIdAttributeContainer);
            }
        }

        /// <summary>
        /// Gets or sets the numerical user identifier attribute.
        /// </summary>
        /// <value>
        /// The numerical user identifier attribute.
        /// </value>
        public string NumericalUserIdAttribute
        {
            get { return numericalUserIdAttribute; }
            set
            {
                if (value == numericalUserIdAttribute)
                {
                    return;
                }

                numericalUserIdAttribute = value;
                OnPropertyChanged(() => NumericalUserIdAttribute);
            }
        }
        public string PinAttribute
        {
            get { return pinAttribute; }
            set
            {
                if (value == pinAttribute)
                {
                    return;
                }

                pinAttribute = value;
                OnPropertyChanged(() => PinAttribute);
            }
        }
        public string CompetenceCredentialsAttribute
        {
            get { return competenceCredentialsAttribute; }
            set
            {
                if (value == competenceCredentialsAttribute)
                {
                    return;
                }

                competenceCredentialsAttribute = value;
                OnPropertyChanged(() => CompetenceCredentialsAttribute);
            }
        }
        /// <summary>
        /// Gets or sets the state of the last import.
        /// </summary>
        /// <value>
        /// The state.
        /// </value>
        public ActiveDirectoryImportStateModel State
        {
            get { return state; }
            set
            {
                // The import state model is compared with ==, so only a different value (or
                // instance) notifies.
                if (value == state)
                {
                    return;
                }

                state = value;
                OnPropertyChanged(() => State);
            }
        }

        /// <summary>
        /// Gets the extra devices.
        /// </summary>
        /// <value>
        /// The extra devices.
        /// </value>
        public virtual ObservableCollection<ActiveDirectoryGroupExtraDeviceModel> ExtraDevices
        {
            get { return extraDevices; }
            set
            {
                // Only a different collection instance counts as a change. Items added to or
                // removed from the current collection are announced by the ObservableCollection
                // itself, not by this setter.
                if (Equals(value, extraDevices))
                {
                    return;
                }

                extraDevices = value;
                OnPropertyChanged(() => ExtraDevices);
            }
        }

        /// <summary>
        /// Gets or sets the last import.
        /// </summary>
        /// <value>
        /// The last import.
        /// </value>
        public DateTime? LastImport
        {
            get { return lastImport; }
            set
            {
                // Nullable Equals works when value is null: null equals null, and null never
                // equals a set time, so clearing a set import time still notifies.
                if (value.Equals(lastImport))
                {
                    return;
                }

                lastImport = value;
                OnPropertyChanged(() => LastImport);
            }
        }

        /// <summary>
        /// Gets or sets the result description.
        /// </summary>
        /// <value>
        /// The result description.
        /// </value>
        public string ResultDescription
        {
            get { return resultDescription; }
            set
            {
                if (value == resultDescription)
                {
                    return;
                }

                resultDescription = value;
                OnPropertyChanged(() => ResultDescription);
                // ResultDescriptionShort is derived from this field and has no setter, so its
                // change must be announced here or bound views keep the old text.
                OnPropertyChanged(() => ResultDescriptionShort);
            }
        }

        /// <summary>
        /// Gets the short result description.
        /// </summary>
        /// <value>
        /// The result description short.
        /// </value>
        public string ResultDescriptionShort
        {
            get
            {
                // Null and empty descriptions both show as an empty string, never as null.
                if (string.IsNullOrEmpty(resultDescription))
                {
                    return string.Empty;
                }

                // Only Environment.NewLine ("\r\n" on Windows) is a separator. A lone "\n" stays
                // inside the first line and is counted toward its length.
                string[] lines = resultDescription.Split(new[] { Environment.NewLine }, StringSplitOptions.None);

                // Split always returns at least one element, so lines[0] exists. Example: a
                // 75-character first line gives its first 60 characters plus "...", 63 in all. A
                // 60-character line is returned unchanged, and later lines are never shown.
                return lines.Length == 0 || lines[0].Length <= 60 ? lines[0] : lines[0].Substring(0, 60) + "...";
            }
        }

        /// <summary>
        /// Gets or sets the total count of users to import.
        /// </summary>
        /// <value>
        /// The total count.
        /// </value>
        public int TotalCount
        {
            get { return totalCount; }
            set
            {
                // Together with CurrentCount, this reports import progress. Each one notifies on
                // its own, so a view may briefly see a new total with the old current count.
                if (value == totalCount)
                {
                    return;
                }

                totalCount = value;
                OnPropertyChanged(() => TotalCount);
            }
        }

        /// <summary>
        /// Gets or sets the current count during import.
        /// </summary>
        /// <value>
        /// The current count.
        /// </value>
        public int CurrentCount
        {
            get { return currentCount; }
            set
            {
                if (value == currentCount)
                {
                    return;
                }

                currentCount = value;
                OnPropertyChanged(() => CurrentCount);
            }
        }

        /// <summary>
        /// Gets or sets the default device type.
        /// </summary>
        /// <value>
        /// The default device type.
        /// </value>
        public DeviceTypeWithCategoryModel DefaultDeviceTypeCategory
        {
            get { return defaultDeviceTypeCategory; }
            set
            {
                // The static Equals calls the model's own Equals override, if it has one, so an
                // equal but distinct instance does not notify.
                if (Equals(value, defaultDeviceTypeCategory))
                {
                    return;
                }

                defaultDeviceTypeCategory = value;
                OnPropertyChanged(() => DefaultDeviceTypeCategory);
            }
        }

        /// <summary>
        /// Gets or sets the default organizations.
        /// </summary>
        /// <value>
        /// The default organizations.
        /// </value>
        public virtual ICollection<OrganizationModel> DefaultOrganizations
        {
            get { return defaultOrganizations; }
            set
            {
                // Only replacing the collection instance notifies. Adding or removing
                // organizations in the current collection raises nothing here. This field starts
                // as null, unlike ExtraDevices.
                if (Equals(value, defaultOrganizations))
                {
                    return;
                }

                defaultOrganizations = value;
                OnPropertyChanged(() => DefaultOrganizations);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether sync title with active directory.
        /// </summary>
        /// <value>
        /// <c>true</c> if sync title with active directory; otherwise, <c>false</c>.
        /// </value>
        public bool SyncTitleWithActiveDirectory
        {
            get { return syncTitleWithActiveDirectory; }
            set
            {
                // The bool flags use the static Equals, which boxes both values. It behaves like
                // == for bool.
                if (Equals(value, syncTitleWithActiveDirectory))
                {
                    return;
                }

                syncTitleWithActiveDirectory = value;
                OnPropertyChanged(() => SyncTitleWithActiveDirectory);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [sync thumbnail with active directory].
        /// </summary>
        /// <value>
        /// <c>true</c> if [sync thumbnail with active directory]; otherwise, <c>false</c>.
        /// </value>
        public bool SyncThumbnailWithActiveDirectory
        {
            get { return syncThumbnailWithActiveDirectory; }
            set
            {
                if (Equals(value, syncThumbnailWithActiveDirectory))
                {
                    return;
                }

                syncThumbnailWithActiveDirectory = value;
                OnPropertyChanged(() => SyncThumbnailWithActiveDirectory);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether sync Setting Groups with AD.
        /// </summary>
        /// <value>
        /// <c>true</c> if sync Setting Groups with AD; otherwise, <c>false</c>.
        /// </value>
        public bool SyncSettingsGroupsWithActiveDirectory
        {
            get { return syncSettingsGroupsWithActiveDirectory; }
            set
            {
                // This flag and SettingsGroups are separate properties, and nothing here keeps
                // them in step.
                if (Equals(value, syncSettingsGroupsWithActiveDirectory))
                {
                    return;
                }

                syncSettingsGroupsWithActiveDirectory = value;
                OnPropertyChanged(() => SyncSettingsGroupsWithActiveDirectory);
            }
        }

        /// <summary>
        /// Gets or sets the default setting groups.
        /// </summary>
        /// <value>
        /// The default setting groups.
        /// </value>
        public virtual ICollection<MessagingGroupModel> SettingsGroups
        {
            get { return settingsGroups; }
            set
            {
                // Compared by instance, like the other default collections; changes to the
                // contents are not announced by this setter.
                if (Equals(value, settingsGroups))
                {
                    return;
                }

                settingsGroups = value;
                OnPropertyChanged(() => SettingsGroups);
            }
        }

        /// <summary>
        /// Gets or sets the default access rights groups.
        /// </summary>
        /// <value>
        /// The default access rights groups.
        /// </value>
        public virtual ICollection<AccessRightGroupModel> DefaultAccessRightsGroups
        {
            get { return defaultAccessRightsGroups; }
            set
            {
                // Starts as null until assigned. Only a new instance notifies.
                if (Equals(value, defaultAccessRightsGroups))
                {
                    return;
                }

                defaultAccessRightsGroups = value;
                OnPropertyChanged(() => DefaultAccessRightsGroups);
            }
        }

        /// <summary>
        /// Gets or sets the default shared device types.
        /// </summary>
        /// <value>
        /// The default shared device types.
        /// </value>
        public virtual ICollection<DeviceTypeWithCategoryModel> DefaultSharedDeviceTypeWithCategories
        {
            get { return defaultSharedDeviceTypeWithCategories; }
            set
            {
                // Starts as null until assigned. In-place edits to the set of shared device types
                // raise no change notification from this class.
                if (Equals(value, defaultSharedDeviceTypeWithCategories))
                {
                    return;
                }

                defaultSharedDeviceTypeWithCategories = value;
                OnPropertyChanged(() => DefaultSharedDeviceTypeWithCategories);
            }
        }
    }
}
