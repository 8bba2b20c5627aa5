/*
 * Announces that an integration template, identified by a Guid, was imported; Imported is the only
 * factory and Parse rebuilds the notification from NotificationData.
 */
namespace Ascom.Unite.Services.DataContracts.Notification
{
    using System;

    using Newtonsoft.Json;

    public class TemplateNotification : EntityNotificationBase
    {
        public const string ImportedTopic = "IntegrationTemplateImported 80C16A48-B13F-4A5F-A9F1-B6F99CD1BD7B";

        /// <summary>
        /// Newtonsoft.Json calls this constructor on deserialization, matching parameter names to
        /// JSON properties; a missing templateId leaves Guid.Empty.
        /// </summary>
        [JsonConstructor]
        protected TemplateNotification(Guid templateId, string topic = null)
            : base(topic)
        {
            this.TemplateId = templateId;

            this.JsonifyMe();
        }

        public static TemplateNotification Parse(NotificationData data) => UnJsonify<TemplateNotification>(data);

        public Guid TemplateId { get; private set; }

        public static TemplateNotification Imported(Guid templateId)
        {
            return new TemplateNotification(templateId, ImportedTopic);
        }
    }
}
