using System.Collections.Generic;
using Newtonsoft.Json;

namespace Ascom.Unite.Services.DataContracts.Notification
{
    /// <summary>
    /// Class for sending and receiving notification of a time elapsing.
    /// </summary>
    public class RoundingTimerNotification : EntityNotificationBase
    {
        /// <summary>
        /// Topic signifying the elapsing of a timer.
        /// </summary>
        public const string TimerElapsed = "Timer elapsed {84852AD1-27B9-4105-BFEF-1997234A64A3}";

        /// <summary>
        /// Topic signifying that an earlier timer elapsed has been handled.
        /// </summary>
        public const string TimerElapseHandled = "Timer elapsed handled {B4D1B017-8B75-49EE-A52F-9086909908EF}";

        /// <summary>
        /// Topic signifying that an existing timer has been started.
        /// </summary>
        public const string TimerStart = "Timer started {AC73DEA9-E9A8-4CC2-984D-9604CEB87066}";

        /// <summary>
        /// Topic signifying that an existing timer has been stopped.
        /// </summary>
        public const string TimerStop = "Timer stopped {1B543F50-B0FB-46C9-B605-7C31A5DAE970}";

        /// <summary>
        /// Topic signifying that a new timer was added to the system.
        /// </summary>
        public const string TimerAdded = "Timer added {0C296E59-28CD-4D2D-AC89-6E7AEA8BA6CD}";

        /// <summary>
        /// Topic signifying that an existing timer was updated in the system.
        /// </summary>
        public const string TimerUpdated = "Timer added {D1C9DD1B-F5B8-45DF-A326-9291CED67435}";

        /// <summary>
        /// Topic signifying that an existing timer was deleted in the system.
        /// </summary>
        public const string TimerDeleted = "Timer deleted {3CB87C33-240E-4540-B3B3-DBDB18B83F7D}";

        /// <summary>
        /// TimerId and OrganizationId are nullable here, yet every factory passes an int, and -1
        /// when no value is given.
        /// </summary>
        [JsonConstructor]
        protected RoundingTimerNotification(string triggerId, int? timerId, int? organizationId, IEnumerable<int> locationIds = null, string topic = null)
            : base(topic)
        {
            TriggerId = triggerId;
            TimerId = timerId;
            OrganizationId = organizationId;
            // Unlike other notifications, a null location list is stored as null, so readers must
            // check LocationIds for null.
            LocationIds = locationIds;
            JsonifyMe();
        }

        /// <summary>
        /// Identifier of the entity triggering the timer notification, if this is the case.
        /// </summary>
        public string TriggerId { get; private set; }

        /// <summary>
        /// Identifier of the timer triggering action.
        /// </summary>
        public int? TimerId { get; private set; }

        /// <summary>
        /// Organization Id.
        /// </summary>
        public int? OrganizationId { get; private set; }

        /// <summary>
        /// Some location ids.
        /// </summary>
        public IEnumerable<int> LocationIds { get; private set; }

        /// <summary>
        /// Returns a parsed notification data of type <see cref="RoundingTimerNotification"/>.
        /// </summary>
        /// <param name="data"><see cref="NotificationData"/> data to pass when building return object.</param>
        /// <returns>Parsed notification data of type <see cref="RoundingTimerNotification"/>.</returns>
        public static RoundingTimerNotification Parse(NotificationData data)
        {
            return UnJsonify<RoundingTimerNotification>(data);
        }

        /// <summary>
        /// Raw data corresponding to RoundingTimerNotifications.TimerElapsed.
        /// </summary>
        /// <param name="senderId">Entity triggering the notification.</param>
        /// <param name="id">Timer change identifier.</param>
        /// <param name="orgId">Organization Id.</param>
        /// <param name="locationIds">Some location ids.</param>
        /// <returns><see cref="RoundingTimerNotification"/> notification instance.</returns>
        public static RoundingTimerNotification Elapsed(string senderId, int id = -1, int orgId = -1, IEnumerable<int> locationIds = null)
        {
            // With the defaults, id and orgId both arrive as -1 instead of null, so -1 stands for
            // "no value" here.
            return new RoundingTimerNotification(senderId, id, orgId, locationIds, TimerElapsed);
        }

        /// <summary>
        /// Raw data corresponding to RoundingTimerNotifications.TimerTimerElapseHandled.
        /// </summary>
        /// <param name="senderId">Entity triggering the notification.</param>
        /// <param name="id">Timer change identifier.</param>
        /// <param name="orgId">Organization Id.</param>
        /// <param name="locationIds">Some location ids.</param>
        /// <returns><see cref="RoundingTimerNotification"/> notification instance.</returns>
        public static RoundingTimerNotification Handled(string senderId, int id = -1, int orgId = -1, IEnumerable<int> locationIds = null)
        {
            return new RoundingTimerNotification(senderId, id, orgId, locationIds, TimerElapseHandled);
        }

        /// <summary>
        /// Raw data corresponding to RoundingTimerNotifications.TimerStart.
        /// </summary>
        /// <param name="senderId">Entity triggering the notification.</param>
        /// <param name="id">Timer change identifier.</param>
        /// <param name="orgId">Organization Id.</param>
        /// <param name="locationIds">Some location ids.</param>
        /// <returns><see cref="RoundingTimerNotification"/> notification instance.</returns>
        public static RoundingTimerNotification Start(string senderId, int id = -1, int orgId = -1, IEnumerable<int> locationIds = null)
        {
            return new RoundingTimerNotification(senderId, id, orgId, locationIds, TimerStart);
        }

        /// <summary>
        /// Raw data corresponding to RoundingTimerNotifications.TimerStop.
        /// </summary>
        /// <param name="senderId">Entity triggering the notification.</param>
        /// <param name="id">Timer change identifier.</param>
        /// <param name="orgId">Organization Id.</param>
        /// <param name="locationIds">Some location ids.</param>
        /// <returns><see cref="RoundingTimerNotification"/> notification instance.</returns>
        public static RoundingTimerNotification Stop(string senderId, int id = -1, int orgId = -1, IEnumerable<int> locationIds = null)
        {
            return new RoundingTimerNotification(senderId, id, orgId, locationIds, TimerStop);
        }

        /// <summary>
        /// Raw data corresponding to RoundingTimerNotifications.TimerAdded.
        /// </summary>
        /// <param name="senderId">Entity triggering the notification.</param>
        /// <param name="id">Timer change identifier.</param>
        /// <param name="orgId">Organization Id.</param>
        /// <param name="locationIds">Some location ids.</param>
        /// <returns><see cref="RoundingTimerNotification"/> notification instance.</returns>
        public static RoundingTimerNotification Added(string senderId, int id = -1, int orgId = -1, IEnumerable<int> locationIds = null)
        {
            return new RoundingTimerNotification(senderId, id, orgId, locationIds, TimerAdded);
        }

        /// <summary>
        /// Raw data corresponding to RoundingTimerNotifications.TimerUpdated.
        /// </summary>
        /// <param name="senderId">Entity triggering the notification.</param>
        /// <param name="id">Timer change identifier.</param>
        /// <param name="orgId">Organization Id.</param>
        /// <param name="locationIds">Some location ids.</param>
        /// <returns><see cref="RoundingTimerNotification"/> notification instance.</returns>
        public static RoundingTimerNotification Updated(string senderId, int id = -1, int orgId = -1, IEnumerable<int> locationIds = null)
        {
            // TimerUpdated begins with the same "Timer added" text as TimerAdded, so only the GUID
            // part tells the two topics apart.
            return new RoundingTimerNotification(senderId, id, orgId, locationIds, TimerUpdated);
        }

        /// <summary>
        /// Raw data corresponding to RoundingTimerNotifications.TimerDeleted.
        /// </summary>
        /// <param name="senderId">Entity triggering the notification.</param>
        /// <param name="id">Timer change identifier.</param>
        /// <param name="orgId">Organization Id.</param>
        /// <param name="locationIds">Some location ids.</param>
        /// <returns><see cref="RoundingTimerNotification"/> notification instance.</returns>
        public static RoundingTimerNotification Deleted(string senderId, int id = -1, int orgId = -1, IEnumerable<int> locationIds = null)
        {
            return new RoundingTimerNotification(senderId, id, orgId, locationIds, TimerDeleted);
        }
    }
}
