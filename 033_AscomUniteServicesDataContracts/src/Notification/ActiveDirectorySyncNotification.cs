/*
 * Progress notification for a directory or file import: the group being handled, the action on it,
 * current and total counts and a message. One static factory builds the request for a file import.
 */
using Newtonsoft.Json;

namespace Ascom.Unite.Services.DataContracts.Notification
{
    /// <summary>
    /// Progress of an Active Directory or file import: the group being handled, the action on it
    /// and the counts so far.
    /// </summary>
    public class ActiveDirectorySyncNotification : EntityNotificationBase
    {
        public const string RequestFileImportTopic = "FileImportRequestedTopic 0C5F4D2E-7B1A-4E61-9C3D-2A8F6B7E1D40";

        /// <summary>
        /// Every parameter has a default, so Json.NET can build an instance from JSON that lacks
        /// any of the fields. The private setters are filled only here.
        /// </summary>
        [JsonConstructor]
        protected ActiveDirectorySyncNotification(string group = null, string groupAction = null, int currentCount = 0, int totalCount = 0, string topic = null, string message = null)
            : base(topic)
        {
            Group = group;
            GroupAction = groupAction;
            CurrentCount = currentCount;
            TotalCount = totalCount;
            Message = message;
            // Called last, once every property has been set.
            JsonifyMe();
        }

        public string Group { get; private set; }

        public string GroupAction { get; private set; }

        /// <summary>
        /// For example, CurrentCount 3 with TotalCount 10 reports three of ten groups done; both
        /// stay 0 when unset.
        /// </summary>
        public int CurrentCount { get; private set; }

        public int TotalCount { get; private set; }

        public string Message { get; private set; }

        public static ActiveDirectorySyncNotification Parse(NotificationData data)
        {
            return UnJsonify<ActiveDirectorySyncNotification>(data);
        }

        /// <summary>
        /// Passes only the topic, so Group, GroupAction and Message are null and both counts are 0.
        /// </summary>
        public static ActiveDirectorySyncNotification RequestFileImport()
        {
            return new ActiveDirectorySyncNotification(topic: RequestFileImportTopic);
        }
    }
}
