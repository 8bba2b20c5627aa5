/*
 * Bindable data for one staff assignment to a work shift: the assigned user, team, device address,
 * shift and owner. Display values prefer CurrentUser, the user currently on the device address,
 * and fall back to User, and the font styles mark which source or device state applies. These
 * derived values have no setters and no notifications of their own, so callers raise them through
 * RefreshProperty. HasExternalOwner feeds AlarmChain.CanDelete.
 */
using System;
using System.Windows;
using Ascom.Unite.CriticalAlarm.Presentation.Extensions;
using Ascom.Unite.Presentation.Facades.Models;
using Prism.Mvvm;

namespace Ascom.Unite.CriticalAlarm.Presentation.Models
{
    public class WorkShiftAssignmentGuiModel : TimestampModel
    {
        /// <summary>
        /// Starts true, and only the IsEnabled setter changes it.
        /// </summary>
        private bool isEnabled = true;

        private int id;
        public int Id
        {
            get { return id; }
            set
            {
                id = value;
                OnPropertyChanged(() => Id);
            }
        }

        private int assignedBeds;
        public int AssignedBeds
        {
            get { return assignedBeds; }
            set
            {
                assignedBeds = value;
                OnPropertyChanged(() => AssignedBeds);
            }
        }

        private UserModel user;
        public UserModel User
        {
            get { return user; }
            set
            {
                user = value;
                OnPropertyChanged(() => User);
            }
        }

        public string DeviceNumber
        {
            // A device address wins and its User.CallId is used. The user's TemporaryCallId
            // applies only when there is no device address or that CallId is null.
            get { return DeviceAddress?.User.CallId ?? User?.TemporaryCallId(); }
        }

        public System.Windows.FontStyle DeviceNumberFontStyle
        {
            get
            {
                // Italic when there is no device address, matching DeviceNumber's fall-back to the
                // user's temporary call id.
                if (DeviceAddress == null)
                {
                    return FontStyles.Italic;
                }
                return FontStyles.Normal;
            }
        }

        private TeamModel team;
        public TeamModel Team
        {
            get { return team; }
            set
            {
                team = value;
                OnPropertyChanged(() => Team);
            }
        }

        private DeviceAddressModel deviceAddress;
        public DeviceAddressModel DeviceAddress
        {
            get { return deviceAddress; }
            set
            {
                deviceAddress = value;
                OnPropertyChanged(() => DeviceAddress);
            }
        }

        private WorkShiftModel workShift;
        public WorkShiftModel WorkShift
        {
            get { return workShift; }
            set
            {
                workShift = value;
                OnPropertyChanged(() => WorkShift);
            }
        }

        private int ownerId;
        public int OwnerId
        {
            get { return ownerId; }
            set
            {
                ownerId = value;
                OnPropertyChanged(() => OwnerId);
            }
        }

        public Uri ImageUri
        {
            // Like Title and Initials, this guards User, so it is null if both
            // CurrentUser and User are null.
            get { return CurrentUser?.ImageUri ?? User?.ImageUri; }
        }

        public string Title
        {
            // Falls back from the device's current user to the assigned user, and to an empty
            // string when neither has a title abbreviation.
            get { return CurrentUser?.CompetenceTitle?.Abbreviation ?? User?.CompetenceTitle?.Abbreviation ?? string.Empty; }
        }

        public string Initials
        {
            get { return CurrentUser?.Initials ?? User?.Initials ?? string.Empty; }
        }

        public string FullName
        {
            get { return CurrentUser?.FullName() ?? User.FullName(); }
        }

        public System.Windows.FontStyle UserDetailsFontStyle
        {
            get
            {
                // Italic marks that the shown name, title, initials and image come from the
                // device's current user rather than from User.
                if (CurrentUser == null)
                {
                    return FontStyles.Normal;
                }
                return FontStyles.Italic;
            }
        }

        public string SortName
        {
            // Follows the same fall-back order as Title, so sorting by this never meets null.
            get { return CurrentUser?.SortName() ?? User?.SortName() ?? string.Empty; }
        }

        public UserModel CurrentUser
        {
            // Null whenever there is no device address, which sends every display property above
            // to User.
            get { return DeviceAddress?.CurrentUser; }
        }

        /// <summary>
        /// The callId for the responsible/default telecom device. 
        /// Will be changed dynamically if using shared device.
        /// </summary>
        public string TemporaryCallId
        {
            get { return User?.SharedDeviceAddress()?.User.CallId ?? string.Empty; }
        }

        public bool HasExternalOwner
        {
            // An OwnerId of zero or below means no external owner. AlarmChain.CanDelete refuses to
            // remove an entry for which this is true.
            get { return OwnerId > 0; }
        }

        public void RefreshProperty(string propertyName = "")
        {
            // The empty default name tells WPF bindings that every property changed, which is how
            // the setter-less derived values here get refreshed.
            OnPropertyChanged(propertyName);
        }

        private bool isDeviceOnlyAssignment;
        public bool IsDeviceOnlyAssignment
        {
            // The stored flag counts only while nobody is on the device. Once CurrentUser is set
            // the getter turns false, and no change is raised for that.
            get { return isDeviceOnlyAssignment && CurrentUser == null; }
            set
            {
                // The comparison is against the stored flag, not the getter, so setting the same
                // value again raises nothing.
                if (isDeviceOnlyAssignment != value)
                {
                    isDeviceOnlyAssignment = value;
                    OnPropertyChanged(() => IsDeviceOnlyAssignment);
                }
            }
        }

        public bool IsSharedExtensionAssignment
        {
            get
            {
                if (IsDeviceOnlyAssignment)
                {
                    // True only for a device-only assignment whose device address has the
                    // SharedWithDeviceExtension kind; with no device address this is false.
                    return DeviceAddress?.Kind == DeviceAddressKindModel.SharedWithDeviceExtension;
                }
                return false;
            }
        }

        public bool IsEnabled
        {
            get { return isEnabled; }
            set
            {
                isEnabled = value;
                OnPropertyChanged(() => IsEnabled);
            }
        }

        public int SortId
        {
            get
            {
                // User assignments get 0 and device-only ones get 1, so an ascending sort on
                // SortId lists device-only entries last.
                if (!IsDeviceOnlyAssignment)
                {
                    return 0;
                }

                return 1;
            }
        }

        public override string ToString()
        {
            // No culture is given, so Id is formatted with the current culture.
            return string.Format("WS-ASSIGNMENT: {0} {1}", Id, SortName);
        }
    }
}
