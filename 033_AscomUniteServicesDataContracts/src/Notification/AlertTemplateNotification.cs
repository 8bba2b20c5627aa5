using Newtonsoft.Json;

namespace Ascom.Unite.Services.DataContracts.Notification
{
    /// <summary>
    /// Alert template notification for 
    /// - Added (a new alert template has been added)
    /// - Updated (an existing alert template has been changed)
    /// - Deleted (an existing alert template has been deleted)
    /// 
    /// This is used to trigger the processing or reprocessing of an alert template.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class AlertTemplateNotification : TimeStampEntityNotification
    {
        /// <summary>
        /// These GUID suffixes match those of the AlertNotification send topics. Only the prefix
        /// tells the two apart, so a receiver must compare the full string.
        /// </summary>
        public const string AddedTopic =                    "AlertTemplateAdded 9E8D5842-79A7-45B8-BD6D-1918F9771FBA";
        public const string UpdatedTopic =                  "AlertTemplateUpdated AF66497B-3295-4054-A30B-8C23A93CEF97";
        public const string DeletedTopic =                  "AlertTemplateDeleted AE682839-4894-4FBC-AF80-CA37BC3F4D84";

        /// <summary>
        /// Receivers rebuild the notification through this constructor, so parameter names must
        /// keep matching the JSON property names. Both ids are Required.Always, so parsing fails if
        /// either is missing.
        /// </summary>
        [JsonConstructor]
        protected AlertTemplateNotification(int alertTemplateId, byte[] timestamp, int organizationId, string topic = null)
            : base(timestamp, topic)
        {
            this.AlertTemplateId = alertTemplateId;
            this.OrganizationId = organizationId;
            // Serializes only after both ids are set, so the payload holds the full state.
            JsonifyMe();
        }

        /// <summary>
        /// Parse from notification data
        /// </summary>
        /// <param name="data">Notification data</param>
        /// <returns>AlertTemplateNotification</returns>
        public static new AlertTemplateNotification Parse(NotificationData data)
        {
            return EntityNotificationBase.UnJsonify<AlertTemplateNotification>(data);
        }

        /// <summary>
        /// The alert templateID of the alert template for which the notification was made.
        /// </summary>
        [JsonProperty(Required = Required.Always)]
        public int AlertTemplateId { get; }

        /// <summary>
        /// The organization id of the alert template for which the notification was made
        /// </summary>
        [JsonProperty(Required = Required.Always)]
        public int OrganizationId { get; }


        /// <summary>
        /// Creates a new notification that a new alert template has been added.
        /// </summary>
        /// <param name="alertId">The ID of the alert template.</param>
        /// <param name="timestamp">The timestamp of the alert template when the notification was requested.</param>
        /// <param name="organizationId">The organization id of the alert template for which the notification was made.</param>
        /// <returns></returns>
        public static AlertTemplateNotification Added(int alertId, byte[] timestamp, int organizationId)
        {
            // The parameter named alertId is the alert template id. It fills AlertTemplateId.
            return new AlertTemplateNotification(alertId, timestamp, organizationId, AlertTemplateNotification.AddedTopic);
        }

        /// <summary>
        /// Creates a new notification that a existing alert template has been modified.
        /// </summary>
        /// <param name="alertId">The ID of the alert template.</param>
        /// <param name="timestamp">The timestamp of the alert template when the notification was requested.</param>
        /// /// <param name="organizationId">The organization id of the alert template for which the notification was made.</param>
        /// <returns></returns>
        public static AlertTemplateNotification Updated(int alertId, byte[] timestamp, int organizationId)
        {
            return new AlertTemplateNotification(alertId, timestamp, organizationId, AlertTemplateNotification.UpdatedTopic);
        }

        /// <summary>
        /// Creates a new notification that a existing alert template has been fully deleted.
        /// </summary>
        /// <param name="alertId">The ID of the alert template.</param>
        /// <param name="timestamp">The timestamp of the alert template when the notification was requested.</param> 
        /// <param name="organizationId">The organization id of the alert template for which the notification was made.</param>
        /// <returns></returns>
        public static AlertTemplateNotification Deleted(int alertId, byte[] timestamp, int organizationId)
        {
            // Unlike AlertNotification.Deleted, this passes the caller's timestamp through
            // unchanged.
            return new AlertTemplateNotification(alertId, timestamp, organizationId, AlertTemplateNotification.DeletedTopic);
        }      
    }
}
