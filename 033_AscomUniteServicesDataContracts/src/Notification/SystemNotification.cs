/*
 * Announces that a service started, carrying the service name, server name and two version
 * strings. ServiceStarted is the only factory and always sets ServiceStartedTopic; Parse rebuilds
 * the object from NotificationData.
 */
namespace Ascom.Unite.Services.DataContracts.Notification
{
    using Newtonsoft.Json;

    public class SystemNotification : EntityNotificationBase
    {
        public const string ServiceStartedTopic = "ServiceStarted 6541D58A-3A27-4EC4-8828-A065F1208526";

        /// <summary>
        /// Every parameter defaults to null, so Newtonsoft.Json can still build the object when a
        /// JSON property is absent, and that property stays null.
        /// </summary>
        [JsonConstructor]
        protected SystemNotification(string topic = null, string serviceName = null, string serverName = null, string fileVersionString = null, string informationalVersionString = null)
            : base(topic)
        {
            this.ServiceName = serviceName;
            this.ServerName = serverName;
            this.FileVersionString = fileVersionString;
            this.InformationalVersionString = informationalVersionString;

            this.JsonifyMe();
        }

        public static SystemNotification Parse(NotificationData data) => UnJsonify<SystemNotification>(data);

        public string ServiceName { get; private set; }

        public string ServerName { get; private set; }

        public string FileVersionString { get; private set; }

        public string InformationalVersionString { get; private set; }

        public static SystemNotification ServiceStarted(string service, string serverName, string versionString, string informationalVersionString)
        {
            // The versionString argument is stored as FileVersionString.
            return new SystemNotification(ServiceStartedTopic, service, serverName, versionString, informationalVersionString);
        }
    }
}
