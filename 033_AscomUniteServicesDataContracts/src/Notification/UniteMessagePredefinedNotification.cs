/*
 * Announces that a predefined message with a given integer id was added, updated or deleted. The
 * three factories differ only in topic and timestamp; the timestamp travels through
 * TimeStampEntityNotification, and Parse rebuilds the notification from NotificationData.
 */
namespace Ascom.Unite.Services.DataContracts.Notification
{
    using Newtonsoft.Json;

    public class UniteMessagePredefinedNotification : TimeStampEntityNotification
    {
        public const string PredefinedMessageAddedTopic = "PredefinedMessageAddedTopic B928ECE4-9A64-452B-A4F6-99663691FFA1";

        public const string PredefinedMessageUpdateTopic = "PredefinedMessageUpdateTopic 3A288A7A-DB28-4AE4-A9D0-BA5BBE5209E0";

        public const string PredefinedMessageDeleteTopic = "PredefinedMessageDeleteTopic 45A55F4C-86D0-4092-B62B-D7CE8D850C3E";

        /// <summary>
        /// Newtonsoft.Json uses this constructor on deserialization, so its parameter names must
        /// match the JSON property names.
        /// </summary>
        [JsonConstructor]
        protected UniteMessagePredefinedNotification(int id, byte[] timestamp, string topic = null)
            : base(timestamp, topic)
        {
            this.Id = id;

            this.JsonifyMe();
        }

        public static UniteMessagePredefinedNotification Parse(NotificationData data) => UnJsonify<UniteMessagePredefinedNotification>(data);

        public int Id { get; private set; }

        public static UniteMessagePredefinedNotification Added(int id, byte[] timestamp) => new UniteMessagePredefinedNotification(id, timestamp, PredefinedMessageAddedTopic);

        /// <summary>
        /// Deletion supplies no timestamp; an empty array is stored instead of null.
        /// </summary>
        public static UniteMessagePredefinedNotification Deleted(int id) => new UniteMessagePredefinedNotification(id, new byte[] { }, PredefinedMessageDeleteTopic);

        public static UniteMessagePredefinedNotification Updated(int id, byte[] timestamp) => new UniteMessagePredefinedNotification(id, timestamp, PredefinedMessageUpdateTopic);
    }
}
