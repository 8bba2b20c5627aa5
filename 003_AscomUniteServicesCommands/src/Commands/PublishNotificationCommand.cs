/*
 * Carries a notification as JSON text. Assigning Notification serializes it into JsonContent,
 * which is the data member that travels, and Validate parses that text to require a Topic value.
 */
using Ascom.Unite.Services.DataContracts.Notification;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Linq;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Commands
{
    [DataContract]
    public class PublishNotificationCommand :  Command
    {
        private IEntityNotification notification;

        public IEntityNotification Notification
        {
            set
            {
                notification = value;
                // TypeNameHandling.All writes $type entries so the concrete notification types can
                // be restored when the text is deserialized with matching settings.
                JsonContent = JsonConvert.SerializeObject(notification, new JsonSerializerSettings() { TypeNameHandling = TypeNameHandling.All });
            }
        }

        [DataMember]
        public string JsonContent { get; private set; }

        public override bool Validate()
        {
            Errors = new System.Collections.Generic.Dictionary<string, string>();

            if (string.IsNullOrWhiteSpace(JsonContent))
            {
                Errors.Add(nameof(Notification), "Cannot be null");
                // Returns early so JObject.Parse never receives empty text.
                return false;
            }

            JObject json = JObject.Parse(JsonContent);

            if (string.IsNullOrWhiteSpace(json[nameof(IEntityNotification.Topic)]?.ToString()))
            {
                Errors.Add(nameof(Notification), "Topic must be set");
            }

            return !Errors.Any();
        }
    }
}
