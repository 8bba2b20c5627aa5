/*
 * Announces that a user was added to or removed from an access right, carrying the user id, the
 * access right's Guid and a timestamp. Both factories require a non-nullable Guid, so
 * AccessRightsId is set whenever an object comes from them; it is nullable only in the constructor
 * shape that deserialization uses.
 */
namespace Ascom.Unite.Services.DataContracts.Notification
{
    using System;

    using Newtonsoft.Json;

    public class UserAccessRightsNotification : TimeStampEntityNotification
    {
        public const string AddedToAccessRightTopic = "UserAddedToAccessRight 67F63D3E-F13E-49F6-BCA3-CEBFC9155B80";

        public const string RemovedFromAccessRightTopic = "UserRemovedFromAccessRight 61E927E2-5106-47F7-9242-444F58AB336B";

        /// <summary>
        /// accessRightsId and topic default to null, so Newtonsoft.Json can still build the object
        /// if they are absent from the JSON.
        /// </summary>
        [JsonConstructor]
        protected UserAccessRightsNotification(int userId, byte[] timestamp, Guid? accessRightsId = null, string topic = null)
            : base(timestamp, topic)
        {
            this.UserId = userId;
            this.AccessRightsId = accessRightsId;

            this.JsonifyMe();
        }

        public static UserAccessRightsNotification Parse(NotificationData data) => UnJsonify<UserAccessRightsNotification>(data);

        public int UserId { get; private set; }

        public Guid? AccessRightsId { get; private set; }

        /// <summary>
        /// Uses to notify about adding user to access right
        /// </summary>
        public static UserAccessRightsNotification AddedToAccessRight(int userId, byte[] timestamp, Guid accessRightId)
        {
            // The factories pass topic by name, placing it after the optional accessRightsId.
            return new UserAccessRightsNotification(userId, timestamp, accessRightId, topic: AddedToAccessRightTopic);
        }

        /// <summary>
        /// Uses to notify about removing user from access right
        /// </summary>
        public static UserAccessRightsNotification RemovedFromAccessRight(int userId, byte[] timestamp, Guid accessRightId)
        {
            return new UserAccessRightsNotification(userId, timestamp, accessRightId, topic: RemovedFromAccessRightTopic);
        }
    }
}
