using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace Ascom.Unite.Services.DataContracts.Notification
{
    /// <summary>
    /// Alert notification for 
    /// - Added (a new alert has been added)
    /// - Updated (an existing alert has been changed)
    /// - Deleted (an existing alert has been deleted)
    /// - Redirected (alert recipient addresses have been redirected. 
    ///               Can be received by either the calling client (ServiceAddress().Client()) or the 
    ///               alert service (third party integration) (ServiceAddress().Custom("AlertService")) )
    /// 
    /// This is used to trigger the processing or reprocessing of an alert.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class AlertNotification : TimeStampEntityNotification
    {
        /// <summary>
        /// Topic strings are matched as whole values, so the GUID suffix is part of the topic and
        /// must not change. DeletedTopic and AlertEventTopic share a suffix with SendDeleteTopic
        /// and differ only by their prefix.
        /// </summary>
        public const string SendTopic =                                 "AlertSend 9E8D5842-79A7-45B8-BD6D-1918F9771FBA";
        public const string SendUpdateTopic =                           "AlertSendUpdate AF66497B-3295-4054-A30B-8C23A93CEF97";
        public const string SendDeleteTopic =                           "AlertSendDelete AE682839-4894-4FBC-AF80-CA37BC3F4D84";
        public const string DeletedTopic =                              "AlertDeleted AE682839-4894-4FBC-AF80-CA37BC3F4D84";
        public const string AlertEventTopic =                           "AlertEvent AE682839-4894-4FBC-AF80-CA37BC3F4D84";
        public const string AlertEventsUpdatedTopic =                   "AlertEventsUpdated 96CD02C9-E6B8-4799-BD73-46A9236573C9";
        public const string AlertAbortTopic =                           "AlertAbort 52647051-D738-4E85-84E9-3E30E653ADB9"; // Aborted = canceled by other user
        public const string AlertArchiveTopic =                         "AlertArchive 37BF5973-5596-450F-B28F-0A2E23FB4C4A";
        /// <summary>
        /// Dictionary keys in Metadata that SendAbort fills. Receivers look up the two translations
        /// under these exact names.
        /// </summary>
        public const string OriginalMessageTranslationKey =             "OriginalMessageTranslation";
        public const string AbortedTranslationKey =                     "AbortedTranslation";

        /// <summary>
        /// Newtonsoft.Json uses this constructor on parse, so each parameter name must match a
        /// serialized property name (case-insensitively) for the value to be restored. Optional
        /// defaults apply when a property is missing from the JSON.
        /// </summary>
        [JsonConstructor]
        private AlertNotification(int alertId, byte[] timestamp, AlertNotificationEventKind? alertNotificationEventKind = null, int userId = 0, int groupId = 0, 
            AlertNotificationResponseStatus responseStatus = AlertNotificationResponseStatus.Accepted, AlertNotificationDeliveredStatus deliveredStatus = AlertNotificationDeliveredStatus.NotSet, string topic = null, Dictionary<string, string> metadata = null)
            : base(timestamp, topic)
        {
            this.AlertId = alertId;
            this.AlertNotificationEventKind = alertNotificationEventKind;
            this.UserId = userId;
            this.GroupId = groupId;
            this.ResponseStatus = responseStatus;
            this.DeliveredStatus = deliveredStatus;
            this.Metadata = metadata;
            // Runs after every property is set so the serialized form includes them all. The
            // chained constructors call it again on the finished object.
            JsonifyMe();
        }

        /// <summary>
        /// Leaves the event kind null and user and group ids at 0, which marks a plain topic
        /// notification rather than an alert event.
        /// </summary>
        protected AlertNotification(int alertId, byte[] timestamp, string topic = null)
            : this(alertId, timestamp, null, 0, 0, 
                   AlertNotificationResponseStatus.Accepted, AlertNotificationDeliveredStatus.NotSet, topic)
        {
            JsonifyMe();
        }
        protected AlertNotification(int alertId, byte[] timestamp, string topic, Dictionary<string, string> metadata)
            : this(alertId, timestamp, null, 0, 0,
                  AlertNotificationResponseStatus.Accepted, AlertNotificationDeliveredStatus.NotSet, topic, metadata)
        {
            // The chained constructor has already set Metadata to the same value, so this
            // assignment does not change the result.
            this.Metadata = metadata;
            JsonifyMe();
        }


        /// <summary>
        /// Sets the id lists instead of the single UserId and GroupId. This overload does not set
        /// ResponseStatus or DeliveredStatus, so they keep their default enum values.
        /// </summary>
        protected AlertNotification(int alertId, byte[] timestamp, AlertNotificationEventKind alertNotificationEventKind, IEnumerable<int> userIds, IEnumerable<int> groupIds, string topic)
            : base(timestamp, topic)
        {
            this.AlertId = alertId;
            this.AlertNotificationEventKind = alertNotificationEventKind;
            this.UserIds = userIds;
            this.GroupIds = groupIds;
            JsonifyMe();
        }

        /// <summary>
        /// Parse from notification data
        /// </summary>
        /// <param name="data">Notification data</param>
        /// <returns>AlertNotification</returns>
        public static new AlertNotification Parse(NotificationData data)
        {
            // Parses the payload into this type. Properties marked Required.Always, such as
            // AlertId, must be present in the data.
            return EntityNotificationBase.UnJsonify<AlertNotification>(data);
        }

        /// <summary>
        /// The alert id of the alert for which the notification was made.
        /// </summary>
        [JsonProperty(Required = Required.Always)]
        public int AlertId { get; }

        /// <summary>
        /// In case of an AlertEvent, this contains the alert notification event kind.
        /// </summary>
        [JsonProperty]
        public AlertNotificationEventKind? AlertNotificationEventKind { get; }

        /// <summary>
        /// Used in combination with alert notification event kind.
        /// </summary>
        [JsonProperty]
        public int UserId { get; }

        /// <summary>
        /// Used in combination with alert notification event kind.
        /// </summary>
        [JsonProperty]
        public int GroupId { get; }

        /// <summary>
        /// Used in combination with alert notification event kind.
        /// </summary>
        [JsonProperty]
        public IEnumerable<int> UserIds { get; private set; }

        /// <summary>
        /// Used in combination with alert notification event kind.
        /// </summary>
        [JsonProperty]
        public IEnumerable<int> GroupIds { get; private set; }

        /// <summary>
        /// Used in combination with alert notification event kind.
        /// </summary>
        [JsonProperty]
        public AlertNotificationResponseStatus ResponseStatus { get; }

        /// <summary>
        /// Used in combination with alert notification event kind. Indicates on what type of accounts
        /// the response was delivered to.
        /// </summary>
        [JsonProperty]
        public AlertNotificationDeliveredStatus DeliveredStatus { get; }

        /// <summary>
        /// Used in combination with alert notification event kind.
        /// </summary>
        [JsonProperty]
        public Dictionary<string, string> Metadata { get; }

       
        /// <summary>
        /// Creates a new notification that a new alert should be sent.
        /// </summary>
        /// <param name="alertId">The ID of the alert.</param>
        /// <param name="timestamp">What version of the alert that shall be processed.</param>
        /// <returns></returns>
        public static AlertNotification Send(int alertId, byte[] timestamp)
        {
            return new AlertNotification(alertId, timestamp, AlertNotification.SendTopic);
        }

        /// <summary>
        /// Creates a new notification that a existing alert has been modified.
        /// </summary>
        /// <param name="alertId">The ID of the alert.</param>
        /// <param name="timestamp">What version of the alert that shall be processed.</param>
        /// <returns></returns>
        public static AlertNotification SendUpdate(int alertId, byte[] timestamp)
        {
            return new AlertNotification(alertId, timestamp, AlertNotification.SendUpdateTopic);
        }

        /// <summary>
        /// Creates a new notification that a existing alert event has been aborted.
        /// </summary>
        /// <param name="alertId">The ID of the alert.</param>
        /// <param name="timestamp">What version of the alert that shall be processed.</param>
        /// <param name="originalMessageTranslation">What translation that the message has at the alert service</param>
        /// <param name="abortedTranslation">The translation in the culture where the alert service is running</param>
        /// <returns></returns>
        public static AlertNotification SendAbort(int alertId, byte[] timestamp, string originalMessageTranslation, string abortedTranslation)
        {
            // Both keys are always added, even when a translation is null, so receivers can count
            // on the keys being present.
            var metadata = new Dictionary<string, string>
            {
                { OriginalMessageTranslationKey, originalMessageTranslation },
                { AbortedTranslationKey, abortedTranslation }
            };
            return new AlertNotification(alertId, timestamp, AlertNotification.AlertAbortTopic, metadata);
        }

        /// <summary>
        /// Creates a new notification that a existing alert has been archived.
        /// </summary>
        /// <param name="alertId">The ID of the alert.</param>
        /// <param name="timestamp">What version of the alert that shall be processed.</param>
        /// <returns></returns>
        public static AlertNotification SendArchive(int alertId, byte[] timestamp)
        {
            return new AlertNotification(alertId, timestamp, AlertNotification.AlertArchiveTopic);
        }

        /// <summary>
        /// Creates a new notification that a existing alert has been deleted.
        /// </summary>
        /// <param name="alertId">The ID of the alert.</param>
        /// <param name="timestamp">What version of the alert that shall be processed.</param>
        /// <returns></returns>
        public static AlertNotification SendDelete(int alertId, byte[] timestamp)
        {
            return new AlertNotification(alertId, timestamp, AlertNotification.SendDeleteTopic);
        }

        /// <summary>
        /// Creates a new notification that a existing alert has been fully deleted.
        /// </summary>
        /// <param name="alertId">The ID of the alert.</param>
        /// <param name="timestamp">What version of the alert that shall be processed.</param> //Ignored value!
        /// <returns></returns>
        public static AlertNotification Deleted(int alertId, byte[] timestamp)
        {
            // The timestamp argument is not used. An empty array is sent because the alert is
            // fully gone and has no version to process.
            return new AlertNotification(alertId, new byte[0], AlertNotification.DeletedTopic);
        }

        /// <summary>
        /// Creates a new notification that an alert event has occurred.
        /// </summary>
        /// <param name="alertId">The ID of the alert.</param>
        /// <param name="alertNotificationEventKind">The kind of change to the alert.</param>
        /// <param name="userId">The assigned user id of the alert.</param>
        /// <param name="groupId">The group id assigned to the alert.</param>
        /// <param name="responseStatus">Shall the message be accepted or declined. Only used in cases of user responses.</param>
        /// <param name="deliveredStatus">Response delivered to a voip account or an sms account.</param>
        /// <returns></returns>
        public static AlertNotification AlertEventOccurred(int alertId, AlertNotificationEventKind alertNotificationEventKind, int userId = 0,
            int groupId = 0, AlertNotificationResponseStatus responseStatus = AlertNotificationResponseStatus.Accepted,
            AlertNotificationDeliveredStatus deliveredStatus = AlertNotificationDeliveredStatus.NotSet)
        {
            // Alert events carry no alert version, so the timestamp is always an empty array.
            return new AlertNotification(alertId, new byte[0], alertNotificationEventKind, 
                userId, groupId, responseStatus, deliveredStatus, AlertNotification.AlertEventTopic);
        }

        /// <summary>
        /// Creates a new notification that an alert has been redirected.
        /// </summary>
        /// <param name="alertId">The ID of the alert.</param>
        /// <param name="userIds">The id:s of users that is being redirected to.</param>
        /// <param name="groupIds">The id:s of groups that is being redirected to.</param>
        /// <returns></returns>
        public static AlertNotification AlertRedirectionOccurred(int alertId, IEnumerable<int> userIds, IEnumerable<int> groupIds)
        {
            // The enum is written with its full name because the AlertNotificationEventKind
            // property on this class hides the type name.
            return new AlertNotification(alertId, new byte[0], Ascom.Unite.Services.DataContracts.Notification.AlertNotificationEventKind.AddressRedirected, userIds, groupIds, 
                                         AlertNotification.AlertEventTopic);
        }

        /// <summary>
        /// Creates a notification that the group that the alert has been redirected to now has new data on assigned users.
        /// </summary>
        /// <param name="alertId">The ID of the alert.</param>
        /// <returns>Returns an AlertNotification</returns>
        public static AlertNotification AlertEventsUpdated(int alertId)
        {
            // Carries only the alert id and topic. Receivers reload the redirect target's assigned
            // users themselves.
            return new AlertNotification(alertId, new byte[0], AlertNotification.AlertEventsUpdatedTopic);
        }        
    }
}
