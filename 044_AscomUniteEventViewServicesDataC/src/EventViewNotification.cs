/*
 * Builds and parses notifications that a client was added or deleted, had its settings updated or
 * its dispatcher permission changed, and that global settings were updated. Callers create one
 * through the static factory methods, which pick the topic constant and decide whether
 * DispatcherAllowed is set. Receivers turn NotificationData back into an instance with Parse.
 */
using System;
using Ascom.Unite.Services.DataContracts.Notification;
using Newtonsoft.Json;

namespace Ascom.Unite.EventView.Services.DataContracts
{
    public class EventViewNotification : EntityNotificationBase
    {
        public const string ClientAddedTopic = "EventViewClientAdded 61B071A3-1829-4558-9211-C2BEC426B80A";
        public const string ClientDeletedTopic = "EventViewClientDeleted 2B036924-F39B-42FF-A8AD-DE2C1F913F01";
        public const string ClientSettingsUpdatedTopic = "EventViewClientSettingsUpdated 84598937-B17C-461F-B1D1-093E8E68933D";
        public const string ClientDispatcherAllowedTopic = "EventViewClientDispatcherAllowed 3B4E7874-C753-4E64-8697-BD536D1B5EBE";
        public const string GlobalSettingsUpdatedTopic = "EventViewGlobalSettingsUpdated 853852BA-5B79-4580-BD81-A6DFAE3A38DC";

        /// <summary> Unique id that identifies the source of the notification. </summary>
        public Guid ClientId { get; private set; }

        /// <summary>
        /// Null on every topic except the dispatcher-allowed one.
        /// </summary>
        public bool? DispatcherAllowed { get; private set; }

        /// <summary>
        /// Json.NET calls this constructor when deserializing and matches clientId and
        /// dispatcherAllowed to the properties by name, which is how the private setters get
        /// filled.
        /// </summary>
        [JsonConstructor]
        protected EventViewNotification(Guid clientId, bool? dispatcherAllowed, string topic = null)
            : base(topic)
        {
            ClientId = clientId;
            DispatcherAllowed = dispatcherAllowed;
            // Runs only after both properties are assigned, so it sees their final values.
            JsonifyMe();
        }

        public static EventViewNotification Parse(NotificationData data) { return UnJsonify<EventViewNotification>(data); }

        public static EventViewNotification Added(Guid clientId)
        {
            return new EventViewNotification(clientId, null, ClientAddedTopic);
        }

        public static EventViewNotification Deleted(Guid clientId)
        {
            return new EventViewNotification(clientId, null, ClientDeletedTopic);
        }

        public static EventViewNotification SettingsUpdated(Guid clientId)
        {
            return new EventViewNotification(clientId, null, ClientSettingsUpdatedTopic);
        }
        public static EventViewNotification DispactherAllowed(Guid clientId, bool dispatcherAllowed)
        {
            return new EventViewNotification(clientId, dispatcherAllowed, ClientDispatcherAllowedTopic);
        }
        public static EventViewNotification GlobalSettingsUpdated()
        {
            // No client is involved, so ClientId is Guid.Empty.
            return new EventViewNotification(Guid.Empty, null, GlobalSettingsUpdatedTopic);
        }
    }
}
