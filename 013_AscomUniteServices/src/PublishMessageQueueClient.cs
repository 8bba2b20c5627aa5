/*
 * Publishes entity notifications to a message bus exchange through a PubSubQueue it creates and
 * disposes. Notifications are serialized as JSON with full type names.
 */
using Newtonsoft.Json;
using Ascom.Unite.Services.DataContracts.Notification;
using Ascom.Unite.MessageQueue;

namespace Ascom.Unite.Services
{
    public class PublishMessageQueueClient : IPublishMessageQueueClient
    {
        private readonly PubSubQueue publishQueue;
        private readonly IMessageBusConnection messageBusConnection;

        public PublishMessageQueueClient(IMessageBusConnection messageBusConnection, string exchange)
        {
            this.messageBusConnection = messageBusConnection;
            // The queue is bound to the given exchange and connection and uses the nested JSON
            // serializer.
            publishQueue = new PubSubQueue(exchange, this.messageBusConnection, new JsonSerializer(), 60000);
        }

        public void Dispose()
        {
            publishQueue.Dispose();
        }

        public void Publish(IEntityNotification notification)
        {
            // The notification's topic is passed to the queue with it, and the third argument is
            // null.
            publishQueue.Enqueue(notification, notification.Topic, null);
        }

        /// <summary>
        /// TypeNameHandling.All writes $type metadata, so Deserialize can rebuild the concrete
        /// notification types rather than just the declared interface.
        /// </summary>
        private class JsonSerializer : ISerializer
        {
            public T Deserialize<T>(string str)
            {
                return JsonConvert.DeserializeObject<T>(str, new JsonSerializerSettings {TypeNameHandling = TypeNameHandling.All});
            }

            public string Serialize<T>(T obj)
            {
                return JsonConvert.SerializeObject(obj, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.All });
            }
        }
    }
}
