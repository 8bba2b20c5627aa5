/*
 * Holds one role together with the item directly assigned to it and the item it inherits, and
 * derives assignment, log-on and permission flags from both. The Assigned setter stores the value,
 * runs the HandleExpansionMode hook, which does nothing here and is overridden for location roles,
 * and then raises a change for every property. Equality and hash codes use the role id and the
 * assigned user and device ids, so two instances with the same assignment compare equal. Static
 * settings shared by all instances restrict actions to the logged-in user.
 */
using System.Diagnostics.CodeAnalysis;
using Ascom.Unite.Assign.Common;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.UtilityLibrary.Extensions;
using Prism.Mvvm;

namespace Ascom.Unite.Assign.Models
{
    public class RoleAssignmentModel : ViewModelBase
    {
        private DeviceWithUserModel assigned;
        private DeviceWithUserModel inherited;
        private bool isUpdated;
        private bool isHighLighted;
        private bool isNeeded;

        public RoleAssignmentModel(AssignmentRoleModel role, DeviceWithUserModel assignee = null)
        {
            Role = role;
            Assigned = assignee;
        }

        public AssignmentRoleModel Role { get; }

        public DeviceWithUserModel Assigned
        {
            get { return assigned; }
            set
            {
                // Order matters: the hook runs after the new value is stored and may change
                // Assigned or Inherited itself, and the full refresh comes last so bindings see
                // the final state.
                SetProperty(ref assigned, value);
                HandleExpansionMode(value);
                OnPropertyChanged(string.Empty);
            }
        }

        [SuppressMessage("ReSharper", "UnusedParameter.Global", Justification = "Overridden versions may use the value to make a decision.")]
        protected virtual void HandleExpansionMode(DeviceWithUserModel value)
        {
        }

        public DeviceWithUserModel Inherited
        {
            get { return inherited; }
            set
            {
                SetProperty(ref inherited, value);
                OnPropertyChanged(string.Empty);
            }
        }

        public bool IsUpdated
        {
            get { return isUpdated; }
            set { SetProperty(ref isUpdated, value); }
        }

        public bool IsHighlighted
        {
            get { return isHighLighted; }
            set { SetProperty(ref isHighLighted, value); }
        }

        public bool IsNeeded
        {
            get { return isNeeded; }
            set { SetProperty(ref isNeeded, value); }
        }

        public bool IsAssigned => assigned != null;
        public bool NeedsLogOn => (assigned?.NeedsLogOn == true) || (inherited?.NeedsLogOn == true);

        [SuppressMessage("ReSharper", "UnusedMember.Global", Justification = "Used in XAML.")]
        public bool NoNeedToLogOn => (assigned?.NeedsLogOn == false) || (inherited?.NeedsLogOn == false);

        public bool MayBeRightClicked
        {
            get
            {
                // An unassigned role can never be right-clicked.
                if (assigned != null)
                {
                    if (UserCanOnlyHandleItself)
                        return assigned.User?.Id == LoggedInUserId;
                    return true;
                }
                return false;
            }
        }

        public bool MayBeAssignedByLoggedInUser
        {
            get
            {
                // Unlike MayBeRightClicked, an unassigned role is allowed here, so a restricted
                // user can still fill empty roles.
                if (assigned != null && UserCanOnlyHandleItself)
                    return assigned.User?.Id == LoggedInUserId;
                return true;
            }
        }

        public static bool UserCanOnlyHandleItself { get; set; }

        public static int LoggedInUserId { get; set; }

        /// <summary>
        /// An own assignment hides the inherited one.
        /// </summary>
        public bool IsInherited => inherited != null && assigned == null;

        /// <summary>
        /// Invalid when either the assigned or the inherited item has no device.
        /// </summary>
        public bool IsInvalid => (assigned != null && assigned.Device == null) || (inherited != null && inherited.Device == null);

        /// <summary>
        /// Ids are compared with nulls equal, so calling this with no arguments is true for an
        /// unassigned role.
        /// </summary>
        public bool IsAssignedTo(UserModel user = null, DeviceAddressModel device = null)
        {
            return Assigned?.User?.Id == user?.Id && Assigned?.Device?.Id == device?.Id;
        }

        public bool IsUserAssignedTo(UserModel user = null)
        {
            // Unlike IsAssignedTo, this needs an assignment and ignores the device.
            return Assigned != null && Assigned?.User?.Id == user?.Id;
        }

        public bool IsAssignedToSomeOneElse(int userId)
        {
            // An assignee without a user also counts as someone else.
            return Assigned != null && Assigned?.User?.Id != userId;
        }

        public string AssignmentText => IsAssigned ? Assigned.GenericName : "";
        public string InheritedText => IsInherited ? Inherited.GenericName : "";

        public override int GetHashCode()
        {
            int hashCode = Role.Id;
            // A null id makes the whole expression null, so the hash stays unchanged. Example:
            // role id 5, user id 7, no device gives 23 * 5 + 7 = 122, which the device line keeps.
            hashCode = (23 * hashCode + Assigned?.User?.Id) ?? hashCode;
            hashCode = (23 * hashCode + Assigned?.Device?.Id) ?? hashCode;
            return hashCode;
        }

        public override bool Equals(object obj)
        {
            var other = obj as RoleAssignmentModel;

            if (other == null)
                return false;

            // Compares the role and the assigned user and device, matching GetHashCode.
            return Role?.Id == other.Role?.Id && Assigned?.User?.Id == other.Assigned?.User?.Id && Assigned?.Device?.Id == other.Assigned?.Device?.Id;
        }

        public void NotifyChanged()
        {
            OnPropertyChanged(string.Empty);
        }

        public override string ToString()
        {
            return $"{Role} => {Assigned}{Inherited}";
        }
    }
}
