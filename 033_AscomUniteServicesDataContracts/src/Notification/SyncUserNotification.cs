/*
 * Announces that a synced user in a module was deleted or imported; both factories share the
 * protected constructor and differ only in topic.
 */
namespace Ascom.Unite.Services.DataContracts.Notification
{
    using Newtonsoft.Json;

    public class SyncUserNotification : EntityNotificationBase
    {
        public const string DeletedTopic = "SyncUserDeleted C5551BE2-2605-4687-92CB-43937C7B8C76";
        public const string ImportedTopic = "SyncUserImported 27E37546-19D4-4FA1-BBB5-76983929051D";

        /// <summary>
        /// Unlike most notifications here, the constructor also passes the base a second argument
        /// built from a fixed identifier and Encode(syncUserId, moduleId), so that value depends on
        /// both ids. Newtonsoft.Json uses this constructor when deserializing, matching parameter
        /// names to JSON properties.
        /// </summary>
        [JsonConstructor]
        protected SyncUserNotification(int syncUserId, int moduleId, string topic = null)
            : base(topic, AddSerializationIdentifier("{33CE9A42-77DD-494C-B34E-8C0506659571}", Encode(syncUserId, moduleId)))
        {
            this.SyncUserId = syncUserId;
            this.ModuleId = moduleId;

            this.JsonifyMe();
        }

        public static SyncUserNotification Parse(NotificationData data) => UnJsonify<SyncUserNotification>(data);

        public int SyncUserId { get; private set; }

        public int ModuleId { get; private set; }

        public static SyncUserNotification Deleted(int syncUserId, int moduleId)
        {
            return new SyncUserNotification(syncUserId, moduleId, DeletedTopic);
        }
        public static SyncUserNotification Imported(int syncUserId, int moduleId)
        {
            return new SyncUserNotification(syncUserId, moduleId, ImportedTopic);
        }
    }
}
