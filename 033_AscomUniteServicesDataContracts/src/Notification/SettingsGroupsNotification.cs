using System.Collections.Generic;
using System.Linq;
using Ascom.Unite.UtilityLibrary.Extensions;
using Newtonsoft.Json;

namespace Ascom.Unite.Services.DataContracts.Notification
{
    /// <summary>
    /// Holds Settings Groups changed data.
    /// </summary>
    public class SettingsGroupsNotification : EntityNotificationBase
    {
        /// <summary>
        /// Base Settings Group type.
        /// </summary>
        public class SettingsGroupBase
        {
            /// <summary>
            /// Group Id
            /// </summary>
            public int GroupId;

            /// <summary>
            /// Group priority
            /// </summary>
            public int Priority;

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="groupId">Group Id</param>
            /// <param name="priority">Group priority</param>
            public SettingsGroupBase(int groupId, int priority)
            {
                // Public fields rather than properties; Newtonsoft.Json reads and writes public
                // fields by default.
                GroupId = groupId;
                Priority = priority;
            }
        }

        /// <summary>
        /// Settings Group type.
        /// </summary>
        public class SettingsGroup : SettingsGroupBase
        {
            /// <summary>
            /// Group Name
            /// </summary>
            public string Name;

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="groupId">Group Id</param>
            /// <param name="name">Group Name</param>
            /// <param name="priority">Group priority</param>
            /// <param name="timestamp">Optional timestamp value of the user</param>
            public SettingsGroup(int groupId, string name, int priority, byte[] timestamp = null)
                : base(groupId, priority)
            {
                // The timestamp may be null; nothing here replaces it with an empty array.
                Timestamp = timestamp;
                Name = name;
            }

            /// <summary>
            /// Optional timestamp value of the user
            /// </summary>
            public byte[] Timestamp { get; protected set; }
        }

        /// <summary>
        /// SettingsGroupUsers
        /// </summary>
        public class SettingsGroupUsers : SettingsGroup
        {
            /// <summary>
            /// List of userIds added to the Settings Group
            /// </summary>
            public IEnumerable<int> AddedUsers;

            /// <summary>
            /// List of userIds removed from the Settings Group
            /// </summary>
            public IEnumerable<int> RemovedUsers;

            /// <summary>Constructor
            /// </summary>
            /// <param name="groupId">Group Id</param>
            /// <param name="name">Group Name</param>
            /// <param name="priority">Group priority</param>
            /// <param name="addedUsers">List of userIds added to the Settings Group</param>
            /// <param name="removedUsers">List of userIds removed from the Settings Group</param>
            /// <param name="timestamp">Optional timestamp value of the user</param>
            public SettingsGroupUsers(int groupId, string name, int priority, IEnumerable<int> addedUsers, IEnumerable<int> removedUsers, byte[] timestamp)
            : base(groupId, name, priority, timestamp)
            {
                // Null user lists become empty lists, so AddedUsers and RemovedUsers are never
                // null after construction.
                AddedUsers = addedUsers.NullAsEmpty().ToList();
                RemovedUsers = removedUsers.NullAsEmpty().ToList();
            }
        }

        /// <summary>
        /// Holds the groups given directly; the Groups getter may return Users in its place.
        /// </summary>
        private IEnumerable<SettingsGroup> groups;

        /// <summary>
        /// Topic notified when a Settings Group has been added.
        /// </summary>
        public const string AddedTopic = "SettingsGroupsAdded 1B58B10B-9BC8-4464-BFB9-34BD415992A5";

        /// <summary>
        /// Topic notified when a Settings Group has been updated.
        /// </summary>
        public const string UpdatedTopic = "SettingsGroupsUpdated 1B6DDEAF-193E-44B1-9DA2-A95E1DDEF3FE";

        /// <summary>
        /// Topic notified when a Settings Group has been deleted.
        /// </summary>
        public const string DeletedTopic = "SettingsGroupsDeleted CD5350F4-0F0A-4720-A347-8ED04806135D";

        /// <summary>
        /// Topic notified when a Settings Group priority has been updated.
        /// </summary>
        public const string PrioritiesUpdatedTopic = "SettingsGroupsPrioritiesUpdated E90063A3-C776-4DDB-BD8A-443C7D9EED7E";

        /// <summary>
        /// Topic notified when a Settings Group users has been updated.
        /// </summary>
        public const string UsersUpdatedTopic = "SettingsGroupsUsersUpdated F39EECC4-8DD0-4D8E-AAF7-5C5CCF690B69";

        /// <summary>
        /// Constructor
        /// </summary>
        [JsonConstructor]
        protected SettingsGroupsNotification(string topic = null, IEnumerable<SettingsGroup> groups = null, IEnumerable<SettingsGroupBase> priorities = null, IEnumerable<SettingsGroupUsers> users = null)
            : base(topic)
        {
            // All three lists are normalized before JsonifyMe, so none of them is null when
            // serialized or after parsing.
            Groups = groups.NullAsEmpty().ToList();
            Priorities = priorities.NullAsEmpty().ToList();
            Users = users.NullAsEmpty().ToList();
            // JSON is written only after all three lists are set.
            JsonifyMe();
        }

        /// <summary>
        /// Returns a parsed notification data of type <seealso cref="SettingsGroupsNotification"/>.
        /// </summary>
        /// <param name="data"><seealso cref="NotificationData"/> data to pass when building return object.</param>
        /// <returns>Parsed notification data of type <see cref="SettingsGroupsNotification"/>.</returns>
        public static SettingsGroupsNotification Parse(NotificationData data)
        {
            return UnJsonify<SettingsGroupsNotification>(data);
        }

        /// <summary>
        /// Groups
        /// </summary>
        public IEnumerable<SettingsGroup> Groups
        {
            get
            {
                // The constructor has already made groups non-null, so this fallback to Users
                // applies only when groups is set to null afterward.
                if (this.groups == null && this.Users != null)
                {
                    // SettingsGroupUsers derives from SettingsGroup, so the Users list can be
                    // returned as Groups without conversion.
                    return this.Users;
                }

                return this.groups;
            }

            protected set
            {
                this.groups = value;
            }
        }

        /// <summary>
        /// Priority Overides
        /// </summary>
        public IEnumerable<SettingsGroupBase> Priorities { get; private set; }

        /// <summary>
        /// Users data per Groups
        /// </summary>
        public IEnumerable<SettingsGroupUsers> Users { get; private set; }

        /// <summary>
        /// `Topic` corresponding to raw data originating from MailboxChanged event
        /// with SettingsGroupChangedEventData.ChangeType being Added.
        /// </summary>
        /// <param name="addedGroups">Settings Groups affected by this notification.</param>
        /// <returns><seealso cref="SettingsGroupsNotification"/> notification instance.</returns>
        public static SettingsGroupsNotification Added(params SettingsGroup[] addedGroups)
        {
            // An empty call gives an empty Groups list, not null.
            return new SettingsGroupsNotification(AddedTopic, addedGroups);
        }

        /// <summary>
        /// `Topic` corresponding to raw data originating from MailboxChanged event
        /// with SettingsGroupChangedEventData.ChangeType being Updated.
        /// </summary>
        /// <param name="updatedGroups">Settings Groups affected by this notification.</param>
        /// <returns><seealso cref="SettingsGroupsNotification"/> notification instance.</returns>
        public static SettingsGroupsNotification Updated(params SettingsGroup[] updatedGroups)
        {
            return new SettingsGroupsNotification(UpdatedTopic, updatedGroups);
        }

        /// <summary>
        /// `Topic` corresponding to raw data originating from MailboxChanged event
        /// with SettingsGroupChangedEventData.ChangeType being Deleted.
        /// </summary>
        /// <param name="deletedGroups">Settings Groups affected by this notification.</param>
        /// <returns><seealso cref="SettingsGroupsNotification"/> notification instance.</returns>
        public static SettingsGroupsNotification Deleted(params SettingsGroup[] deletedGroups)
        {
            return new SettingsGroupsNotification(DeletedTopic, deletedGroups);
        }

        /// <summary>
        /// `Topic` corresponding to raw data originating from MailboxChanged event
        /// with SettingsGroupChangedEventData.ChangeType being UpdatedPriorities.
        /// </summary>
        /// <param name="priorities">Priorities overides for groups.</param>
        /// <returns><seealso cref="SettingsGroupsNotification"/> notification instance.</returns>
        public static SettingsGroupsNotification PrioritiesUpdated(params SettingsGroupBase[] priorities)
        {
            // Named argument: only Priorities is filled, and Groups and Users stay empty.
            return new SettingsGroupsNotification(PrioritiesUpdatedTopic, priorities: priorities);
        }

        /// <summary>
        /// `Topic` corresponding to raw data originating from MailboxChanged event
        /// with SettingsGroupChangedEventData.ChangeType being UpdatedUsers.
        /// </summary>
        /// <param name="users">users updated for groups.</param>
        /// <returns><seealso cref="SettingsGroupsNotification"/> notification instance.</returns>
        public static SettingsGroupsNotification UsersUpdated(params SettingsGroupUsers[] users)
        {
            // Users are passed only as Users; Groups stays an empty list, and the fallback in the
            // Groups getter does not apply because that list is not null.
            return new SettingsGroupsNotification(UsersUpdatedTopic, users: users);
        }
    }
}
