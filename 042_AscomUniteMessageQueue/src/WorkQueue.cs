/*
 * Durable point-to-point queue. Producers publish straight to the named queue through the default
 * exchange with publisher confirms. Consumers dequeue with manual acknowledgement, so each message
 * must be acked or nacked. The queue is declared on the first Enqueue, optionally with a
 * dead-letter exchange. A lock keeps declaration, publish and confirmation wait together as one
 * step per message.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using RabbitMQ.Client;

namespace Ascom.Unite.MessageQueue
{
    public class WorkQueue : BaseQueue
    {
        /// <summary>
        /// When non-empty, this is declared as a non-durable topic exchange and set as the queue's
        /// dead-letter target.
        /// </summary>
        private readonly string deadLetterExchange = string.Empty;
        private readonly object sendConfirmLockObj = new object();
        /// <summary>
        /// When false, Enqueue returns right after publishing without waiting for the broker's
        /// confirmation.
        /// </summary>
        private readonly bool shouldWaitForConfirms = true;

        public WorkQueue(string queueName, IMessageBusConnection connection)
            : this(queueName, connection, new DefaultSerializer())
        {
        }

        public WorkQueue(string queueName, IMessageBusConnection connection, ISerializer serializer, string deadLetterExchange = "", bool shouldWaitForConfirms = true, bool enableConsumerCheck = true)
             : base(connection, serializer, enablePublisherConfirms: true, enableConsumerCheck: enableConsumerCheck)
        {
            this.deadLetterExchange = deadLetterExchange;
            this.QueueName = queueName;
            this.AutoAck = false;
            this.shouldWaitForConfirms = shouldWaitForConfirms;
        }

        /// <summary>
        /// Upper bound for WaitForConfirmsOrDie, which throws if the confirms have not arrived by
        /// then.
        /// </summary>
        public TimeSpan WaitForConfirmsTimeout { get; set; } = TimeSpan.FromSeconds(20);

        public Task<ReceivedMessageResult<R>> Dequeue<R>(CancellationToken cancellationToken, int timeoutMilliSeconds = -1)
        {
            return this.Dequeue<R>(cancellationToken, string.Empty, timeoutMilliSeconds);
        }

        public void Enqueue<T>(T payload)
        {
            // A time to live of 0 means no expiration.
            this.Enqueue(payload, 0, null);
        }

        public void Enqueue<T>(T payload, int timeToLive, string type = null)
        {
            lock (this.sendConfirmLockObj)
            {
                // Is queue declared?
                if (!this.QueueDeclared)
                {
                    // Ensure that channel is open
                    if (!this.ChannelIsOpen)
                    {
                        this.ChannelDeclare();
                    }

                    this.QueueDeclare();
                }

                // An empty exchange with the queue name as routing key delivers straight to this
                // queue.
                this.Enqueue(payload, this.QueueName, string.Empty, true, timeToLive, type);

                if (this.shouldWaitForConfirms)
                {
                    // Blocks while holding the lock, so the next Enqueue waits until this one is
                    // confirmed.
                    this.Channel.WaitForConfirmsOrDie(this.WaitForConfirmsTimeout);
                }
            }
        }

        public void DeleteQueue()
        {
            if (!this.ChannelIsOpen)
            {
                this.ChannelDeclare();
            }

            this.Channel.QueueDeleteNoWait(this.QueueName, false, false);
            // Cleared so that the next Enqueue declares the queue again.
            this.QueueDeclared = false;
        }

        public uint MessageCount()
        {
            if (!this.ChannelIsOpen)
            {
                this.ChannelDeclare();
            }

            // Asks the broker for the number of ready messages, opening a channel first if needed.
            return this.Channel.MessageCount(this.QueueName);
        }

        public uint ConsumerCount()
        {
            if (!this.ChannelIsOpen)
            {
                this.ChannelDeclare();
            }

            return this.Channel.ConsumerCount(this.QueueName);
        }

        /// <summary>
        /// Exposed here because AutoAck is false: messages taken with Dequeue stay unacknowledged
        /// until they are acked or nacked.
        /// </summary>
        public new void Ack(ulong deliveryTag, bool multiple = false)
        {
            base.Ack(deliveryTag, multiple);
        }

        public new void Nack(ulong deliveryTag, bool requeue, bool multiple = false)
        {
            base.Nack(deliveryTag, requeue, multiple);
        }

        protected override void QueueDeclare()
        {
            var arguments = new Dictionary<string, object>();
            if (!string.IsNullOrEmpty(this.deadLetterExchange))
            {
                this.Channel.ExchangeDeclare(this.deadLetterExchange, RabbitMQ.Client.ExchangeType.Topic, false, false, null);
                // The broker reroutes messages to this exchange when they are rejected without
                // requeue or expire by TTL.
                arguments.Add("x-dead-letter-exchange", this.deadLetterExchange);
            }

            // Durable, non-exclusive and never auto-deleted, so the queue outlives its consumers.
            this.Channel.QueueDeclare(this.QueueName, true, false, false, arguments);

            this.QueueDeclared = true;
        }
    }
}
