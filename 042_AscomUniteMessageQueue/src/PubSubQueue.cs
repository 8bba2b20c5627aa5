/*
 * Publish/subscribe endpoint on a topic exchange, built on BaseQueue. Messages are published with
 * a topic as routing key, and they arrive through one queue that is bound to the exchange once per
 * subscribed topic. Subscription changes first go into pending add and delete lists. UpdateTopics
 * applies them while the channel is open; otherwise they wait until QueueDeclare runs and calls
 * UpdateTopics. Acknowledgement is automatic and publisher confirms are off.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using RabbitMQ.Client;
using RabbitMQ.Client.Events;

namespace Ascom.Unite.MessageQueue
{
    public class PubSubQueue : BaseQueue
    {
        /// <summary>
        /// This routing key is bound only when consumer checking is enabled, so the queue then also
        /// receives messages published under it.
        /// </summary>
        private const string HeartBeatTopic = "HeartBeatTopic 8DCD494C-9A7A-40F0-BDE9-6AD7E93FD1D6";
        /// <summary>
        /// Per-queue message TTL in milliseconds. QueueDeclare leaves out the x-message-ttl
        /// argument when it is 0.
        /// </summary>
        private readonly int ttl = 60000; // 60s
        /// <summary>
        /// Topics currently bound. topicsToAdd and topicsToDelete hold requests that have not been
        /// applied yet.
        /// </summary>
        private List<string> topics = new List<string>();
        private List<string> topicsToAdd = new List<string>();
        private List<string> topicsToDelete = new List<string>();

        private readonly bool namedQueue = false;

        private readonly bool enableConsumerCheck = false;

        public PubSubQueue(string exchangeName, IMessageBusConnection connection, ISerializer serializer, int ttl = 60000)
            : this(exchangeName, connection, serializer, new string[] { }, ttl, false)
        {
        }

        /// <summary>
        /// Topics passed here are only queued; they are bound in UpdateTopics once the queue
        /// exists.
        /// </summary>
        public PubSubQueue(string exchangeName, IMessageBusConnection connection, ISerializer serializer, string[] topics, int ttl = 60000, bool enableConsumerCheck = false)
            : base(connection, serializer, enablePublisherConfirms: false, enableConsumerCheck: enableConsumerCheck)
        {
            this.topicsToAdd.AddRange(topics);
            this.AutoAck = true;
            this.ExchangeName = exchangeName;
            this.ExchangeType = RabbitMQ.Client.ExchangeType.Topic;

            this.ttl = ttl;
            this.enableConsumerCheck = enableConsumerCheck;
        }

        /// <summary>
        /// Uses the given queue name, which QueueDeclare declares non-exclusive instead of
        /// generating an exclusive one. No topics are passed, so bindings come only from
        /// SubscribeToTopics.
        /// </summary>
        public PubSubQueue(string exchangeName, string queueName, IMessageBusConnection connection, ISerializer serializer, int ttl = 60000, bool enableConsumerCheck = false)
            : base(connection, serializer, enablePublisherConfirms: false, enableConsumerCheck: enableConsumerCheck)
        {
            this.namedQueue = true;
            this.AutoAck = true;
            this.ExchangeName = exchangeName;
            this.ExchangeType = RabbitMQ.Client.ExchangeType.Topic;

            this.QueueName = queueName;
            this.ttl = ttl;
            this.enableConsumerCheck = enableConsumerCheck;
        }

        public Task<ReceivedMessageResult<R>> Dequeue<R>(CancellationToken cancellationToken)
        {
            return this.Dequeue<R>(cancellationToken, string.Empty);
        }

        public Task<ReceivedMessageResult<R>> Dequeue<R>(CancellationToken cancellationToken, int timeoutMilliSeconds = -1)
        {
            return this.Dequeue<R>(cancellationToken, string.Empty, timeoutMilliSeconds);
        }

        /// <summary>
        /// Publishes to this instance's exchange with the topic as routing key. Queues whose bound
        /// pattern matches the topic receive the message.
        /// </summary>
        public void Enqueue<T>(T payload, string topic, string type = null)
        {
            this.Enqueue(payload, topic, this.ExchangeName, false, 0, type);
        }

        public void SubscribeToTopics(string[] topics)
        {
            if (topics == null)
            {
                throw new ArgumentNullException(nameof(topics));
            }

            if (topics != null)
            {
                this.topicsToAdd.AddRange(topics);
            }

            this.UpdateTopics();
        }

        public void UnSubscribeToTopics(string[] topics)
        {
            if (topics == null)
            {
                throw new ArgumentNullException(nameof(topics));
            }

            lock (this.SyncRoot)
            {
                this.topicsToDelete.AddRange(topics);
            }

            this.UpdateTopics();
        }

        public void DeleteExchange()
        {
            // Deletes without waiting for a broker reply. ifUnused is false, so the exchange goes
            // even while queues are still bound to it.
            this.Channel.ExchangeDeleteNoWait(this.ExchangeName, false);
        }

        protected override void QueueDeclare()
        {
            var arguments = new Dictionary<string, object>();
            if (this.ttl != 0)
            {
                arguments.Add("x-message-ttl", this.ttl);
            }

            if (!this.namedQueue)
            {
                var clientProvidedName = this.MessageBusConnection.Connection.ClientProvidedName;
                // Unnamed case: the name is the connection's client-provided name plus a short
                // GUID. The queue is non-durable, exclusive to this connection and auto-deleted.
                this.QueueName = this.Channel.QueueDeclare(Utils.GetUniqueName(clientProvidedName), false, true, true, arguments).QueueName;
            }
            else
            {
                // Named case: non-durable, non-exclusive, and auto-deleted once its last consumer
                // is gone.
                this.Channel.QueueDeclare(this.QueueName, false, false, true, arguments);
            }

            // A fresh queue starts with no bindings, so every known topic is bound again here
            // before QueueDeclared is set.
            this.UpdateTopics();
            this.QueueDeclared = true;
        }

        private void UpdateTopics()
        {
            lock (this.SyncRoot)
            {
                if (this.Channel != null && this.Channel.IsOpen)
                {
                    if (this.enableConsumerCheck)
                    {
                        topics.Add(HeartBeatTopic);
                    }

                    // Add
                    this.topics.AddRange(this.topicsToAdd.Where(topic => !this.topics.Contains(topic)));
                    this.topicsToAdd.Clear();

                    try
                    {
                        // All known topics are bound again, not just the new ones. Repeating an
                        // existing binding has no effect on the broker, and exceptions are
                        // swallowed.
                        this.topics.ForEach(topic =>
                        {
                            this.Channel.QueueBind(this.QueueName, this.ExchangeName, topic);
                        });
                    }
                    catch (Exception)
                    {
                        // Ignore
                    }

                    // Delete
                    foreach (var topic in this.topicsToDelete)
                    {
                        try
                        {
                            // Only topics in the bound list are unbound. Additions run before
                            // deletions, so subscribing and then unsubscribing "a" before the
                            // channel opens leaves "a" unbound.
                            if (this.topics.Exists(o => o == topic))
                            {
                                this.topics.Remove(topic);
                                this.Channel.QueueUnbind(this.QueueName, this.ExchangeName, topic);
                            }
                        }
                        catch (Exception)
                        {
                            // Ignore
                        }
                    }
                    // Delete requests are cleared even when unbinding threw, so a failed unbind is
                    // not tried again.
                    this.topicsToDelete.Clear();
                }
            }
        }
    }
}
