/*
 * Announces events on a Unite message: added, a delete message added, an update message added, or
 * a status update. Every factory goes through the protected constructor, which stores id, call id
 * and status, hands timestamp and topic to TimeStampEntityNotification and then calls JsonifyMe.
 * Only UpdateMessageStatus takes the status from its caller; the others fix it at 0.
 */
namespace Ascom.Unite.Services.DataContracts.Notification
{
    using Newtonsoft.Json;

    public class UniteMessageNotification : TimeStampEntityNotification
    {
        public const string AddedTopic = "UniteMessageAdded ADB65C62-ADED-4D8C-80F6-B804479F8924";

        public const string DeleteMessageAddedTopic = "UniteMessageDeleteMessageAdded AB6B7BC9-2F02-4038-B2A1-04AB1C65A28D";

        public const string UpdateMessageAddedTopic = "UniteMessageUpdateMessageAdded 20E9D08B-CC80-4D74-A50F-0FF3DA45433A";

        public const string UpdateMessageStatusTopic = "UpdateMessageStatusTopic CBD04642-F186-4936-AB28-77AA2C576E57";

        /// <summary>
        /// Newtonsoft.Json uses this constructor when deserializing, so parameter names must stay
        /// in step with the JSON property names.
        /// </summary>
        [JsonConstructor]
        protected UniteMessageNotification(int uniteMessageId, string callId, int status, byte[] timestamp, string topic = null)
            : base(timestamp, topic)
        {
            this.UniteMessageId = uniteMessageId;
            this.CallId = callId;
            this.Status = status;

            this.JsonifyMe();
        }

        public static UniteMessageNotification Parse(NotificationData data) => UnJsonify<UniteMessageNotification>(data);

        public int UniteMessageId { get; private set; }

        public string CallId { get; private set; }

        public int Status { get; private set; }

        /// <summary>
        /// Added has no call id, so it stores string.Empty rather than null, and status 0.
        /// </summary>
        public static UniteMessageNotification Added(int uniteMessageId, byte[] timestamp) => new UniteMessageNotification(uniteMessageId, string.Empty, 0, timestamp, AddedTopic);

        /// <summary>
        /// A delete message gets an empty timestamp array instead of null, so Timestamp is not null
        /// for this topic.
        /// </summary>
        public static UniteMessageNotification DeleteMessageAdded(int uniteMessageId) => new UniteMessageNotification(uniteMessageId, string.Empty, 0, new byte[] { }, DeleteMessageAddedTopic);

        public static UniteMessageNotification UpdateMessageAdded(int uniteMessageId, byte[] timestamp) => new UniteMessageNotification(uniteMessageId, string.Empty, 0, timestamp, UpdateMessageAddedTopic);

        /// <summary>
        /// Overload that also records the call id; the shorter form above stores string.Empty.
        /// </summary>
        public static UniteMessageNotification UpdateMessageAdded(int uniteMessageId, string callId, byte[] timestamp) => new UniteMessageNotification(uniteMessageId, callId, 0, timestamp, UpdateMessageAddedTopic);

        /// <summary>
        /// For example UpdateMessageStatus(5, "c1", 2, ts) gives UniteMessageId 5, CallId "c1" and
        /// Status 2 under UpdateMessageStatusTopic.
        /// </summary>
        public static UniteMessageNotification UpdateMessageStatus(int uniteMessageId, string callId, int status, byte[] timestamp) => new UniteMessageNotification(uniteMessageId, callId, status, timestamp, UpdateMessageStatusTopic);
    }
}
