/*
 * Combines a device address, a user and an RTLS badge into one bindable item and derives display
 * and state flags from whichever parts are present. The Device, User and Badge setters raise a
 * change notification with an empty name, so bindings re-read every derived property when any part
 * changes. Static switches shared by all instances (AllowDeviceLessAssignments,
 * UserCanOnlyHandleItself, LoggedInUserId) change how assignability, log-on need, display names
 * and right-click permission are worked out. ResetToDeviceOnly and ResetToStaffOnly strip the item
 * back to one side of the pairing.
 */
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;
using Ascom.Unite.Assign.Common;
using Ascom.Unite.Assign.LocalizedResources;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.UtilityLibrary.Extensions;
using Prism.Mvvm;

namespace Ascom.Unite.Assign.Models
{
    public class DeviceWithUserModel : BindableBase
    {
        private UserModel user;
        private DeviceAddressModel device;
        private RtlsBadgeModel badge;
        private bool isInvalidAndAssigned;

        private int numberOfAssignments;

        /// <summary>
        /// The user is taken from the device's own User, so a device-only item shows that device's
        /// owner.
        /// </summary>
        public DeviceWithUserModel(DeviceAddressModel deviceAddress)
        {
            device = deviceAddress;
            user = deviceAddress.User;
        }

        public DeviceWithUserModel(UserModel user)
        {
            this.user = user;
        }

        public DeviceWithUserModel(RtlsBadgeModel badge)
        {
            this.badge = badge;
        }

        public DeviceWithUserModel(DeviceAddressModel deviceAddress, UserModel user, RtlsBadgeModel badge)
        {
            device = deviceAddress;
            this.user = user;
            this.badge = badge;

            // Design-time sample value so the assignment count and its tooltip have something to
            // show in the designer.
            if (ViewModelBase.InDesignModeStatic)
                NumberOfAssignments = 3;
        }

        public DeviceAddressModel Device
        {
            get { return device; }
            set
            {
                SetProperty(ref device, value);
                // An empty property name tells listeners that all properties may have changed,
                // which is needed because most getters below are derived from device, user and
                // badge.
                OnPropertyChanged(string.Empty);
            }
        }

        public UserModel User
        {
            get { return user; }
            set
            {
                SetProperty(ref user, value);
                OnPropertyChanged(string.Empty);
            }
        }

        public RtlsBadgeModel Badge
        {
            get { return badge; }
            set
            {
                SetProperty(ref badge, value);
                OnPropertyChanged(string.Empty);
            }
        }

        [SuppressMessage("ReSharper", "UnusedAutoPropertyAccessor.Global", Justification = "Used in XAML.")]
        public OrganizationModel Unit { get; set; }

        [SuppressMessage("ReSharper", "UnusedAutoPropertyAccessor.Global", Justification = "Used in XAML.")]
        public bool MayBeRightClicked
        {
            get
            {
                if (User != null && UserCanOnlyHandleItself)
                    return User?.Id == LoggedInUserId;
                else
                    return true;
            }
        }

        /// <summary>
        /// Static, so one setting applies to every instance; these are separate from the same-named
        /// statics on RoleAssignmentModel.
        /// </summary>
        public static bool UserCanOnlyHandleItself { get; set; }
        public static int LoggedInUserId { get; set; }

        public bool CanBeEdited { get; set; } = true;

        /// <summary>
        /// Assignable either through a device or, without a device, when the user may use a shared
        /// extension.
        /// </summary>
        public bool IsAssignable => Device != null || UserMayUseSharedExtension;

        /// <summary>
        /// A user with no device and no shared-extension option cannot receive an assignment.
        /// </summary>
        public bool IsInvalid => User != null && Device == null && !UserMayUseSharedExtension;
        
        [SuppressMessage("ReSharper", "UnusedMember.Global", Justification = "Used in XAML.")]
        public bool HasBadge => badge != null;

        /// <summary>
        /// A hidden user paired with a device stands for the device alone.
        /// </summary>
        public bool IsDeviceOnly
        {
            get
            {
                return user != null && device != null && user.IsHidden;
            }
        }
        /// <summary>
        /// True for a shared extension that nobody is logged on to, or for a device-less user who
        /// could use a shared extension but has no temporary call id yet. For example, with no
        /// device, device-less assignments allowed, a user without a call id but with shared device
        /// types, and no shared device address, both conditions on the right hold and a log-on is
        /// needed.
        /// </summary>
        public bool NeedsLogOn => (IsSharedExtension && device.CurrentUser == null)
                                  || (device == null
                                      && UserMayUseSharedExtension
                                      && TemporaryCallId.IsNullOrEmpty());

        public bool IsSharedExtension => device?.Kind == DeviceAddressKindModel.SharedWithDeviceExtension;

        [SuppressMessage("ReSharper", "UnusedMember.Global", Justification = "Used in XAML.")]
        public bool IsPersonalDevice
        {
            get
            {
                // Personal only when the visible user is the device's own user, compared by id.
                return user != null && device != null && !user.IsHidden && user.Id == device.User?.Id;
            }
        }

        [SuppressMessage("ReSharper", "UnusedMember.Global", Justification = "Used in XAML.")]
        public bool IsPersonalBadge => badge != null && !Badge.IsFunctional;

        /// <summary>
        /// Prefers the call id of the device's own user; otherwise this reads User.CallId and is
        /// null when there is no user.
        /// </summary>
        public string CallId => device?.User?.CallId ?? User?.CallId;

        public string TemporaryCallId 
        {
            get
            {
                // Only device-less items get a temporary call id, and only while device-less
                // assignments are allowed.
                if (device != null || AllowDeviceLessAssignments == false)
                    return null;

                // Uses the call id of the user on the first shared device address; yields null
                // when the user has none.
                return User.SharedDeviceAddresses.NullAsEmpty().FirstOrDefault()?.User?.CallId;
            }
        }

        /// <summary>
        /// A user without a call id of their own can only be reached through a shared device type.
        /// </summary>
        public bool UserMayUseSharedExtension => AllowDeviceLessAssignments
                                                 && user != null
                                                 && user.CallId.IsNullOrEmpty()
                                                 && user.SharedDeviceTypeWithCategories.NullAsEmpty().Any();

        [SuppressMessage("ReSharper", "UnusedMember.Global", Justification = "Used in XAML.")]
        public string DisplayName
        {
            get
            {
                // A visible user's name wins; a hidden or absent user falls through to the
                // device's current user.
                if (user?.IsHidden == false)
                    return User.FirstName + " " + User.LastName;

                if (AllowDeviceLessAssignments)
                {
                    if (device?.CurrentUser != null)
                        return device.CurrentUser.FirstName + " " + device.CurrentUser.LastName;
                }

                return "";
            }
        }

        /// <summary>
        /// Falls back to the call id when no display name can be built, so a device-only item still
        /// shows something.
        /// </summary>
        public string GenericName
        {
            get
            {
                if (DisplayName.IsNullOrEmpty() == false)
                    return DisplayName;

                return CallId;
            }
        }

        public string BadgeId => badge == null ? "" : badge.BadgeId;

        public string Tooltip
        {
            get
            {
                // Parts are appended in order, each with a leading space, and skipped when
                // missing: name, competence abbreviation, call id, parent unit name, unit name.
                var sb = new StringBuilder(DisplayName);

                if (User?.CompetenceTitle?.Abbreviation != null)
                    sb.Append(" " + User.CompetenceTitle.Abbreviation);
                if (CallId.IsNullOrEmpty() == false)
                    sb.Append(" " + CallId);
                if (Unit?.ParentName.IsNullOrEmpty() == false)
                    sb.Append(" " + Unit.ParentName);
                if (Unit?.Name.IsNullOrEmpty() == false)
                    sb.Append(" " + Unit.Name);

                return sb.ToString();
            }
        }

        public bool IsInvalidAndAssigned
        {
            get { return isInvalidAndAssigned; }
            set { SetProperty(ref isInvalidAndAssigned, value); }
        }

        public int NumberOfAssignments
        {
            get { return numberOfAssignments; }
            set
            {
                SetProperty(ref numberOfAssignments, value);
                // The tooltip text depends on the count, so its change is raised here as well.
                OnPropertyChanged(() => NumberOfAsssignmentsTooltip);
            }
        }

        public string NumberOfAsssignmentsTooltip
        {
            get
            {
                // Counts of zero and one both use the single-assignment text.
                if (NumberOfAssignments <= 1)
                    return Strings.MainView_StaffCard_OneAssignment_Tooltip.Args(NumberOfAssignments);
                return Strings.MainView_StaffCard_ManyAssignments_Tooltip.Args(NumberOfAssignments);
            }
        }

        /// <summary>
        /// Defaults to true; turning it off makes device-less users invalid and unassignable and
        /// stops DisplayName from using the device's current user.
        /// </summary>
        public static bool AllowDeviceLessAssignments { get; set; } = true;

        public void ResetToDeviceOnly()
        {
            // Requires a device; the user becomes the device's own user, so any other user and the
            // badge are dropped.
            User = Device.User;
            Badge = null;
        }

        public void ResetToStaffOnly()
        {
            // Keeps a personal device or personal badge with the staff member and drops only
            // shared or functional ones.
            if (IsPersonalDevice == false)
                Device = null;
            if (IsPersonalBadge == false)
                Badge = null;
        }

        public void NotifyChanged()
        {
            // Lets callers force all bindings to refresh after changing data inside the referenced
            // models.
            OnPropertyChanged(string.Empty);
        }

        public override string ToString()
        {
            return $"<{CallId}, {DisplayName}, {BadgeId}>";
        }
    }
}
