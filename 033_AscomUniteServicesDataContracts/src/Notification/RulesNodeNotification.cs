using Newtonsoft.Json;

namespace Ascom.Unite.Services.DataContracts.Notification
{
    /// <summary>
    /// Holds Rules Node changed data.
    /// </summary>
    public class RulesNodeNotification : EntityNotificationBase
    {
        /// <summary>
        /// Topic notified when a Rules Node have been added.
        /// </summary>
        public const string AddedTopic = "RulesNodeAdded 97B7DAA9-D9CC-4883-BC31-9EE637CF97BF";

        /// <summary>
        /// Topic notified when a Rules Node have been updated.
        /// </summary>
        public const string UpdatedTopic = "RulesNodeUpdated 9354359F-19E5-458F-A34C-9E69D9E6CC8E";

        /// <summary>
        /// Topic notified when a Rules Node have been deleted.
        /// </summary>
        public const string DeletedTopic = "RulesNodeDeleted 506CAA0F-ED92-4BC1-8A13-C6AF7B35B39D";

        /// <summary>
        /// The only payload is the node id, and the topic alone tells added, updated and deleted
        /// apart.
        /// </summary>
        [JsonConstructor]
        protected RulesNodeNotification(int nodeId, string topic = null)
            : base(topic)
        {
            // Being an int, a missing JSON value reads back as 0.
            NodeId = nodeId;
            JsonifyMe();
        }

        /// <summary>
        /// Rules Node Id.
        /// </summary>
        public int NodeId { get; private set; }

        /// <summary>
        /// Returns a parsed notification data of type <see cref="RulesNodeNotification"/>.
        /// </summary>
        /// <param name="data"><see cref="NotificationData"/> data to pass when building return object.</param>
        /// <returns>Parsed notification data of type <see cref="RulesNodeNotification"/>.</returns>
        public static RulesNodeNotification Parse(NotificationData data)
        {
            return UnJsonify<RulesNodeNotification>(data);
        }

        /// <summary>
        /// `Topic` corresponding to raw data originating from MailboxChanged event
        /// with RulesNodeChangedEventData.ChangeType being Deleted.
        /// </summary>
        /// <param name="nodeId">Rules Node Id.</param>
        /// <returns><seealso cref="RulesNodeNotification"/> notification instance.</returns>
        public static RulesNodeNotification Deleted(int nodeId)
        {
            // Every factory passes the node id unchanged; only the topic differs.
            return new RulesNodeNotification(nodeId, DeletedTopic);
        }

        /// <summary>
        /// `Topic` corresponding to raw data originating from MailboxChanged event
        /// with RulesNodeChangedEventData.ChangeType being Updated.
        /// </summary>
        /// <param name="nodeId">Rules Node Id.</param>
        /// <returns><seealso cref="RulesNodeNotification"/> notification instance.</returns>
        public static RulesNodeNotification Updated(int nodeId)
        {
            return new RulesNodeNotification(nodeId, UpdatedTopic);
        }

        /// <summary>
        /// `Topic` corresponding to raw data originating from MailboxChanged event
        /// with RulesNodeChangedEventData.ChangeType being Added.
        /// </summary>
        /// <param name="nodeId">Rules Node Id.</param>
        /// <returns><seealso cref="RulesNodeNotification"/> notification instance.</returns>
        public static RulesNodeNotification Added(int nodeId)
        {
            return new RulesNodeNotification(nodeId, AddedTopic);
        }
    }
}
