/*
 * Represents one row in a messaging-group membership list, which may stand for a user, an
 * assignment role or a messaging group, and reads its display values from whichever one is
 * present. The entry's kind comes from nonzero Ids: an assignment role wins over a user, and the
 * group is the fallback. The three model getters create an empty model when none is stored, so the
 * derived properties can read them without null checks. Setters that replace a model raise
 * notifications for the unified properties that depend on it. When contents change in place,
 * callers invoke the two Raise methods instead.
 */
using System.Globalization;

namespace Ascom.Unite.Presentation.Facades.Models
{
    public class MessagingGroupMemberOrCandidateModel : NotificationModel
    {
        private UserModel user;
        private MessagingGroupModel messagingGroup;
        private AssignmentRoleInGroupModel assignmentRole;
        private bool isMember;
        private bool isEnabledInGui;
        private bool isManagedByOpenId;

        /// <summary>
        /// An Id of 0 means no user. Reading User here may create and store an empty model.
        /// </summary>
        public bool IsUser => User.Id != 0;

        public bool IsAssignmentRole => AssignmentRole.Id != 0;

        /// <summary>
        /// Has no change notification, yet UnifiedName, FirstName, LastName and the organization
        /// properties depend on it, so bindings refresh only through a later Raise call.
        /// </summary>
        public bool IsFunctionalDevice { get; set; }

        public UserModel User
        {
            // Lazily creates and keeps an empty model, so a stored null is replaced on the next
            // read.
            get => user ?? (user = new UserModel());
            set
            {
                user = value;

                OnPropertyChanged(() => User);

                // UnifiedName is computed from User, so bindings on it must be told the source was
                // swapped.
                OnPropertyChanged(() => UnifiedName);
            }
        }

        public MessagingGroupModel MessagingGroup
        {
            get => messagingGroup ?? (messagingGroup = new MessagingGroupModel());
            set
            {
                messagingGroup = value;

                OnPropertyChanged(() => MessagingGroup);

                OnPropertyChanged(() => UnifiedName);

                // UnifiedSendKind reads the group's send kind, so it changes with the group.
                OnPropertyChanged(() => UnifiedSendKind);
            }
        }

        public AssignmentRoleInGroupModel AssignmentRole
        {
            get => assignmentRole ?? (assignmentRole = new AssignmentRoleInGroupModel());
            set
            {
                assignmentRole = value;

                OnPropertyChanged(() => AssignmentRole);

                OnPropertyChanged(() => UnifiedName);

                OnPropertyChanged(() => UnifiedSendKind);
            }
        }

        private bool isSelectable;
        public bool IsSelectable
        {
            get => isSelectable;
            set
            {
                isSelectable = value;
                OnPropertyChanged(() => IsSelectable);
            }
        }

        public bool IsMember
        {
            get => isMember;
            set
            {
                isMember = value;
                OnPropertyChanged(() => IsMember);
            }
        }

        public bool IsEnabledInGui
        {
            get => isEnabledInGui;
            set
            {
                isEnabledInGui = value;
                OnPropertyChanged(() => IsEnabledInGui);
            }
        }

        public bool IsManagedByOpenId
        {
            get => isManagedByOpenId;
            set
            {
                isManagedByOpenId = value;
                OnPropertyChanged(() => IsManagedByOpenId);
            }
        }

        private MessagingGroupMulticastStatusType multicastStatus;
        public MessagingGroupMulticastStatusType MulticastStatus
        {
            get => multicastStatus;
            set
            {
                multicastStatus = value;
                OnPropertyChanged(() => MulticastStatus);
            }
        }

        private string multicastStatusToolTip;
        public string MulticastStatusToolTip
        {
            get => multicastStatusToolTip;
            set
            {
                multicastStatusToolTip = value;
                OnPropertyChanged(() => MulticastStatusToolTip);
            }
        }


        public string UnifiedName
        {
            get
            {
                if (IsFunctionalDevice)
                {
                    return string.Empty;
                }
                // Precedence example: role Id 5 with user Id 3 gives the role's name, and Ids 0
                // and 0 give the group's name. A user's name is the first and last names joined by
                // one space.
                return IsAssignmentRole ? AssignmentRole.Name : IsUser ? $"{User.FirstName} {User.LastName}" : MessagingGroup.Name;
            }
        }

        public string FirstName
        {
            get
            {
                if (!IsUser || IsFunctionalDevice)
                {
                    return string.Empty;
                }
                return User.FirstName;
            }
        }
        public string LastName
        {
            get
            {
                if (!IsUser || IsFunctionalDevice)
                {
                    return string.Empty;
                }
                return User.LastName;
            }
        }

        public string OrganizationsByNameFull
        {
            get
            {
                if (!IsUser)
                {
                    // Non-user entries show GroupOrganizations, which is assigned from outside
                    // rather than derived.
                    return GroupOrganizations;
                }
                return IsFunctionalDevice ? string.Empty : User.OrganizationsByNameFull;
            }
        }

        public string OrganizationsByNameShortened
        {
            get
            {
                // Functional devices take their organization from the user's main device address
                // instead of the user's organization list.
                if (IsFunctionalDevice)
                {
                    return User.MainDeviceAddress.Organization.Name;
                }
                return User.OrganizationsByNameShortened;
            }
        }

        /// <summary>
        /// Assignment roles are not checked here, so role entries report the group's call id.
        /// UnifiedId does the same.
        /// </summary>
        public string UnifiedCallId => !IsUser ? MessagingGroup.CallId : User.CallId;

        /// <summary>
        /// Only plain group entries have a send kind. Users and roles give an empty string.
        /// </summary>
        public string UnifiedSendKind =>
            IsUser || IsAssignmentRole ? string.Empty : MessagingGroup.SendKindString;

        public int UnifiedId => !IsUser ? MessagingGroup.Id : User.Id;

        public string MessagingGroupParentsByNameFull =>
            IsAssignmentRole ? AssignmentRole.MessagingGroupNames : IsUser ? User.MessagingGroupParentsByNameFull : MessagingGroup.MessagingGroupParentsByNameFull;

        /// <summary>
        /// Unlike the Full variant, this ignores the assignment role and falls back to the group.
        /// </summary>
        public string MessagingGroupParentsByNameShortened =>
            IsUser ? User.MessagingGroupParentsByNameShortened : MessagingGroup.MessagingGroupParentsByNameShortened;

        public string GroupOrganizations { get; set; }


        /// <summary>
        /// These properties are computed getters, so they must be re-announced after parent group
        /// data changes.
        /// </summary>
        public void RaiseMessagingGroupParentsPropertiesChanged()
        {
            OnPropertyChanged(() => MessagingGroupParentsByNameFull);
            OnPropertyChanged(() => MessagingGroupParentsByNameShortened);
        }

        /// <summary>
        /// Setters notify only when a whole model is replaced. Call this after editing fields of
        /// the existing models.
        /// </summary>
        public void RaiseUnifiedPropertiesChanged()
        {
            OnPropertyChanged(() => UnifiedCallId);
            OnPropertyChanged(() => UnifiedName);
            OnPropertyChanged(() => OrganizationsByNameFull);
        }


        /// <summary>
        /// Uses invariant culture so the Id formats the same everywhere. Every non-user, including
        /// an assignment role, is labelled "Group".
        /// </summary>
        public override string ToString() =>
            string.Format(CultureInfo.InvariantCulture, "MemberType: {0}, Id: {1}, CallId: '{2}', Name: '{3}'",
                          IsUser ? "User" : "Group", UnifiedId, UnifiedCallId, UnifiedName);
    }
}
