using Newtonsoft.Json;

namespace Ascom.Unite.Services.DataContracts.Notification
{
    /// <summary>
    /// Message that an event manager or its authorization objects changed; it carries only the id.
    /// </summary>
    public class EventManagerNotification : EntityNotificationBase
    {
        #region Topic specific infos

        /// <summary>
        /// Specifies the topic used for event manager update notifications.
        /// </summary>
        /// <value>
        /// <b>EventManager</b> topic GUID: 828997ce-9114-4eea-bec6-1ab79206952f
        /// </value>
        public const string UpdatedTopic = "EventManagerUpdated 828997CE-9114-4EEA-BEC6-1AB79206952F";

        /*  New topic added?!
         *      - Provide tests for detecting topic changes
         *      - Add event notification class by using the topic prefix
         *      - Add specific topic information and add notification methods into the tests (BinaryParserProvider)
         */

        #endregion Topic specific infos

        [JsonConstructor]
        protected EventManagerNotification(int eventManagerId, string topic = null)
            : base(topic)
        {
            // Set before JsonifyMe so the id is in the serialized JSON.
            EventManagerId = eventManagerId;
            JsonifyMe();
        }

        public int EventManagerId { get; private set; }

        /// <summary>
        /// The JSON must match this class's constructor parameter names, since it is marked
        /// JsonConstructor.
        /// </summary>
        public static EventManagerNotification Parse(NotificationData data)
        {
            return UnJsonify<EventManagerNotification>(data);
        }

        /// <summary>
        /// Creates a notification which indicates an update of an event manager entity or
        /// its underlying authorization objects.
        /// </summary>
        /// <param name="eventManagerId">The event manager identifier.</param>
        /// <returns>The <see cref="EventManagerNotification"/> with the above mentioned information.</returns>
        public static EventManagerNotification Updated(int eventManagerId)
        {
            return new EventManagerNotification(eventManagerId, UpdatedTopic);
        }
    }
}
