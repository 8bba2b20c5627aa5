/*
 * Holds the topic strings of server notifications as constants, each made of an event name, a
 * space and a fixed identifier text. Several topics share the same identifier text and differ only
 * in the name before the space, so for them the name alone tells them apart. Changing the
 * identifier of one constant separates it from the others that share its text.
 */
namespace Ascom.Unite.Presentation.Users
{
    /// <summary>
    /// Topics of the server notifications the messaging group editor subscribes to.
    /// </summary>
    internal static class NotificationMessages
    {
        /// <summary>
        /// Shares its identifier text with SettingsGroupsAdded; the Deleted, Updated and
        /// UsersUpdated pairs of the access groups and the settings groups share their texts in the
        /// same way.
        /// </summary>
        public const string AccessGroupsAdded = "AccessGroupsAdded 1B58B10B-9BC8-4464-BFB9-34BD415992A5";
        public const string AccessGroupsDeleted = "AccessGroupsDeleted CD5350F4-0F0A-4720-A347-8ED04806135D";
        public const string AccessGroupsUpdated = "AccessGroupsUpdated 1B6DDEAF-193E-44B1-9DA2-A95E1DDEF3FE";
        public const string AccessGroupsUsersUpdated = "AccessGroupsUsersUpdated F39EECC4-8DD0-4D8E-AAF7-5C5CCF690B69";
        public const string ActiveDirectoryUpdated = "ActiveDirectoryUpdated 7B7C03AC-32A7-47D5-A6EB-9C883CBBC9CF";
        /// <summary>
        /// The four assignment area topics, Added, Changed, Deleted and Reset, all carry one
        /// identifier text.
        /// </summary>
        public const string AssignmentAreaAdded = "AssignmentAreaAdded CCF8F918-E36B-4E76-9087-290724F92DB1";
        public const string AssignmentAreaChanged = "AssignmentAreaChanged CCF8F918-E36B-4E76-9087-290724F92DB1";
        public const string AssignmentAreaDeleted = "AssignmentAreaDeleted CCF8F918-E36B-4E76-9087-290724F92DB1";
        public const string AssignmentAreaReset = "AssignmentAreaReset CCF8F918-E36B-4E76-9087-290724F92DB1";
        public const string AssignmentRoleAdded = "AssignmentRoleAdded AE900189-461E-4813-AB98-358D0BA4BD2E";
        /// <summary>
        /// Eight topics share one identifier text: this one, the role, group and user removals from
        /// a messaging group, MessagingGroupAddedToMessagingGroup, MessagingGroupUpdated,
        /// UserAddedToMessagingGroup and UserRemovedFromMessagingGroupPending.
        /// </summary>
        public const string AssignmentRoleAddedToMessagingGroup = "AssignmentRoleAddedToMessagingGroup D609646D-0A93-4F71-8E06-A4F14A99208A";
        public const string AssignmentRoleDeleted = "AssignmentRoleDeleted E8BE570B-5575-4D8E-A4A1-3BC70B0E4B0F";
        public const string AssignmentRoleRemovedFromMessagingGroup = "AssignmentRoleRemovedFromMessagingGroup D609646D-0A93-4F71-8E06-A4F14A99208A";
        public const string AssignmentRoleUpdated = "AssignmentRoleUpdated A776C6EB-40E9-4A63-9CF8-69804AF68BC9";
        public const string DynamicMessagingGroupsChanged = "DynamicMessagingGroupsChanged E4872ACF-2314-49FF-9EB9-140451733583";
        /// <summary>
        /// MessagingGroupAdded and MessagingGroupDeleted each have an identifier text of their own,
        /// while MessagingGroupUpdated uses the shared membership text.
        /// </summary>
        public const string MessagingGroupAdded = "MessagingGroupAdded 3DB46775-53E7-4D23-BD5F-ACFE25D875EC";
        public const string MessagingGroupAddedToMessagingGroup = "MessagingGroupAddedToMessagingGroup D609646D-0A93-4F71-8E06-A4F14A99208A";
        public const string MessagingGroupDeleted = "MessagingGroupDeleted 64984892-7505-424A-AE18-E8D3DC00FBBB";
        public const string MessagingGroupGroupAdded = "MessagingGroupGroupAdded 268D302A-1A2B-4703-9FC3-D1DE7AFF0FA9";
        public const string MessagingGroupRemovedFromMessagingGroup = "MessagingGroupRemovedFromMessagingGroup D609646D-0A93-4F71-8E06-A4F14A99208A";
        public const string MessagingGroupUpdated = "MessagingGroupUpdated D609646D-0A93-4F71-8E06-A4F14A99208A";
        public const string MessagingGroupUserAdded = "MessagingGroupUserAdded 53428A4E-F25C-489B-AA0C-D89E9D3B16C3";
        public const string SettingsGroupsAdded = "SettingsGroupsAdded 1B58B10B-9BC8-4464-BFB9-34BD415992A5";
        public const string SettingsGroupsDeleted = "SettingsGroupsDeleted CD5350F4-0F0A-4720-A347-8ED04806135D";
        /// <summary>
        /// Unlike the other settings group topics, this identifier text matches no other constant
        /// here.
        /// </summary>
        public const string SettingsGroupsPrioritiesUpdated = "SettingsGroupsPrioritiesUpdated E90063A3-C776-4DDB-BD8A-443C7D9EED7E";
        public const string SettingsGroupsUpdated = "SettingsGroupsUpdated 1B6DDEAF-193E-44B1-9DA2-A95E1DDEF3FE";
        public const string SettingsGroupsUsersUpdated = "SettingsGroupsUsersUpdated F39EECC4-8DD0-4D8E-AAF7-5C5CCF690B69";
        public const string SettingsMultipleAddedUpdatedorDeleted = "SettingsMultipleAddedUpdatedOrDeleted E12495D0-FE0E-4AA3-A2EE-A1768F256DF7";
        /// <summary>
        /// TeamAdded and TeamUpdated share one identifier text, while TeamDeleted has its own.
        /// </summary>
        public const string TeamAdded = "TeamAdded 37153824-7529-4A82-B369-04D3475A1C34";
        public const string TeamDeleted = "TeamDeleted E0E74848-89A3-474B-8503-82E5D9A2FD8B";
        public const string TeamUpdated = "TeamUpdated 37153824-7529-4A82-B369-04D3475A1C34";
        /// <summary>
        /// UserAdded, UserDeleted and UserUpdated each use an identifier text that appears in no
        /// other constant.
        /// </summary>
        public const string UserAdded = "UserAdded 069659EC-AFFC-4E5C-A163-6E1C24B28C2D";
        public const string UserAddedToMessagingGroup = "UserAddedToMessagingGroup D609646D-0A93-4F71-8E06-A4F14A99208A";
        public const string UserDeleted = "UserDeleted B70257D1-3D6C-4594-8FA8-999B1EF3F0CE";
        public const string UserRemovedFromMessagingGroup = "UserRemovedFromMessagingGroup D609646D-0A93-4F71-8E06-A4F14A99208A";
        public const string UserRemovedFromMessagingGroupPending = "UserRemovedFromMessagingGroupPending D609646D-0A93-4F71-8E06-A4F14A99208A";
        public const string UserUpdated = "UserUpdated 30F7F7E8-3C0C-4B42-A6E6-76D8EA8988A2";
    }
}
