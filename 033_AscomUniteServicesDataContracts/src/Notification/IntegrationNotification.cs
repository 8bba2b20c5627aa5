using Newtonsoft.Json;

namespace Ascom.Unite.Services.DataContracts.Notification
{
    /// <summary>
    /// Message about an integration: updated, deleted or needing a refresh. All three carry only
    /// the integration id.
    /// </summary>
    public class IntegrationNotification : EntityNotificationBase
    {
        #region Topic specific infos

        /// <summary>
        /// Specifies the topic used for intergration server instance update notifications.
        /// </summary>
        /// <value>
        /// <b>Integration</b> topic GUID: 7ef8c28d-4299-4d1c-a646-9a795b343cc9
        /// </value>
        public const string UpdatedTopic = "IntegrationsUpdated 7EF8C28D-4299-4D1C-A646-9A795B343CC9";

        /// <summary>
        /// Specifies the topic used for intergration server instance deleted notifications.
        /// </summary>
        /// <value>
        /// <b>Integration</b> topic GUID: FF4248E3-2890-45B7-8974-20E9F59FACCE
        /// </value>
        public const string DeletedTopic = "IntegrationsDeleted FF4248E3-2890-45B7-8974-20E9F59FACCE";

        /// <summary>
        /// Specifies the topic used when a integration needs refresh.
        /// </summary>
        /// <value>
        /// <b>Integration</b> topic GUID: 06186db6cc0142b698b88a30bfe49067
        /// </value>
        public const string NeedsRefreshTopic = "IntegrationsNeedsRefresh 06186DB6-CC01-42B6-98B8-8A30BFE49067";

        /*  New topic added?!
         *      - Provide tests for detecting topic changes
         *      - Add event notification class by using the topic prefix
         *      - Add specific topic information and add notification methods into the tests (BinaryParserProvider)
         */

        #endregion Topic specific infos

        [JsonConstructor]
        protected IntegrationNotification(int integrationId, string topic = null)
            : base(topic)
        {
            // Set before JsonifyMe so it is serialized.
            IntegrationId = integrationId;
            JsonifyMe();
        }

        /// <summary>
        /// Topic tells the three cases apart; the payload is the same.
        /// </summary>
        public static IntegrationNotification Parse(NotificationData data)
        {
            return UnJsonify<IntegrationNotification>(data);
        }

        public int IntegrationId { get; private set; }

        /// <summary>
        /// Creates a notification which indicates an update of a integration entity.
        /// </summary>
        /// <param name="integrationId">The integration id.</param>
        /// <returns>The <see cref="IntegrationNotification"/> with the above mentioned information.</returns>
        public static IntegrationNotification Updated(int integrationId)
        {
            return new IntegrationNotification(integrationId, UpdatedTopic);
        }

        /// <summary>
        /// Creates a notification which indicates an delete of an integration entity.
        /// </summary>
        /// <param name="integrationId">The integration id.</param>
        /// <returns>The <see cref="IntegrationNotification"/> with the above mentioned information.</returns>
        public static IntegrationNotification Deleted(int integrationId)
        {
            return new IntegrationNotification(integrationId, DeletedTopic);
        }

        /// <summary>
        /// Creates a notification which indicates a refresh is needed of an integration entity.
        /// </summary>
        /// <param name="integrationId">The integration id.</param>
        /// <returns>The <see cref="IntegrationNotification"/> with the above mentioned information.</returns>
        public static IntegrationNotification NeedsRefresh(int integrationId)
        {
            // Consumers tell a refresh apart from an update only by the topic.
            return new IntegrationNotification(integrationId, NeedsRefreshTopic);
        }
    }
}
