using System;
using Newtonsoft.Json;

namespace Ascom.Unite.Services.DataContracts.Notification
{
    /// <summary>
    /// Holds Relational Map changed data.
    /// </summary>
    public class RelationalMapNotification : EntityNotificationBase
    {
        /// <summary>
        /// Topic logged when Map Owner and a new associated map have been added.
        /// </summary>
        public const string MapsAddedTopic = "RelationalMapsAdded 1e67e95d-d15d-4997-90a6-94076d5ef893";

        /// <summary>
        /// Topic logged when an associated map have been updated.
        /// </summary>
        public const string MapsUpdatedTopic = "RelationalMapsUpdated d6930c7c-c180-4ddc-bce5-d98fe79cbe80";

        /// <summary>
        /// Topic logged when an associated map have been deleted.
        /// </summary>
        public const string MapsDeletedTopic = "RelationalMapsDeleted 76f4ca45-f4bb-4df7-a04d-264f4403511b";

        /// <summary>
        /// Topic logged when Map Owner have been added.
        /// </summary>
        public const string MapOwnerAddedTopic = "RelationalMapOwnerAdded a2d9a116-23ff-46df-a579-544b4b54a4df";

        /// <summary>
        /// The organization id is nullable, and only MapsAdded supplies it; every other factory
        /// passes null.
        /// </summary>
        [JsonConstructor]
        protected RelationalMapNotification(int mapOwnerId, Guid mapVersion, MapKind? mapKind, int? orgId = null, string topic = null)
            : base(topic)
        {
            // MapKind is nullable here, yet only MapOwnerAdded can pass null; the other factories
            // take a non-nullable MapKind.
            MapOwnerId = mapOwnerId;
            MapVersion = mapVersion;
            OrganizationId = orgId;
            MapKind = mapKind;
            JsonifyMe();
        }

        /// <summary>
        /// Returns a parsed notification data of type <see cref="RelationalMapNotification"/>.
        /// </summary>
        /// <param name="data"><see cref="NotificationData"/> data to pass when building return object.</param>
        /// <returns>Parsed notification data of type <see cref="RelationalMapNotification"/>.</returns>
        public static RelationalMapNotification Parse(NotificationData data)
        {
            return UnJsonify<RelationalMapNotification>(data);
        }

        /// <summary>
        /// Map Owner Id
        /// </summary>
        public int MapOwnerId { get; private set; }

        /// <summary>
        /// Map Version
        /// </summary>
        public Guid MapVersion { get; private set; }

        /// <summary>
        /// Organization Id
        /// </summary>
        public int? OrganizationId { get; private set; }

        /// <summary>
        /// Map Kind
        /// </summary>
        public MapKind? MapKind { get; private set; }

        /// <summary>
        /// `Topic` corresponding to raw data originating from MailboxChanged event
        /// with RelationalMapChangedEventData.ChangeType being Added.
        /// </summary>
        /// <param name="mapOwnerId">Map owner Id.</param>
        /// <param name="mapVersion">Map version.</param>
        /// <param name="orgId">Organization Id.</param>
        /// <param name="mapKind">Map kind.</param>
        /// <returns><seealso cref="RelationalMapNotification"/> notification instance.</returns>
        public static RelationalMapNotification MapsAdded(int mapOwnerId, Guid mapVersion, int orgId, MapKind mapKind)
        {
            // Arguments are reordered to suit the constructor: mapKind comes before orgId.
            return new RelationalMapNotification(mapOwnerId, mapVersion, mapKind, orgId, MapsAddedTopic);
        }

        /// <summary>
        /// `Topic` corresponding to raw data originating from MailboxChanged event
        /// with RelationalMapChangedEventData.ChangeType being Updated.
        /// </summary>
        /// <param name="mapOwnerId">Map owner Id.</param>
        /// <param name="mapVersion">Map version.</param>
        /// <param name="mapKind">Map kind.</param>
        /// <returns><seealso cref="RelationalMapNotification"/> notification instance.</returns>
        public static RelationalMapNotification MapsUpdated(int mapOwnerId, Guid mapVersion, MapKind mapKind)
        {
            return new RelationalMapNotification(mapOwnerId, mapVersion, mapKind, null, MapsUpdatedTopic);
        }

        /// <summary>
        /// `Topic` corresponding to raw data originating from MailboxChanged event
        /// with RelationalMapChangedEventData.ChangeType being Deleted.
        /// </summary>
        /// <param name="mapOwnerId">Map owner Id.</param>
        /// <param name="mapVersion">Map version.</param>
        /// <param name="mapKind">Map kind.</param>
        /// <returns><seealso cref="RelationalMapNotification"/> notification instance.</returns>
        public static RelationalMapNotification MapsDeleted(int mapOwnerId, Guid mapVersion, MapKind mapKind)
        {
            return new RelationalMapNotification(mapOwnerId, mapVersion, mapKind, null, MapsDeletedTopic);
        }

        /// <summary>
        /// `Topic` corresponding to raw data originating from MailboxChanged event
        /// with RelationalMapOwnerChangedEventData.ChangeType being Added.
        /// </summary>
        /// <param name="mapOwnerId">Map owner Id.</param>
        /// <param name="mapVersion">Map version.</param>
        /// <param name="mapKind">Map kind.</param>
        /// <returns><seealso cref="RelationalMapNotification"/> notification instance.</returns>
        public static RelationalMapNotification MapOwnerAdded(int mapOwnerId, Guid mapVersion, MapKind? mapKind)
        {
            return new RelationalMapNotification(mapOwnerId, mapVersion, mapKind, null, MapOwnerAddedTopic);
        }
    }
}
