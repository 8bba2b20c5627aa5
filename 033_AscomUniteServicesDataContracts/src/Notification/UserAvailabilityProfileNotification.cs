/*
 * Announces that a user availability profile was added, updated or deleted, carrying its id and a
 * timestamp. Added and Updated take the caller's timestamp, while Deleted stores an empty array,
 * so a delete notification carries no timestamp bytes. Parse rebuilds the notification from
 * NotificationData.
 */
namespace Ascom.Unite.Services.DataContracts.Notification
{
    using Newtonsoft.Json;

    public class UserAvailabilityProfileNotification : TimeStampEntityNotification
    {
        public const string AddedTopic = "UserAvailabilityProfileAdded 858C22BD-CE3A-44FA-AE7F-3CFF688BF69E";
        public const string UpdatedTopic = "UserAvailabilityProfileUpdated 3151B694-9B0D-4CDC-83D7-D401D9CB49C2";
        public const string DeletedTopic = "UserAvailabilityProfileDeleted 06E0F9C7-CF5C-4B87-9B2E-27B5CA4DE142";

        /// <summary>
        /// Newtonsoft.Json calls this constructor when deserializing, pairing parameter names with
        /// JSON properties; JsonifyMe runs only after the id is set.
        /// </summary>
        [JsonConstructor]
        protected UserAvailabilityProfileNotification(int userAvailabilityProfileId, byte[] timestamp, string topic = null)
            : base(timestamp, topic)
        {
            this.UserAvailabilityProfileId = userAvailabilityProfileId;

            this.JsonifyMe();
        }

        public int UserAvailabilityProfileId { get; private set; }

        public static UserAvailabilityProfileNotification Parse(NotificationData data) => UnJsonify<UserAvailabilityProfileNotification>(data);

        public static UserAvailabilityProfileNotification Added(int userAvailabilityProfileId, byte[] timestamp) => new UserAvailabilityProfileNotification(userAvailabilityProfileId, timestamp, AddedTopic);

        public static UserAvailabilityProfileNotification Updated(int userAvailabilityProfileId, byte[] timestamp) => new UserAvailabilityProfileNotification(userAvailabilityProfileId, timestamp, UpdatedTopic);

        /// <summary>
        /// For example Deleted(9) yields UserAvailabilityProfileId 9, DeletedTopic and a
        /// zero-length Timestamp.
        /// </summary>
        public static UserAvailabilityProfileNotification Deleted(int userAvailabilityProfileId) => new UserAvailabilityProfileNotification(userAvailabilityProfileId, new byte[] { }, DeletedTopic);
    }
}
