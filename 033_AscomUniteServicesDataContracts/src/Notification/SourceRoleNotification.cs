/*
 * Carries a source role id and a topic marking the role as added, updated or deleted. The three
 * factories choose the topic, the constructor stores the id and calls JsonifyMe, and Parse reads
 * an instance back from NotificationData.
 */
using Newtonsoft.Json;

namespace Ascom.Unite.Services.DataContracts.Notification
{
    public class SourceRoleNotification : EntityNotificationBase
    {
        public const string SourceRoleAddedTopic = "SourceRoleAdded 9A23594F-CC1B-4F63-BE5C-00866243D6BE";
        public const string SourceRoleUpdatedTopic = "SourceRoleUpdated C39C73C3-D7C0-4022-9A37-F0FF58E5D921";
        public const string SourceRoleDeletedTopic = "SourceRoleDeleted 7837F806-B76C-49EC-B9AA-7F5100859182";

        /// <summary>
        /// Newtonsoft.Json uses this public constructor when deserializing and fills sourceRoleId
        /// and topic from JSON properties with the same names.
        /// </summary>
        [JsonConstructor]
        public SourceRoleNotification(int sourceRoleId, string topic)
            : base(topic)
        {
            SourceRoleId = sourceRoleId;
            JsonifyMe();
        }

        public int SourceRoleId
        {
            get;
            private set;
        }

        public static SourceRoleNotification Parse(NotificationData data) => UnJsonify<SourceRoleNotification>(data);

        public static SourceRoleNotification Added(int roleId) => new SourceRoleNotification(roleId, SourceRoleAddedTopic);
        public static SourceRoleNotification Updated(int roleId) => new SourceRoleNotification(roleId, SourceRoleUpdatedTopic);
        public static SourceRoleNotification Deleted(int roleId) => new SourceRoleNotification(roleId, SourceRoleDeletedTopic);
    }
}
