using System.Collections.Generic;
using System.Linq;

using Newtonsoft.Json;

namespace Ascom.Unite.Services.DataContracts.Notification
{
    /// <summary>
    /// Carries one or more location custom kind ids under five topics. Added, updated and deleted
    /// differ in topic GUID; InUse and NotInUse share the Updated topic's GUID and differ only in
    /// the name prefix.
    /// </summary>
    public class LocationCustomKindNotification : EntityNotificationBase
    {
        #region Topic specific infos

        /// <summary>
        /// Specifies the topic used for LocationCustomKind created notifications.
        /// </summary>
        /// <value>
        /// <b>LocationCustomKind</b> topic GUID: 858c22bd-ce3a-44fa-ae7f-3cff688bf69e
        /// </value>
        public const string AddedTopic = "LocationCustomKindAdded 858C22BD-CE3A-44FA-AE7F-3CFF688BF69E";

        /// <summary>
        /// Specifies the topic used for LocationCustomKind updated notifications.
        /// </summary>
        /// <value>
        /// <b>LocationCustomKind</b> topic GUID: 3151b694-9b0d-4cdc-83d7-d401d9cb49c2
        /// </value>
        public const string UpdatedTopic = "LocationCustomKindUpdated 3151B694-9B0D-4CDC-83D7-D401D9CB49C2";

        /// <summary>
        /// Specifies the topic used for LocationCustomKind deleted notifications.
        /// </summary>
        /// <value>
        /// <b>LocationCustomKind</b> topic GUID: 06e0f9c7-cf5c-4b87-9b2e-27b5ca4de142
        /// </value>
        public const string DeletedTopic = "LocationCustomKindDeleted 06E0F9C7-CF5C-4B87-9B2E-27B5CA4DE142";

        /// <summary>
        /// Specifies the topic used for LocationCustomKind specified in used manufactor notifications.
        /// </summary>
        /// <value>
        /// <b>LocationCustomKind</b> topic GUID: 3151b694-9b0d-4cdc-83d7-d401d9cb49c2
        /// </value>
        public const string InUseTopic = "LocationCustomKindInUse 3151B694-9B0D-4CDC-83D7-D401D9CB49C2";

        /// <summary>
        /// Specifies the topic used for LocationCustomKind specified not used manufactor notifications.
        /// </summary>
        /// <value>
        /// <b>LocationCustomKind</b> topic GUID: 3151b694-9b0d-4cdc-83d7-d401d9cb49c2
        /// </value>
        public const string NotInUseTopic = "LocationCustomKindNotInUse 3151B694-9B0D-4CDC-83D7-D401D9CB49C2";

        /*  New topic added?!
         *      - Provide tests for detecting topic changes
         *      - Add event notification class by using the topic prefix
         *      - Add specific topic information and add notification methods into the tests (BinaryParserProvider)
         */

        #endregion Topic specific infos

        [JsonConstructor]
        protected LocationCustomKindNotification(IEnumerable<int> locationCustomKindIds, string topic = null)
            : base(topic)
        {
            // The ids are copied to a list at construction. A null argument throws here, because
            // this constructor does not replace null with an empty list.
            LocationCustomKindIds = locationCustomKindIds.ToList();
            JsonifyMe();
        }

        /// <summary>
        /// Property name must match the constructor parameter for JSON deserialization.
        /// </summary>
        public IEnumerable<int> LocationCustomKindIds { get; private set; }

        public static LocationCustomKindNotification Parse(NotificationData data)
        {
            // The result keeps the ids in the order they were sent.
            return UnJsonify<LocationCustomKindNotification>(data);
        }

        /// <summary>
        /// /// Creates a notification which indicates a <paramref name="locationCustomKindIds"/> has been added.
        /// </summary>
        /// <param name="locationCustomKindIds">LocationCustomKind ids.</param>
        /// <returns>The <see cref="LocationCustomKindNotification"/> with the above mentioned information.</returns>
        public static LocationCustomKindNotification Added(params int[] locationCustomKindIds)
        {
            // With params, calling Added() with no ids gives an empty list, not null.
            return new LocationCustomKindNotification(locationCustomKindIds, AddedTopic);
        }

        /// <summary>
        /// /// Creates a notification which indicates a <paramref name="locationCustomKindIds"/> has been updated.
        /// </summary>
        /// <param name="locationCustomKindIds">LocationCustomKind ids.</param>
        /// <returns>The <see cref="LocationCustomKindNotification"/> with the above mentioned information.</returns>
        public static LocationCustomKindNotification Updated(params int[] locationCustomKindIds)
        {
            return new LocationCustomKindNotification(locationCustomKindIds, UpdatedTopic);
        }

        /// <summary>
        /// /// Creates a notification which indicates a <paramref name="locationCustomKindIds"/> has been deleted.
        /// </summary>
        /// <param name="locationCustomKindIds">LocationCustomKind ids.</param>
        /// <returns>The <see cref="LocationCustomKindNotification"/> with the above mentioned information.</returns>
        public static LocationCustomKindNotification Deleted(params int[] locationCustomKindIds)
        {
            return new LocationCustomKindNotification(locationCustomKindIds, DeletedTopic);
        }

        /// <summary>
        /// /// Creates a notification which indicates a <paramref name="locationCustomKindIds"/> is InUSe.
        /// </summary>
        /// <param name="locationCustomKindIds">LocationCustomKind ids.</param>
        /// <returns>The <see cref="LocationCustomKindNotification"/> with the above mentioned information.</returns>
        public static LocationCustomKindNotification InUse(params int[] locationCustomKindIds)
        {
            // Same payload as Updated; only the topic string differs.
            return new LocationCustomKindNotification(locationCustomKindIds, InUseTopic);
        }

        /// <summary>
        /// /// Creates a notification which indicates a <paramref name="locationCustomKindIds"/> is NotInUSe.
        /// </summary>
        /// <param name="locationCustomKindIds">LocationCustomKind ids.</param>
        /// <returns>The <see cref="LocationCustomKindNotification"/> with the above mentioned information.</returns>
        public static LocationCustomKindNotification NotInUse(params int[] locationCustomKindIds)
        {
            // Same payload as InUse; only the topic string differs.
            return new LocationCustomKindNotification(locationCustomKindIds, NotInUseTopic);
        }
    }
}
