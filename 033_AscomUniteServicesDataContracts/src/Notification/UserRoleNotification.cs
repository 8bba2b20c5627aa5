/*
 * Publishes and reads notifications about user roles. Each factory pairs a topic constant with the
 * ids it is given, and the constructor copies them and calls JsonifyMe. Parse reads messages back
 * only through UnJsonify; there is no legacy payload branch.
 */
namespace Ascom.Unite.Services.DataContracts.Notification
{
    using System.Collections.Generic;
    using System.Linq;
    using Newtonsoft.Json;

    public class UserRoleNotification : EntityNotificationBase
    {
        /// <summary>
        /// UpdatedTopic, UsedByUniteAssignTopic and NotUsedByUniteAssignTopic end with the same
        /// identifier, so only the leading name tells them apart.
        /// </summary>
        public const string AddedTopic = "UserRoleAdded 858C22BD-CE3A-44FA-AE7F-3CFF688BF69E";
        public const string UpdatedTopic = "UserRoleUpdated 3151B694-9B0D-4CDC-83D7-D401D9CB49C2";
        public const string DeletedTopic = "UserRoleDeleted 06E0F9C7-CF5C-4B87-9B2E-27B5CA4DE142";
        public const string UsedByUniteAssignTopic = "UserRoleUsedByUniteAssign 3151B694-9B0D-4CDC-83D7-D401D9CB49C2";
        public const string NotUsedByUniteAssignTopic = "UserRoleNotUsedByUniteAssign 3151B694-9B0D-4CDC-83D7-D401D9CB49C2";

        [JsonConstructor]
        protected UserRoleNotification(IEnumerable<int> userRoleIds, string topic = null)
            : base(topic)
        {
            // ToList copies the ids, so later changes to the caller's array do not reach the
            // message. A null argument throws ArgumentNullException.
            this.UserRoleIds = userRoleIds.ToList();

            this.JsonifyMe();
        }

        public IEnumerable<int> UserRoleIds { get; private set; }

        public static UserRoleNotification Parse(NotificationData data)
        {
            return UnJsonify<UserRoleNotification>(data);
        }

        /// <summary>
        /// With params, calling with no ids gives an empty list, while an explicit null array
        /// throws in the constructor.
        /// </summary>
        public static UserRoleNotification Added(params int[] userRoleIds)
        {
            return new UserRoleNotification(userRoleIds, AddedTopic);
        }

        public static UserRoleNotification Updated(params int[] userRoleIds)
        {
            return new UserRoleNotification(userRoleIds, UpdatedTopic);
        }

        public static UserRoleNotification Deleted(params int[] userRoleIds)
        {
            return new UserRoleNotification(userRoleIds, DeletedTopic);
        }

        public static UserRoleNotification UsedByUniteAssign(params int[] userRoleIds)
        {
            return new UserRoleNotification(userRoleIds, UsedByUniteAssignTopic);
        }

        public static UserRoleNotification NotUsedByUniteAssign(params int[] userRoleIds)
        {
            return new UserRoleNotification(userRoleIds, NotUsedByUniteAssignTopic);
        }
    }
}
