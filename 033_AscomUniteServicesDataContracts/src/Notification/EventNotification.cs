using System.Collections.Generic;
using System.Linq;

using Ascom.Unite.UtilityLibrary.Extensions;

using Newtonsoft.Json;

namespace Ascom.Unite.Services.DataContracts.Notification
{
    /// <summary>
    /// Added, updated or deleted integration event, with its timestamp and affected organizations.
    /// </summary>
    public class EventNotification : TimeStampEntityNotification
    {
        // ReSharper disable once InconsistentNaming

        #region Topic specific infos

        /// <summary>
        /// Specifies the topic used for event created notifications.
        /// </summary>
        /// <value>
        /// <b>Event</b> topic GUID: 4d005c3c-4931-4d13-8686-9de25bcacd8d
        /// </value>
        public const string AddedTopic = "IntegrationEventAdded 4D005C3C-4931-4D13-8686-9DE25BCACD8D";

        /// <summary>
        /// Specifies the topic used for event updated notifications.
        /// </summary>
        /// <value>
        /// <b>Event</b> topic GUID: 4d005c3c-4931-4d13-8686-9de25bcacd8d
        /// </value>
        public const string UpdatedTopic = "IntegrationEventUpdated 4D005C3C-4931-4D13-8686-9DE25BCACD8D";

        /// <summary>
        /// Specifies the topic used for event deleted notifications.
        /// </summary>
        /// <value>
        /// <b>Event</b> topic GUID: 4d005c3c-4931-4d13-8686-9de25bcacd8d
        /// </value>
        public const string DeletedTopic = "IntegrationEventDeleted 4D005C3C-4931-4D13-8686-9DE25BCACD8D";

        /*  New topic added?!
         *      - Provide tests for detecting topic changes
         *      - Add event notification class by using the topic prefix
         *      - Add specific topic information and add notification methods into the tests (BinaryParserProvider)
         */

        #endregion Topic specific infos

        [JsonConstructor]
        protected EventNotification(int integrationId, int eventId, byte[] timestamp, IEnumerable<int> organizationIds = null, string topic = null)
            : base(timestamp: timestamp, topic: topic)
        {
            EventId = eventId;
            IntegrationId = integrationId;
            // A null organization list is stored as an empty list, so consumers never see null
            // here.
            OrganizationIds = organizationIds.NullAsEmpty().ToList();
            // Must stay last in the constructor so every property is already set when JSON is
            // produced.
            JsonifyMe();
        }

        public static EventNotification Parse(NotificationData data)
        {
            return UnJsonify<EventNotification>(data);
        }

        /// <summary>
        /// The JSON property names must keep matching the constructor parameter names for
        /// deserialization.
        /// </summary>
        public int EventId { get; private set; }

        public int IntegrationId { get; private set; }

        public IEnumerable<int> OrganizationIds { get; private set; }

        /// <summary>
        /// Creates a notification which indicates a new event has been created.
        /// </summary>
        /// <param name="integrationId">Integration id.</param>
        /// <param name="eventId">The identifier of the event which has been created.</param>
        /// <param name="eventTimestamp">The event timestamp.</param>
        /// <param name="orgIds">(Optional) Organization ids.</param>
        /// <returns>
        /// The <see cref="EventNotification"/> with the above mentioned information.
        /// </returns>
        public static EventNotification Added(int integrationId, int eventId, byte[] eventTimestamp, IEnumerable<int> orgIds = null)
        {
            return new EventNotification(integrationId, eventId, eventTimestamp, orgIds, AddedTopic);
        }

        /// <summary>
        /// Creates a notification which indicates an event has been updated.
        /// </summary>
        /// <param name="integrationId">Integration id.</param>
        /// <param name="eventId">The identifier of the event which has been updated.</param>
        /// <param name="eventTimestamp">The event timestamp.</param>
        /// <param name="orgIds">(Optional) Organization ids.</param>
        /// <returns>
        /// The <see cref="EventNotification"/> with the above mentioned information.
        /// </returns>
        public static EventNotification Updated(int integrationId, int eventId, byte[] eventTimestamp, IEnumerable<int> orgIds = null)
        {
            return new EventNotification(integrationId, eventId, eventTimestamp, orgIds, UpdatedTopic);
        }

        /// <summary>
        /// Creates a notification which indicates an event has been deleted.
        /// </summary>
        /// <param name="integrationId">Integration id.</param>
        /// <param name="eventId">The identifier of the event which has been deleted.</param>
        /// <param name="orgIds">(Optional) Organization ids.</param>
        /// <returns>The <see cref="EventNotification"/> with the above mentioned information.</returns>
        public static EventNotification Deleted(int integrationId, int eventId, IEnumerable<int> orgIds = null)
        {
            // A deletion has no timestamp, so an empty byte array is passed in its place.
            return new EventNotification(integrationId, eventId, new byte[] { }, orgIds, DeletedTopic);
        }
    }
}
