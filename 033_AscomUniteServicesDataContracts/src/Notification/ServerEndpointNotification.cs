using Newtonsoft.Json;

namespace Ascom.Unite.Services.DataContracts.Notification
{
    /// <summary>
    /// Holds Server Endpoint changed data.
    /// </summary>
    public class ServerEndpointNotification : TimeStampEntityNotification
    {
        /// <summary>
        /// Topic notified when a new Server Endpoint have been added.
        /// </summary>
        public const string AddedTopic = "ServerEndpointAdded D6AEAE04-2723-4AFB-8AB4-9630174C94CB";

        /// <summary>
        /// Topic notified when a Server Endpoint have been deleted.
        /// </summary>
        public const string DeletedTopic = "ServerEndpointDeleted FC874B76-4DF9-4820-A927-0E37817F7EE2";

        /// <summary>
        /// The timestamp goes to the TimeStampEntityNotification base together with the topic.
        /// </summary>
        [JsonConstructor]
        protected ServerEndpointNotification(int serverEndpointId, byte[] timestamp, string topic = null)
        : base(timestamp, topic)
        {
            // Being an int, a missing JSON value reads back as 0.
            ServerEndpointId = serverEndpointId;
            JsonifyMe();
        }

        /// <summary>
        /// Returns a parsed notification data of type <see cref="ServerEndpointNotification"/>.
        /// </summary>
        /// <param name="data"><see cref="NotificationData"/> data to pass when building return object.</param>
        /// <returns>Parsed notification data of type <see cref="ServerEndpointNotification"/>.</returns>
        public static ServerEndpointNotification Parse(NotificationData data)
        {
            return UnJsonify<ServerEndpointNotification>(data);
        }

        /// <summary>
        /// Server Endpoint Id.
        /// </summary>
        public int ServerEndpointId { get; private set; }

        /// <summary>
        /// `Topic` corresponding to raw data originating from MailboxChanged event
        /// with RulesNodeChangedEventData.ChangeType being Added.
        /// </summary>
        /// <param name="serverEndpointId">Server Endpoint Id.</param>
        /// <param name="timestamp">Timestamp Id.</param>
        /// <returns><seealso cref="ServerEndpointNotification"/> notification instance.</returns>
        public static ServerEndpointNotification Added(int serverEndpointId, byte[] timestamp)
        {
            return new ServerEndpointNotification(serverEndpointId, timestamp, AddedTopic);
        }

        /// <summary>
        /// `Topic` corresponding to raw data originating from MailboxChanged event
        /// with RulesNodeChangedEventData.ChangeType being Deleted.
        /// </summary>
        /// <param name="serverEndpointId">Server Endpoint Id.</param>
        /// <returns><seealso cref="ServerEndpointNotification"/> notification instance.</returns>
        public static ServerEndpointNotification Deleted(int serverEndpointId)
        {
            // Deletion carries no timestamp; an empty byte array is passed instead of null.
            return new ServerEndpointNotification(serverEndpointId, new byte[0], DeletedTopic);
        }
    }
}
