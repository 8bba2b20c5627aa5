/*
 * Publish-only sender with publisher confirms. It declares no queue of its own and sends to any
 * exchange and routing key, given directly or looked up per service and message type in a
 * destination table read once in the constructor.
 */
using System.Security.Cryptography;

namespace Ascom.Unite.MessageQueue
{
    using Ascom.Unite.MessageQueue.CommonNames;
    using RabbitMQ.Client;

    public class RabbitSender : BaseQueue
    {
        private DestinationLookup destinationLookup;
        private readonly object myLock = new object();

        public RabbitSender(IMessageBusConnection messageBusConnection, ISerializer serializer)
            : this(messageBusConnection, serializer, serviceDestinationLookupFile: null)
        {
        }

        public RabbitSender(IMessageBusConnection messageBusConnection, ISerializer serializer, string serviceDestinationLookupFile)
            : base(connection: messageBusConnection, serializer: serializer, enablePublisherConfirms: true, enableConsumerCheck: true)
        {
            this.destinationLookup = new DestinationLookup();
            // Set once from the result of reading the table. SendToService returns false while
            // this is false.
            this.ServiceConnectionLookupAvailable = this.destinationLookup.ReadLookupTable(serviceDestinationLookupFile);
        }

        public bool ServiceConnectionLookupAvailable { get; internal set; }

        /// <summary>
        /// Publish only: no queue of its own is declared.
        /// </summary>
        protected override void QueueDeclare()
        {
        }

        public bool SendToService<T>(T payload, string service, string messageType = null)
        {
            if (this.ServiceConnectionLookupAvailable)
            {
                // A null message type is looked up as an empty string.
                RabbitConnectionDetails connection = this.destinationLookup.GetServiceConnection(service, messageType ?? string.Empty);
                if (connection != null)
                {
                    this.Enqueue(payload, connection.RoutingKey, connection.Exchange);
                    return true;
                }
            }

            return false;
        }

        public void Enqueue<T>(T payload, string topic, string exchange = null)
        {
            // Serializes publishes from concurrent callers. A null exchange becomes the default
            // exchange, where the topic works as the target queue name.
            lock (myLock)
            {
                this.Enqueue(payload, topic, exchange ?? string.Empty, true);
            }
        }
    }
}
