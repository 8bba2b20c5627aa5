/*
 * Notification telling that a site's Active Directory settings were updated or deleted. It carries
 * only the site id, and which event it is depends on the topic given to the base.
 */
using Newtonsoft.Json;

namespace Ascom.Unite.Services.DataContracts.Notification
{
    /// <summary>
    /// Published when the Active Directory settings of a site are updated or deleted.
    /// </summary>
    public class ActiveDirectoryNotification : EntityNotificationBase
    {
        public const string UpdatedTopic = "ActiveDirectoryUpdated 7B7C03AC-32A7-47D5-A6EB-9C883CBBC9CF";

        /// <summary>
        /// Kept distinct from UpdatedTopic; within this class only the topic marks the difference
        /// between an update and a delete.
        /// </summary>
        public const string DeletedTopic = "ActiveDirectoryDeleted 3B7C03AC-32A7-47D5-A6EB-9C883CBBC9CF";

        /// <summary>
        /// Json.NET calls this constructor when deserializing and matches parameters to JSON
        /// properties by name. It is the only way values reach the private setter. Being protected,
        /// within this class only Parse creates instances.
        /// </summary>
        [JsonConstructor]
        protected ActiveDirectoryNotification(int siteId, string topic = null)
            : base(topic)
        {
            SiteId = siteId;
            // Runs after SiteId is assigned, so it sees the finished state.
            JsonifyMe();
        }

        public int SiteId { get; private set; }

        public static ActiveDirectoryNotification Parse(NotificationData data)
        {
            // Delegates to the base helper, typed to this class.
            return UnJsonify<ActiveDirectoryNotification>(data);
        }
    }
}
