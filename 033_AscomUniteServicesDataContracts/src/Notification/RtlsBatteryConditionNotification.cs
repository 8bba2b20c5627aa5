using Newtonsoft.Json;

namespace Ascom.Unite.Services.DataContracts.Notification
{
    /// <summary>
    /// Class for sending and receiving notification that a battery condition was updated.
    /// </summary>
    public class RtlsBatteryConditionNotification : EntityNotificationBase
    {
        /// <summary>
        /// Topic notified of a battery condition being updated.
        /// </summary>
        public const string SetTopic = "RtlsBatteryConditionSet 103D9459-C4B7-49D2-9013-78842FE13E18";

        /// <summary>
        /// The only payload is the integration id; the Set factory is the sole public way to create
        /// one.
        /// </summary>
        [JsonConstructor]
        protected RtlsBatteryConditionNotification(int integrationId, string topic = null)
            : base(topic)
        {
            // Being an int, a missing JSON value reads back as 0.
            IntegrationId = integrationId;
            JsonifyMe();
        }

        /// <summary>
        /// Returns a parsed notification data of type <see cref="RtlsBatteryConditionNotification"/>.
        /// </summary>
        /// <param name="data"><see cref="NotificationData"/> data to pass when building return object.</param>
        /// <returns>Parsed notification data of type <see cref="RtlsBatteryConditionNotification"/>.</returns>
        public static RtlsBatteryConditionNotification Parse(NotificationData data)
        {
            // Only JSON content is accepted here; there is no older format to fall back on, unlike
            // PingNotification.
            return UnJsonify<RtlsBatteryConditionNotification>(data);
        }

        /// <summary>
        /// Indentifier of integration for which the battery condition was altered.
        /// </summary>
        public int IntegrationId { get; private set; }

        /// <summary>
        /// `Topic` corresponding to raw data originating from RtlsBatteryConditionUpdated event.
        /// </summary>
        /// <param name="integrationId">Indentifier of integration for which the battery condition was altered</param>
        /// <returns><see cref="RtlsBatteryConditionNotification"/> notification instance.</returns>
        public static RtlsBatteryConditionNotification Set(int integrationId)
        {
            return new RtlsBatteryConditionNotification(integrationId, SetTopic);
        }
    }
}
