using Newtonsoft.Json;

namespace Ascom.Unite.Services.DataContracts.Notification
{
    /// <summary>
    /// Holds Rules Route changed data.
    /// </summary>
    public class RulesRouteNotification : EntityNotificationBase
    {
        /// <summary>
        /// Topic notified when a Rules Route have been added.
        /// </summary>
        public const string AddedTopic = "RulesRouteAdded C71DAD6A-257E-4D2E-948F-C579328A45D0";

        /// <summary>
        /// Topic notified when a Rules Route have been updated.
        /// </summary>
        public const string UpdatedTopic = "RulesRouteUpdated DA826C7F-BCCD-496C-AB1E-227A6E491183";

        /// <summary>
        /// Topic notified when a Rules Route have been deleted.
        /// </summary>
        public const string DeletedTopic = "RulesRouteDeleted E8D7C0D4-743F-49A2-BB8C-09FB17CC1FC6";

        /// <summary>
        /// The only payload is the route id, and the topic alone tells added, updated and deleted
        /// apart.
        /// </summary>
        [JsonConstructor]
        protected RulesRouteNotification(int routeId, string topic = null)
            : base(topic)
        {
            // Being an int, a missing JSON value reads back as 0.
            RouteId = routeId;
            JsonifyMe();
        }

        /// <summary>
        /// Rules Route Id.
        /// </summary>
        public int RouteId { get; private set; }

        /// <summary>
        /// Returns a parsed notification data of type <see cref="RulesRouteNotification"/>.
        /// </summary>
        /// <param name="data"><see cref="NotificationData"/> data to pass when building return object.</param>
        /// <returns>Parsed notification data of type <see cref="RulesRouteNotification"/>.</returns>
        public static RulesRouteNotification Parse(NotificationData data)
        {
            return UnJsonify<RulesRouteNotification>(data);
        }

        /// <summary>
        /// `Topic` corresponding to raw data originating from MailboxChanged event
        /// with RulesRouteChangedEventData.ChangeType being Deleted.
        /// </summary>
        /// <param name="routeId">Rules Route Id.</param>
        /// <returns><seealso cref="RulesRouteNotification"/> notification instance.</returns>
        public static RulesRouteNotification Deleted(int routeId)
        {
            // Every factory passes the route id unchanged; only the topic differs.
            return new RulesRouteNotification(routeId, DeletedTopic);
        }

        /// <summary>
        /// `Topic` corresponding to raw data originating from MailboxChanged event
        /// with RulesRouteChangedEventData.ChangeType being Updated.
        /// </summary>
        /// <param name="routeId">Rules Route Id.</param>
        /// <returns><seealso cref="RulesRouteNotification"/> notification instance.</returns>
        public static RulesRouteNotification Updated(int routeId)
        {
            return new RulesRouteNotification(routeId, UpdatedTopic);
        }

        /// <summary>
        /// `Topic` corresponding to raw data originating from MailboxChanged event
        /// with RulesRouteChangedEventData.ChangeType being Added.
        /// </summary>
        /// <param name="routeId">Rules Route Id.</param>
        /// <returns><seealso cref="RulesRouteNotification"/> notification instance.</returns>
        public static RulesRouteNotification Added(int routeId)
        {
            return new RulesRouteNotification(routeId, AddedTopic);
        }
    }
}
