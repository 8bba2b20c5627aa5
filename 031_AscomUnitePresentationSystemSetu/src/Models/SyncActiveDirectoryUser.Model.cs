/*
 * Wraps a SyncActiveDirectoryUserModel for display in an Active Directory sync list. The
 * constructor copies each field of the given model into this instance. A set of string properties
 * holds display text and tooltips; this class never fills them, so they stay null until assigned.
 * Each of those setters returns early on an equal value, so PropertyChanged fires only for real
 * changes, while MultipleDevices is derived from ExtraDevices on each read.
 */
using System.Linq;
using Ascom.Unite.Presentation.Controls.Models;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.UtilityLibrary.Extensions;

namespace Ascom.Unite.Presentation.SystemSetup.Models
{
    /// <summary>
    /// Sealed, and it extends the same model type it copies from, so an instance can stand wherever
    /// a SyncActiveDirectoryUserModel is expected.
    /// </summary>
    public sealed class SyncActiveDirectoryUserUiModel : SyncActiveDirectoryUserModel
    {
        /// <summary>
        /// Holds the default FeedbackType value until ShowWarning is assigned.
        /// </summary>
        private FeedbackType showWarning;
        private string warningToolTip;
        private string organizationsString;
        private string competenceTitleString;
        private string deviceTypeWithCategoryString;
        private string accessRightsGroupsString;
        private string licensingGroupsString;
        private string activeDirectoryGroupsString;
        private string hasImageString;
        private string deviceTypeToolTipString;
        private string numberAddressString;
        private string sharedDeviceTypesWithCategoryString;
        private string settingsGroupsString;
        private string competenceCredentialsString;
        private string extraDevicesString;

        /// <summary>
        /// Initializes a new instance of the <see cref="SyncActiveDirectoryUserUiModel" /> class.
        /// </summary>
        /// <param name="model">The model.</param>
        public SyncActiveDirectoryUserUiModel(SyncActiveDirectoryUserModel model)
        {
            // Copies member by member through the base setters; any base member not assigned below
            // keeps its default value.
            ActiveDirectoryGroupId = model.ActiveDirectoryGroupId;
            CallId = model.CallId;
            NumberAddress = model.NumberAddress;
            CompetenceTitle = model.CompetenceTitle;
            DeviceTypeWithCategory = model.DeviceTypeWithCategory;
            EmployeeId = model.EmployeeId;
            Email = model.Email;
            FirstName = model.FirstName;
            Id = model.Id;
            Initials = model.Initials;
            LastImport = model.LastImport;
            LastName = model.LastName;
            MiddleName = model.MiddleName;
            ModelOperation = model.ModelOperation;
            Organizations = model.Organizations;
            AccessRightGroups = model.AccessRightGroups;
            PasswordHash = model.PasswordHash;
            PasswordSalt = model.PasswordSalt;
            SidAd = model.SidAd;
            Status = model.Status;
            Timestamp = model.Timestamp;
            Title = model.Title;
            UserName = model.UserName;
            // These existing-record flags, and NumericalUserIdAlreadyExistInDatabase further down,
            // come from the source model; nothing in this class computes them.
            SidAlreadyExistInDatabase = model.SidAlreadyExistInDatabase;
            UsernameAlreadyExistInDatabase = model.UsernameAlreadyExistInDatabase;
            DeviceWithCallIdAlreadyExistInDatabase = model.DeviceWithCallIdAlreadyExistInDatabase;
            UserWithCallIdAlreadyExistInDatabase = model.UserWithCallIdAlreadyExistInDatabase;
            HasImage = model.HasImage;
            Pin = model.Pin;
            DefaultSharedDeviceTypeWithCategoryIds = model.DefaultSharedDeviceTypeWithCategoryIds;
            SettingsGroups = model.SettingsGroups;
            NumericalUserId = model.NumericalUserId;
            NumericalUserIdAlreadyExistInDatabase = model.NumericalUserIdAlreadyExistInDatabase;
            CompetenceCredentialIds = model.CompetenceCredentialIds;
            // ExtraDevices is the value that MultipleDevices reads.
            ExtraDevices = model.ExtraDevices;
        }

        public string CompetenceTitleString
        {
            get { return competenceTitleString; }
            set
            {
                // String == compares by value, so assigning equal text held in a different string
                // instance is still a no-op.
                if (value == competenceTitleString)
                    return;
                competenceTitleString = value;
                OnPropertyChanged(() => CompetenceTitleString);
            }
        }

        public string OrganizationsString
        {
            get { return organizationsString; }
            set
            {
                // Same guard: an unchanged value neither stores nor raises a change, so repeated
                // assignments don't make bound views refresh.
                if (value == organizationsString)
                    return;
                organizationsString = value;
                OnPropertyChanged(() => OrganizationsString);
            }
        }

        public string DeviceTypeWithCategoryString
        {
            get { return deviceTypeWithCategoryString; }
            set
            {
                if (value == deviceTypeWithCategoryString)
                    return;
                deviceTypeWithCategoryString = value;
                OnPropertyChanged(() => DeviceTypeWithCategoryString);
            }
        }

        public string SharedDeviceTypesWithCategoryString
        {
            get { return sharedDeviceTypesWithCategoryString; }
            set
            {
                if (value == sharedDeviceTypesWithCategoryString)
                    return;
                sharedDeviceTypesWithCategoryString = value;
                OnPropertyChanged(() => SharedDeviceTypesWithCategoryString);
            }
        }

        /// <summary>
        /// Starts null like the other display strings, so a bound view shows nothing here until it
        /// is assigned.
        /// </summary>
        public string DeviceTypeToolTipString
        {
            get { return deviceTypeToolTipString; }
            set
            {
                if (value == deviceTypeToolTipString)
                    return;
                deviceTypeToolTipString = value;
                OnPropertyChanged(() => DeviceTypeToolTipString);
            }
        }

        public string NumberAddressString
        {
            get { return numberAddressString; }
            set
            {
                if (value == numberAddressString)
                    return;
                numberAddressString = value;
                OnPropertyChanged(() => NumberAddressString);
            }
        }

        public bool MultipleDevices
        {
            // True when ExtraDevices, passed through NullAsEmpty, yields at least one item: one
            // extra device gives true, none gives false. Because it is computed, it raises no
            // change of its own.
            get { return ExtraDevices.NullAsEmpty().Any(); }
        }

        public string AccessRightsGroupsString
        {
            get { return accessRightsGroupsString; }
            set
            {
                if (value == accessRightsGroupsString)
                    return;
                accessRightsGroupsString = value;
                OnPropertyChanged(() => AccessRightsGroupsString);
            }
        }

        public string LicensingGroupsString
        {
            get { return licensingGroupsString; }
            set
            {
                if (value == licensingGroupsString)
                    return;
                licensingGroupsString = value;
                OnPropertyChanged(() => LicensingGroupsString);
            }
        }

        public string ActiveDirectoryGroupsString
        {
            get { return activeDirectoryGroupsString; }
            set
            {
                if (value == activeDirectoryGroupsString)
                    return;
                activeDirectoryGroupsString = value;
                OnPropertyChanged(() => ActiveDirectoryGroupsString);
            }
        }

        public FeedbackType ShowWarning
        {
            get { return showWarning; }
            set
            {
                // Same early-return guard as the string properties, here on a FeedbackType value.
                if (value == showWarning)
                    return;
                showWarning = value;
                OnPropertyChanged(() => ShowWarning);
            }
        }

        public string WarningToolTip
        {
            get { return warningToolTip; }
            set
            {
                // WarningToolTip and ShowWarning are set separately; assigning one leaves the
                // other as it was.
                if (value == warningToolTip)
                    return;
                warningToolTip = value;
                OnPropertyChanged(() => WarningToolTip);
            }
        }

        public string HasImageString
        {
            get { return hasImageString; }
            set
            {
                // HasImage is copied as data, while HasImageString is separate display text that
                // must be assigned on its own.
                if (value == hasImageString)
                    return;
                hasImageString = value;
                OnPropertyChanged(() => HasImageString);
            }
        }

        public string SettingsGroupsString
        {
            get { return settingsGroupsString; }
            set
            {
                if (value == settingsGroupsString)
                    return;
                settingsGroupsString = value;
                OnPropertyChanged(() => SettingsGroupsString);
            }
        }

        public string CompetenceCredentialsString
        {
            get { return competenceCredentialsString; }
            set
            {
                // An unchanged value returns before the field or any notification is touched.
                if (value == competenceCredentialsString)
                    return;
                competenceCredentialsString = value;
                OnPropertyChanged(() => CompetenceCredentialsString);
            }
        }

        public string ExtraDevicesString
        {
            get { return extraDevicesString; }
            set
            {
                // Held apart from ExtraDevices, so changing the device list does not update this
                // text.
                if (value == extraDevicesString)
                    return;
                extraDevicesString = value;
                OnPropertyChanged(() => ExtraDevicesString);
            }
        }
    }
}
