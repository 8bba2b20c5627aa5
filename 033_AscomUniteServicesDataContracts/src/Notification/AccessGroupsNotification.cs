using System;
using System.Collections.Generic;
using System.Linq;
using Ascom.Unite.UtilityLibrary.Extensions;
using Newtonsoft.Json;

namespace Ascom.Unite.Services.DataContracts.Notification
{
    /// <summary>
    /// Published when access right groups are added, updated or deleted. Each item pairs the
    /// access right group with the messaging group that carries it.
    /// </summary>
    public class AccessGroupsNotification : EntityNotificationBase
    {
        public const string AddedTopic = "AccessGroupsAdded 1B58B10B-9BC8-4464-BFB9-34BD415992A5";

        public const string UpdatedTopic = "AccessGroupsUpdated 1B6DDEAF-193E-44B1-9DA2-A95E1DDEF3FE";

        public const string DeletedTopic = "AccessGroupsDeleted CD5350F4-0F0A-4720-A347-8ED04806135D";

        [JsonConstructor]
        protected AccessGroupsNotification(IEnumerable<Item> groups, string topic = null, IEnumerable<GroupUsers> users = null)
            : base(topic)
        {
            Groups = groups;
            Users = users.NullAsEmpty().ToList();
            JsonifyMe();
        }

        public IEnumerable<Item> Groups { get; private set; }

        public IEnumerable<GroupUsers> Users { get; private set; }

        public static AccessGroupsNotification Parse(NotificationData data)
        {
            return UnJsonify<AccessGroupsNotification>(data);
        }

        public class Item
        {
            public Guid AccessRightGroupId { get; set; }

            public int GroupId { get; set; }

            public string Name { get; set; }

            public byte[] Timestamp { get; set; }
        }

        /// <summary>
        /// The users added to and removed from the messaging group of an access right group.
        /// </summary>
        public class GroupUsers : Item
        {
            public IEnumerable<int> AddedUsers { get; set; }

            public IEnumerable<int> RemovedUsers { get; set; }
        }
    }
}
