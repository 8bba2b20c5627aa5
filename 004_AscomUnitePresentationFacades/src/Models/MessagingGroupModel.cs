/*
 * Models one messaging group as a change-notifying object. Most setters store the value and call
 * OnPropertyChanged, and setters whose value feeds a computed property also call it for that
 * dependent. Examples are SendKind, TeamKind, MemberCountInGroup, MessagingGroupParents,
 * MessagingGroupDisciplines, Organization and the discipline count override. Each collection
 * property keeps one readonly ObservableCollection and copies incoming items into it rather than
 * swapping instances. Name and MulticastMessagingGroupNumber are checked against their attributes
 * before assignment, and failures are recorded in Errors and Error and then rethrown. Labels,
 * counts, organizations and joined names are computed on every read.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using Ascom.Unite.UtilityLibrary.Extensions;

namespace Ascom.Unite.Presentation.Facades.Models
{
    public class MessagingGroupModel : TimestampModel
    {
        private int id;
        private int moduleId;
        private string moduleName;
        private SiteModel site;
        private string name;
        private string callId;
        private string description;
        private int? settingGroupPriority;
        private MessagingGroupSendKindModel sendKind;
        private string moduleMessagingGroupId;
        private string multicastMessagingGroupNumber;
        private bool needToCheckMulticastStatus;
        private bool enableInternalTeamChat;
        private bool enableExternalTeamChat;
        private TeamWithOptionalIconModel assignmentTeam;
        /// <summary>
        /// Every collection property is backed by one readonly instance created here, so its getter
        /// never returns null; setters replace the contents, and anyone holding the old reference
        /// sees the new items.
        /// </summary>
        private readonly ObservableCollection<MessagingGroupModel> messagingGroupChildren = new ObservableCollection<MessagingGroupModel>();
        private readonly ObservableCollection<MessagingGroupModel> messagingGroupParents = new ObservableCollection<MessagingGroupModel>();
        private readonly ObservableCollection<UserModel> users = new ObservableCollection<UserModel>();
        private readonly ObservableCollection<CategoryModel> broadcastCategories = new ObservableCollection<CategoryModel>();
        private readonly ObservableCollection<MessagingGroupMulticastUserModel> multicastMembersWithStatus = new ObservableCollection<MessagingGroupMulticastUserModel>();
        private int uniqueRecipientsWithinSequentialGroup;
        private readonly List<int> allSiblingGroupIds = new List<int>();
        private int memberCountInGroup;
        private int teamKind;
        private OrganizationModel organization;
        private readonly ObservableCollection<AssignmentRoleInGroupModel> assignmentRoles = new ObservableCollection<AssignmentRoleInGroupModel>();
        private readonly ObservableCollection<MessagingGroupDisciplineModel> messagingGroupDisciplines = new ObservableCollection<MessagingGroupDisciplineModel>();
        private string error;
        private int? messagingGroupDisciplineCountOverride;
        /// <summary>
        /// PermitDiversion starts as true, while the other boolean flags start false.
        /// </summary>
        private bool permitDiversion = true;

        public MessagingGroupModel()
        {
            // Errors maps a property name to the validation message recorded by ValidateProperty
            // and starts empty; its public setter lets callers replace the whole dictionary.
            Errors = new Dictionary<string, string>();
        }

        public Dictionary<string, string> Errors { get; set; }

        public int Id
        {
            get => id;
            set
            {
                id = value;
                OnPropertyChanged(() => Id);
            }
        }

        public int ModuleId
        {
            get => moduleId;
            set
            {
                moduleId = value;
                OnPropertyChanged(() => ModuleId);
            }
        }

        public string ModuleName
        {
            get => moduleName;
            set
            {
                moduleName = value;
                OnPropertyChanged(() => ModuleName);
            }
        }

        public SiteModel Site
        {
            get => site;
            set
            {
                site = value;
                OnPropertyChanged(() => Site);
            }
        }

        /// <summary>
        /// The raw value is validated before it is stored: a 101-character name makes
        /// ValidateProperty throw, leaving the old name in place and raising no change
        /// notification. Reads turn a stored null into an empty string.
        /// </summary>
        [StringLength(100, MinimumLength = 0, ErrorMessage = "Group name should be maximum 100 characters")]        
        public string Name
        {
            get => name ?? string.Empty;
            set
            {
                ValidateProperty(() => Name, value);
                name = value;
                OnPropertyChanged(() => Name);
            }
        }

        /// <summary>
        /// Unlike Name, the CallId and Description setters assign without calling ValidateProperty;
        /// both getters return an empty string for null.
        /// </summary>
        [StringLength(50, ErrorMessage = "Messaging number should be maximum 50 characters")]
        public string CallId
        {
            get => callId ?? string.Empty;
            set
            {
                callId = value;
                OnPropertyChanged(() => CallId);
            }
        }

        [StringLength(100, ErrorMessage = "Description should be maximum 100 characters")]
        public string Description
        {
            get => description ?? string.Empty;
            set
            {
                description = value;
                OnPropertyChanged(() => Description);
            }
        }

        public bool PermitDiversion
        {
            get => permitDiversion;
            set
            {
                permitDiversion = value;
                OnPropertyChanged(() => PermitDiversion);
            }
        }

        public int? SettingGroupPriority
        {
            get => settingGroupPriority;
            set
            {
                settingGroupPriority = value;
                OnPropertyChanged(() => SettingGroupPriority);
            }
        }

        /// <summary>
        /// The properties computed from SendKind have no setters, so their OnPropertyChanged calls
        /// are made here; IsResponseTeam and IsAssignmentTeam are raised too even though they read
        /// TeamKind.
        /// </summary>
        public MessagingGroupSendKindModel SendKind
        {
            get => sendKind;
            set
            {
                sendKind = value;
                OnPropertyChanged(() => SendKind);
                OnPropertyChanged(() => SendKindString);
                OnPropertyChanged(() => IsSequential);
                OnPropertyChanged(() => IsMulticast);
                OnPropertyChanged(() => IsBroadcast);
                OnPropertyChanged(() => IsSettings);
                OnPropertyChanged(() => IsAccess);
                OnPropertyChanged(() => IsResponseTeam);
                OnPropertyChanged(() => IsAssignmentTeam);
            }
        }

        public string SendKindString => GetSendKindString();

        /// <summary>
        /// Sequential reads as "Team", and five other kinds get their own label; kinds not listed,
        /// such as Multicast, Broadcast or Settings, fall back to their enum name.
        /// </summary>
        private string GetSendKindString()
        {
            switch (SendKind)
            {
                case MessagingGroupSendKindModel.Sequential:
                    return "Team";

                case MessagingGroupSendKindModel.AssignmentTeam:
                    return "Assignment team";

                case MessagingGroupSendKindModel.PredefinedAccess:
                    return "Predefined Access";

                case MessagingGroupSendKindModel.License:
                    return "Predefined License";

                case MessagingGroupSendKindModel.CustomAccess:
                    return "Access";

                case MessagingGroupSendKindModel.ResponseTeam:
                    return "Response Team";
            }

            return SendKind.ToString();
        }

        public bool IsSequential => SendKind.OneOf(MessagingGroupSendKindModel.Sequential, MessagingGroupSendKindModel.AssignmentTeam);

        public bool IsMulticast => SendKind == MessagingGroupSendKindModel.Multicast;

        public bool IsBroadcast => SendKind == MessagingGroupSendKindModel.Broadcast;

        public bool IsSettings => SendKind == MessagingGroupSendKindModel.Settings;

        /// <summary>
        /// Three send kinds count as access groups: PredefinedAccess, CustomAccess and License.
        /// </summary>
        public bool IsAccess => SendKind == MessagingGroupSendKindModel.PredefinedAccess || SendKind == MessagingGroupSendKindModel.CustomAccess || SendKind == MessagingGroupSendKindModel.License;

        /// <summary>
        /// These two read TeamKind rather than SendKind, which is why the TeamKind setter raises
        /// them; a TeamKind other than 1 or 2 makes both false.
        /// </summary>
        public bool IsResponseTeam => TeamKind == 2;

        public bool IsAssignmentTeam => TeamKind == 1;

        public int TeamKind
        {
            get => teamKind;
            set
            {
                teamKind = value;
                OnPropertyChanged(() => TeamKind);
                OnPropertyChanged(() => IsResponseTeam);
                OnPropertyChanged(() => IsAssignmentTeam);
            }
        }

        public string ModuleMessagingGroupId
        {
            get => moduleMessagingGroupId ?? string.Empty;
            set
            {
                moduleMessagingGroupId = value;
                OnPropertyChanged(() => ModuleMessagingGroupId);
            }
        }

        /// <summary>
        /// Gets and sets the number for broadcast and multicast messaging groups.
        /// </summary>
        [RegularExpression(@"^[1-9]\d{0,18}$", ErrorMessage = "Group number must consist of 1-19 digits. The first one must not be 0.")]
        public string MulticastMessagingGroupNumber
        {
            get => multicastMessagingGroupNumber;
            set
            {
                // Checked against the pattern above before storing: "123" passes, while "0123" or
                // a 20-digit string throws and keeps the previous number. Unlike the other string
                // getters, this one returns null as stored.
                ValidateProperty(() => MulticastMessagingGroupNumber, value);
                multicastMessagingGroupNumber = value;
                OnPropertyChanged(() => MulticastMessagingGroupNumber);
            }
        }

        public bool NeedToCheckMulticastStatus
        {
            get => needToCheckMulticastStatus;
            set
            {
                needToCheckMulticastStatus = value;
                OnPropertyChanged(() => NeedToCheckMulticastStatus);
            }
        }

        public ICollection<MessagingGroupModel> MessagingGroupChildren
        {
            get => messagingGroupChildren;

            set
            {
                // Equals here is a reference check, and assigning the backing collection to itself
                // must return early: otherwise Clear would empty it before the copy reads from it,
                // leaving it empty. Every collection setter below uses the same guard.
                if (Equals(value, messagingGroupChildren))
                {
                    return;
                }

                messagingGroupChildren.Clear();
                value.ForEach(model => messagingGroupChildren.Add(model));
                OnPropertyChanged(() => MessagingGroupChildren);
            }
        }

        public ICollection<MessagingGroupModel> MessagingGroupParents
        {
            get => messagingGroupParents;

            set
            {
                if (Equals(value, messagingGroupParents))
                {
                    return;
                }

                messagingGroupParents.Clear();
                // Parents are copied in current-culture order of Name, so the joined parent
                // strings list them alphabetically; items added later through the getter are not
                // re-sorted.
                value.OrderBy(item => item.Name, StringComparer.CurrentCulture).ForEach(model => messagingGroupParents.Add(model));
                OnPropertyChanged(() => MessagingGroupParents);
                OnPropertyChanged(() => MessagingGroupParentsByNameFull);
                OnPropertyChanged(() => MessagingGroupParentsByNameShortened);
            }
        }

        public ICollection<UserModel> Users
        {
            get => users;

            set
            {
                if (Equals(value, users))
                {
                    return;
                }

                users.Clear();
                value.ForEach(model => users.Add(model));
                OnPropertyChanged(() => Users);
            }
        }

        public ICollection<CategoryModel> BroadcastCategories
        {
            get => broadcastCategories;

            set
            {
                if (Equals(value, broadcastCategories))
                {
                    return;
                }

                broadcastCategories.Clear();
                value.ForEach(model => broadcastCategories.Add(model));
                OnPropertyChanged(() => BroadcastCategories);
            }
        }

        /// <summary>
        /// TotalMulticastCategories and AccessRightGroup are plain auto-properties and raise no
        /// change notification.
        /// </summary>
        public string[] TotalMulticastCategories { get; set; }

        /// <summary>
        /// For broadcast/multicast and settings, this value is the total number of all active members in groups, based on membership (groups data).
        /// For sequential groups this is not populated.
        /// For response teams, this value is the number of users available to take on responsibility.
        /// </summary>
        public int MemberCountInGroup
        {
            get => memberCountInGroup;
            set
            {
                memberCountInGroup = value;
                OnPropertyChanged(() => MemberCountInGroup);
                OnPropertyChanged(() => MemberCountInList);
            }
        }

        /// <summary>
        /// This value is visible in the Messaging Groups list.
        /// It does not show for assignment teams (similar to team member count) and response teams.
        /// Otherwise the value is the number of users that are active.
        /// For settings groups, the user can see the real number, but it's not displayed in the list.
        /// </summary>
        public string MemberCountInList
        {
            get
            {
                // Returns the count as an invariant-culture string only when it is non-negative,
                // no AssignmentTeam is set and TeamKind is not 2; for example 12 with no team
                // gives "12", while -1 or any assigned team gives null.
                if (memberCountInGroup >= 0 && AssignmentTeam == null && !IsResponseTeam)
                {
                    return memberCountInGroup.ToString(CultureInfo.InvariantCulture);
                }

                return null;
            }
        }

        /// <summary>
        /// This value shows the number of unique endpoints (i.e. not duplicating messaging groups) within a sequential group and all of its descendant sequential groups.
        /// </summary>
        public int UniqueRecipientsWithinSequentialGroup
        {
            get => uniqueRecipientsWithinSequentialGroup;
            set
            {
                uniqueRecipientsWithinSequentialGroup = value;
                OnPropertyChanged(() => UniqueRecipientsWithinSequentialGroup);
            }
        }

        public List<int> AllSiblingGroupIds
        {
            get => allSiblingGroupIds;

            set
            {
                if (Equals(value, allSiblingGroupIds))
                {
                    return;
                }

                allSiblingGroupIds.Clear();
                allSiblingGroupIds.AddRange(value);
                OnPropertyChanged(() => AllSiblingGroupIds);
            }
        }

        public ICollection<MessagingGroupMulticastUserModel> MulticastMembersWithStatus
        {
            get => multicastMembersWithStatus;

            set
            {
                if (Equals(value, multicastMembersWithStatus))
                {
                    return;
                }

                multicastMembersWithStatus.Clear();
                value.ForEach(model => multicastMembersWithStatus.Add(model));
                OnPropertyChanged(() => MulticastMembersWithStatus);
            }
        }

        /// <summary>
        /// int.MaxValue means the full form is never truncated; the shortened forms stop after
        /// three names and append " ...".
        /// </summary>
        public string CategoriesByNameFull => JoinCategoriesByName(int.MaxValue);
        public string CategoriesByNameShortened => JoinCategoriesByName(3);

        public string MessagingGroupParentsByNameFull => JoinMessagingGroupParentsByName(int.MaxValue);
        public string MessagingGroupParentsByNameShortened => JoinMessagingGroupParentsByName(3);

        public AccessRightGroupModel AccessRightGroup { get; set; }

        public TeamWithOptionalIconModel AssignmentTeam
        {
            get => assignmentTeam;
            set
            {
                assignmentTeam = value;
                OnPropertyChanged(() => AssignmentTeam);
            }
        }

        public bool EnableInternalTeamChat
        {
            get => enableInternalTeamChat;
            set
            {
                enableInternalTeamChat = value;
                OnPropertyChanged(() => EnableInternalTeamChat);
            }
        }

        public bool EnableExternalTeamChat
        {
            get => enableExternalTeamChat;
            set
            {
                enableExternalTeamChat = value;
                OnPropertyChanged(() => EnableExternalTeamChat);
            }
        }

        public ICollection<AssignmentRoleInGroupModel> AssignmentRoles
        {
            get => assignmentRoles;

            set
            {
                if (Equals(value, assignmentRoles))
                {
                    return;
                }

                assignmentRoles.Clear();
                // AddRange on an ObservableCollection is an extension method, since that class
                // defines none of its own; ForEach in the other setters is likewise an extension.
                assignmentRoles.AddRange(value);
                OnPropertyChanged(() => AssignmentRoles);
            }
        }

        public ICollection<MessagingGroupDisciplineModel> MessagingGroupDisciplines
        {
            get => messagingGroupDisciplines;

            set
            {
                if (Equals(value, messagingGroupDisciplines))
                {
                    return;
                }

                messagingGroupDisciplines.Clear();
                messagingGroupDisciplines.AddRange(value);
                OnPropertyChanged(() => MessagingGroupDisciplines);
                // Replacing the disciplines also refreshes MessagingGroupDisciplineCount, which
                // counts them when no override is set.
                OnPropertyChanged(() => MessagingGroupDisciplineCount);
            }
        }

        public string MessagingGroupDisciplineCount
        {
            get
            {
                // Only response teams get a value; any other SendKind yields null. An override
                // wins over the real count: an override of 5 with two disciplines reads "5", and
                // setting the override back to null returns to counting, giving "2".
                if (SendKind != MessagingGroupSendKindModel.ResponseTeam)
                {
                    return null;
                }
                else if (messagingGroupDisciplineCountOverride.HasValue)
                {
                    return messagingGroupDisciplineCountOverride.Value.ToString(CultureInfo.InvariantCulture);
                }

                return MessagingGroupDisciplines.NullAsEmpty().Count().ToString(CultureInfo.InvariantCulture);
            }
        }

        public int? MessagingGroupDisciplineCountOverride
        {
            // Write-only: the value can be observed only through MessagingGroupDisciplineCount,
            // whose notification this setter raises.
            set
            {
                messagingGroupDisciplineCountOverride = value;
                OnPropertyChanged(() => MessagingGroupDisciplineCount);
            }
        }

        public OrganizationModel Organization
        {
            get => organization;

            set
            {
                organization = value;
                OnPropertyChanged(() => Organization);
                OnPropertyChanged(() => GroupOrganizations);
            }
        }

        public string GroupOrganizations
        {
            get
            {
                // Sequential groups and response teams report their own Organization name, and
                // assignment teams report the organization of the team's assignment area. For that
                // case AssignmentArea and its Organization must be non-null once AssignmentTeam is
                // set. Every other kind falls through to the assignment roles below.
                switch (SendKind)
                {
                    case MessagingGroupSendKindModel.Sequential:
                        return Organization?.Name;

                    case MessagingGroupSendKindModel.AssignmentTeam:
                        return AssignmentTeam?.AssignmentArea.Organization.Name;

                    case MessagingGroupSendKindModel.ResponseTeam:
                        return Organization?.Name;
                }

                // Organization names of the assignment roles are de-duplicated before being passed
                // to the ToString extension, so several roles in one organization contribute its
                // name once.
                return AssignmentRoles.NullAsEmpty().Select(item => item.OrganizationName).Distinct().ToString(s => s);
            }
        }

        public string Error
        {
            get => error ?? string.Empty;

            set
            {
                error = value;
                OnPropertyChanged(() => Error);
            }
        }

        public void RaiseMessagingGroupParentsPropertiesChanged()
        {
            // Apart from this method, only the MessagingGroupParents setter raises these two
            // joined-name notifications. Changes made through the collection returned by the
            // getter, or to a parent's Name, therefore need this call to be reported.
            OnPropertyChanged(() => MessagingGroupParentsByNameFull);
            OnPropertyChanged(() => MessagingGroupParentsByNameShortened);
        }

        public override string ToString()
        {
            // Formatted with the invariant culture, and a null CallId or Name shows as '' through
            // its getter, e.g. "Id: 7, Type: Multicast, CallId: '', Name: 'Ward A'".
            return string.Format(CultureInfo.InvariantCulture, "Id: {0}, Type: {1}, CallId: '{2}', Name: '{3}'", Id, SendKind, CallId, Name);
        }

        private void ValidateProperty(Expression<Func<object>> expression, object value)
        {
            // Takes the property name from the lambda body and runs that property's
            // data-annotation attributes against the incoming value, with this instance as
            // context. The body must be a plain member access: a value-type property would arrive
            // wrapped in a conversion node, the cast would give null, and no validation would run.
            var memberExpression = expression.Body as MemberExpression;

            if (memberExpression != null)
            {
                var propertyName = memberExpression.Member.Name;
                try
                {
                    Validator.ValidateProperty(value, new ValidationContext(this, null, null) { MemberName = propertyName });

                    // A valid value removes any earlier entry for the property from Errors; Error
                    // itself is left as it was.
                    if (Errors.ContainsKey(memberExpression.Member.Name))
                    {
                        Errors.Remove(memberExpression.Member.Name);
                    }
                }
                catch (ValidationException ex)
                {
                    // On failure the message goes to Error and, only if the property has no entry
                    // yet, to Errors, so an older message already there is kept. The exception is
                    // then rethrown wrapping the original, which stops the calling setter before
                    // it assigns.
                    Error = ex.Message;
                    if (!Errors.ContainsKey(memberExpression.Member.Name))
                    {
                        Errors.Add(memberExpression.Member.Name, ex.Message);
                    }

                    throw new ValidationException(ex.Message, ex);
                }
            }
        }

        /// <summary>
        /// Joins category names with ", " and, on reaching index max, appends " ..." and stops.
        /// With max 3, categories A to E give "A, B, C ...", exactly three give "A, B, C", and none
        /// give an empty string.
        /// </summary>
        private string JoinCategoriesByName(int max)
        {
            var result = new StringBuilder();

            if (broadcastCategories == null)
            {
                return string.Empty;
            }

            for (var i = 0; i < broadcastCategories.Count; i++)
            {
                if (i == max)
                {
                    result.Append(" ...");
                    break;
                }

                result.Append(result.Length == 0 ? string.Empty : ", ").Append(broadcastCategories[i].Name);
            }

            return result.ToString();
        }

        /// <summary>
        /// Joins the same way as for categories, but no parents yield null rather than an empty
        /// string, and names come in the order the setter sorted them.
        /// </summary>
        private string JoinMessagingGroupParentsByName(int max)
        {
            var builder = new StringBuilder();

            if (MessagingGroupParents == null || MessagingGroupParents.Count == 0)
            {
                return null;
            }

            for (var i = 0; i < MessagingGroupParents.Count(); i++)
            {
                if (i == max)
                {
                    builder.Append(" ...");
                    break;
                }

                builder.Append(builder.Length == 0 ? string.Empty : ", ").Append(MessagingGroupParents.ElementAt(i).Name);
            }

            return builder.ToString();
        }
    }
}
