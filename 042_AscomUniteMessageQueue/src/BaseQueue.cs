using RabbitMQ.Client;
using RabbitMQ.Client.Events;
using Microsoft.Win32;
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;

namespace Ascom.Unite.MessageQueue
{
    /// <summary>
    /// RabbitMQ queue client class.
    /// </summary>
    public abstract class BaseQueue : IDisposable
    {
        /// <summary>
        /// When true, every channel created in ChannelDeclare is put into confirm mode right after
        /// BasicQos.
        /// </summary>
        private readonly bool enablePublisherConfirms;
        /// <summary>
        /// Hands deliveries from the consumer thread to Dequeue; it holds only messages that passed
        /// the correlation filter and arrived while no dequeue was cancelled.
        /// </summary>
        private readonly BlockingCollection<BasicDeliverEventArgs> internalQueue;
        private readonly System.Timers.Timer timer;
        private string correlationId;
        private bool disposed;
        /// <summary>
        /// Starts true so deliveries are not buffered before the first Dequeue; ChannelDeclare and
        /// ResetDequeueCancelled clear it, and a cancelled dequeue sets it again.
        /// </summary>
        private bool dequeueCanceled = true;
        /// <summary>
        /// Set when the broker shuts down or cancels the consumer, so ManualReconnectSucceeded
        /// knows to rebuild a consumer that no longer exists.
        /// </summary>
        private bool consumerLost;
        /// <summary>
        /// Cleared on every timer tick and set by each successful Dequeue; a tick that finds it
        /// still false treats the consumer as idle and recreates it.
        /// </summary>
        private bool messageHasBeenReceived;
        // We have to declare syncRoot before channel because the canal might be replaced
        // during operations. In this case, the channel has to be locked by the syncroot.
        protected readonly object SyncRoot = new object();

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseQueue"/> class.
        /// </summary>
        /// <param name="connection"><see cref="IMessageBusConnection"/></param>
        /// <param name="serializer"><see cref="ISerializer"/></param>
        protected BaseQueue(IMessageBusConnection connection, ISerializer serializer, bool enablePublisherConfirms, bool enableConsumerCheck = true)
        {
            this.enablePublisherConfirms = enablePublisherConfirms;
            MessageBusConnection = connection;
            connection.ManualReconnectSucceeded += ManualReconnectSucceeded;
            Serializer = serializer;
            internalQueue = new BlockingCollection<BasicDeliverEventArgs>();
            // Read once at construction; GetConsumerCheckInterval tests "this is PubSubQueue",
            // which already works here because the runtime type is set before base constructors
            // run.
            var timeOutSeconds = GetConsumerCheckInterval();
            // A registry value of 0 turns the idle-consumer check off entirely.
            if (enableConsumerCheck && timeOutSeconds != 0)
            {
                // The interval is in milliseconds, so the default 300000 gives a five-minute
                // check.
                timer = new System.Timers.Timer(timeOutSeconds);
                timer.Elapsed += TimerElapsed;
                timer.Start();
            }
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="BaseQueue" /> class.
        /// </summary>
        /// <remarks>Use C# destructor syntax for finalization code.
        /// This destructor will run only if the Dispose method
        /// does not get called.
        /// It gives your base class the opportunity to finalize.
        /// Do not provide destructors in types derived from this class.
        /// </remarks>
        ~BaseQueue()
        {
            // Do not re-create Dispose clean-up code here.
            // Calling Dispose(false) is optimal in terms of
            // readability and maintainability.
            Dispose(false);
        }

        /// <summary>
        /// Gets the name of the exchange.
        /// </summary>
        /// <value>
        /// The name of the exchange.
        /// </value>
        public string ExchangeName { get; protected set; }

        /// <summary>
        /// Gets the type of the exchange.
        /// </summary>
        /// <value>
        /// The type of the exchange.
        /// </value>
        public string ExchangeType { get; protected set; }

        /// <summary>
        /// Gets the name of the queue.
        /// </summary>
        /// <value>
        /// The name of the queue.
        /// </value>
        public string QueueName { get; set; }

        /// <summary>
        /// Passed to BasicQos on every new channel; changing it only affects channels created
        /// afterwards.
        /// </summary>
        public ushort Prefetch { get; set; } = 1;

        /// <summary>
        /// Gets the serializer.
        /// </summary>
        /// <value>
        /// The serializer.
        /// </value>
        protected ISerializer Serializer { get; }

        protected IMessageBusConnection MessageBusConnection { get; }

        /// <summary>
        /// Gets or sets the channel.
        /// </summary>
        /// <value>
        /// The channel.
        /// </value>
        protected IModel Channel { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [automatic ack].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [automatic ack]; otherwise, <c>false</c>.
        /// </value>
        protected bool AutoAck { get; set; }

        protected bool QueueDeclared { get; set; }

        protected EventingBasicConsumer Consumer { get; set; }

        protected bool ChannelIsOpen => Channel?.IsOpen ?? false;

        protected bool ConsumerIsRunning => Consumer?.IsRunning ?? false;

        protected abstract void QueueDeclare();

        /// <summary>
        /// Disposes the queue client.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Take yourself off the Finalization queue
            // to prevent finalization code for this object
            // from executing a second time.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Called when disposing.
        /// </summary>
        /// <param name="disposing"><c>true</c> if disposing; otherwise, <c>false</c>.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Disposed outside the lock and before the disposed check, so a tick cannot start a
            // new consumer on a channel that is being torn down.
            timer?.Dispose();

            // We need to lock since there might be any other threads using the SyncRoot
            lock (SyncRoot)
            {
                // Check to see if Dispose has already been called.
                if (disposed)
                {
                    return;
                }

                if (disposing)
                {
                    try
                    {
                        if (ChannelIsOpen)
                        {
                            RemoveConsumer();
                        }
                    }
                    catch
                    {
                        // Ignore any exception occuring during dispose process.
                    }
                    // Unsubscribing stops a later reconnect from recreating a channel on this
                    // disposed instance.
                    MessageBusConnection.ManualReconnectSucceeded -= ManualReconnectSucceeded;
                    Channel?.Close();
                }

                // Runs on both the Dispose and finalizer paths; only Close and consumer
                // cancellation are limited to explicit Dispose.
                Channel?.Dispose();
                Channel = null;
                internalQueue.Dispose();

                // Note disposing has been done.
                disposed = true;
            }
        }

        /// <summary>
        /// Enqueues the specified payload.
        /// </summary>
        /// <typeparam name="T">The type of the payload</typeparam>
        /// <param name="payload">The payload to send to the queue.</param>
        /// <param name="topic">The topic to use.</param>
        /// <param name="exchange">The exchange name.</param>
        /// <param name="persistent">Whether to make the message persistent</param>
        /// <param name="timeToLive">The time to live in seconds.</param>
        /// <param name="type">The type to set on the message when sending to the queue.</param>
        protected void Enqueue<T>(T payload, string topic, string exchange, bool persistent = true, int timeToLive = 0, string type = null)
        {
            // This check is outside SyncRoot, so two publishers that both see a closed channel can
            // each replace it in turn.
            if (!ChannelIsOpen)
            {
                ChannelDeclare();
            }

            var payloadSerialized = Serializer.Serialize(payload);
            var bytes = Encoding.UTF8.GetBytes(payloadSerialized);

            lock (SyncRoot)
            {
                var props = Channel.CreateBasicProperties();
                props.Persistent = persistent;
                if (timeToLive != 0)
                {
                    // Expiration is a string of milliseconds, for example timeToLive 30 becomes
                    // "30000"; 0 means no per-message expiry.
                    props.Expiration = (timeToLive * 1000).ToString(CultureInfo.InvariantCulture);
                }

                if (type != null)
                {
                    props.Type = type;
                }

                Channel.BasicPublish(exchange, topic, props, bytes);
            }
        }

        /// <summary>
        /// Dequeues the specified cancellation token.
        /// </summary>
        /// <typeparam name="R">Deserialize type</typeparam>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <param name="correlationId">The correlation id.</param>
        /// <param name="timeoutMilliSeconds">The timout</param>
        /// <returns>A <see cref="ReceivedMessageResult{T}" /></returns>
        /// <exception cref="DequeueException">Failed to dequeue.</exception>
        protected Task<ReceivedMessageResult<R>> Dequeue<R>(CancellationToken cancellationToken, string correlationId = "", int timeoutMilliSeconds = -1)
        {
            // The channel, queue and consumer are built lazily in this order because the consumer
            // needs both the channel and the declared queue.
            if (!ChannelIsOpen)
            {
                ChannelDeclare();
            }

            if (!QueueDeclared)
            {
                QueueDeclare();
            }

            if (!ConsumerIsRunning)
            {
                SetupConsumer();
            }
            
            // Must run before correlationId is replaced: it drains buffered deliveries only while
            // the previous dequeue was cancelled and had a correlation id.
            ResetDequeueCancelled();
            // Shared by all callers; ConsumerReceived and the loop below both compare against the
            // current value, so concurrent dequeues with different ids would filter each other's
            // replies.
            this.correlationId = correlationId;
            return Task.Run(
                () =>
                {
                    var result = new ReceivedMessageResult<R>();
                    var failedToDeserializeMessage = string.Empty;
                    ulong failedToDeliveryTag = 0;
                    try
                    {
                        while (true)
                        {
                            // TryTake returns false when the timeout elapses; a timeout of -1
                            // waits until a message arrives or the token is cancelled.
                            if (!internalQueue.TryTake(out var deliveryEventArgs, timeoutMilliSeconds, cancellationToken))
                            {
                                break;
                            }
                            // Ack or Nack will be made by BaseQueue when receiving the deliveryeventargs via
                            // internalQueue. Do not ack or nack in the ReceivedMessage<R> static class which is used
                            // by external classes.
                            if (string.IsNullOrEmpty(this.correlationId) || deliveryEventArgs.BasicProperties.CorrelationId == this.correlationId)
                            {
                                var buffer = deliveryEventArgs.Body;
                                failedToDeserializeMessage = Encoding.UTF8.GetString(buffer);
                                failedToDeliveryTag = deliveryEventArgs.DeliveryTag;
                                // The tag and raw text are saved before deserializing so a
                                // DequeueException can carry both for the caller to ack or nack.
                                result.Value = new ReceivedMessage<R>() { DeliveryTag = deliveryEventArgs.DeliveryTag, Result = Serializer.Deserialize<R>(failedToDeserializeMessage) };
                                result.HasValue = true;
                                messageHasBeenReceived = true;
                                break;
                            }

                            // A message reached the buffer before the id changed; it is nacked
                            // back to the broker here.
                            if (!AutoAck)
                            {
                                Nack(deliveryEventArgs.DeliveryTag, true);
                            }
                            result.HasHadWrongCorrelationId = true;
                        }
                    }
                    catch (OperationCanceledException)
                    {
                        // Later deliveries will then be nacked back to the broker by
                        // ConsumerReceived instead of piling up in the buffer.
                        dequeueCanceled = true;
                        throw;
                    }
                    catch (Exception ex)
                    {
                        throw new DequeueException("Failed to dequeue message.", ex, failedToDeserializeMessage, failedToDeliveryTag);
                    }
                    return result;
                }, cancellationToken);
        }

        /// <summary>
        /// Sends an negative acknowledgment.
        /// </summary>
        /// <param name="deliveryTag">The delivery tag of a message that has been processed</param>
        /// <param name="requeue">if set to <c>true</c> [requeue].</param>
        /// <param name="multiple">if set to <c>true</c> [multiple].</param>
        protected void Nack(ulong deliveryTag, bool requeue, bool multiple = false)
        {
            // We need to ensure there is no simultaneous access to the same channel from different threads
            lock (SyncRoot)
            {
                // There is no null check here, unlike Ack, so calling Nack after Dispose throws.
                Channel.BasicNack(deliveryTag, multiple, requeue);
            }
        }

        /// <summary>
        /// Acknowledges delivery of a message.
        /// </summary>
        /// <param name="deliveryTag">The delivery tag of a message that has been processed</param>
        /// <param name="multiple">if set to <c>true</c> [multiple].</param>
        protected void Ack(ulong deliveryTag, bool multiple = false)
        {
            // We need to ensure there is no simultaneous access to the same channel from different threads
            lock (SyncRoot)
            {
                Channel?.BasicAck(deliveryTag, multiple);
            }
        }

        protected void SetupConsumer()
        {
            lock (SyncRoot)
            {
                // Only one consumer is kept per queue object, so the old one is detached and
                // cancelled before the new one is registered.
                RemoveConsumer();
                Consumer = new EventingBasicConsumer(Channel);
                Consumer.Received += ConsumerReceived;
                Consumer.Shutdown += ConsumerShutdown;
                Consumer.ConsumerCancelled += ConsumerCancelled;
                // Because AutoAck is false by default, every delivery stays unacknowledged until
                // Ack or Nack is called with its tag.
                Channel.BasicConsume(QueueName, AutoAck, Consumer);
                consumerLost = false;
            }
        }

        protected void ChannelDeclare()
        {
            lock (SyncRoot)
            {
                // The old consumer is cancelled before its channel closes so its handlers cannot
                // fire on a channel that is being replaced.
                if (Channel != null && Channel.IsOpen)
                {
                    try
                    {
                        if (Consumer != null && Consumer.ConsumerTag != null)
                        {
                            RemoveConsumer();
                        }

                        Channel.Close();
                    }
                    catch (Exception)
                    {
                        // Ignore, "Channel is already closed due to clean channel shutdown" exception thrown sometimes 
                    }
                }

                try
                {
                    Channel?.Dispose();
                }
                catch (Exception)
                {
                    // OK since we are replacing the channel anyway
                    // Sometimes the tcp idle time is exceeded and thus the connection is dead. We do a 
                    // reconnect, but then we cannot dispose the model. This situation should be avoided but
                    // its are hard to detect.
                }

                // Throws if the connection is closed or null; callers get that exception while the
                // old channel has already been disposed.
                Channel = MessageBusConnection.Connection.CreateModel();

                // This will toggle kind of round-robin behaviour where this worker gets a new messsage each time
                // it is ready for it. The other option is the default, with each worker getting the same amount
                // of messages. If the messages are all equal in time to process then round-robin will spread out
                // the work evenly, so this seems to be more suitable. Not based on any proof.
                Channel.BasicQos(0, Prefetch, false);

                if (enablePublisherConfirms)
                {
                    Channel.ConfirmSelect();
                }

                // If we are using exchanges then we need to declare it
                if (!string.IsNullOrEmpty(ExchangeName) && !string.IsNullOrEmpty(ExchangeType))
                {
                    Channel.ExchangeDeclare(ExchangeName, ExchangeType);
                }

                // A new channel has no declarations yet, so the queue must be declared again
                // before consuming.
                QueueDeclared = false;
                // This re-enables buffering as soon as a fresh channel exists, even before any
                // Dequeue call.
                dequeueCanceled = false;
            }
        }

        protected void ConsumerReceived(object sender, BasicDeliverEventArgs e)
        {
            // Reads correlationId without the lock, so a concurrent Dequeue can change the filter
            // between deliveries.
            if (string.IsNullOrEmpty(correlationId) || e.BasicProperties.CorrelationId == correlationId)
            {
                if (dequeueCanceled)
                {
                    // The consumer is dropped so no more messages reach a receiver that no one is
                    // waiting on; the next Dequeue starts a new one.
                    RemoveConsumer();
                    if (!AutoAck)
                    {
                        // Nacking with requeue true causes the message to be resent, but we don't know how long it will take.
                        // Could be immeditaely or after some time.
                        Channel.BasicNack(e.DeliveryTag, false, true);
                    }
                }
                else
                {
                    internalQueue.Add(e);
                }
            }
            else
            {
                // It's not our correlation id. Pass it on...
                // Note that the BasicProperties will only be sent if they have at least 1 value set. So when no
                // properties have been set, the correlationId is empty.
                // This may happen if we move a message from one exchange to another. In that case the CorelationId is not sent along.
                Channel?.BasicNack(e.DeliveryTag, false, true);
            }
        }

        protected void ConsumerShutdown(object sender, ShutdownEventArgs e)
        {
            lock (SyncRoot)
            {
                RemoveConsumer();
                consumerLost = true;
            }
        }

        protected void ConsumerCancelled(object sender, ConsumerEventArgs e)
        {
            lock (SyncRoot)
            {
                RemoveConsumer();
                consumerLost = true;
            }
        }

        protected void RemoveConsumer()
        {
            lock (SyncRoot)
            {
                if (Consumer != null)
                {
                    Consumer.Received -= ConsumerReceived;
                    Consumer.Shutdown -= ConsumerShutdown;
                    Consumer.ConsumerCancelled -= ConsumerCancelled;
                    // Cancellation goes through the helper so a defunct channel does not throw out
                    // of this method.
                    Consumer.SaferBasicCancel();
                    Consumer = null;
                }
            }
        }

        private void ManualReconnectSucceeded(object sender, EventArgs eventArgs)
        {
            ChannelDeclare();
            // The consumer is rebuilt only if one existed or was lost; a queue object that only
            // publishes gets a new channel and nothing more.
            if (consumerLost || Consumer != null)
            {
                QueueDeclare();
                SetupConsumer();
            }
        }

        private void TimerElapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                lock (SyncRoot)
                {
                    // There has been no message since last check, check that channel is there.
                    if (!messageHasBeenReceived && Consumer != null && ConsumerIsRunning)
                    {
                        // The consumer is recreated even if it is healthy but simply saw no
                        // traffic during the interval.
                        RemoveConsumer();
                        if (this is PubSubQueue)
                        {
                            // Only PubSubQueue declares its queue again here; other queues keep
                            // the existing declaration on the same channel.
                            QueueDeclare();
                        }

                        SetupConsumer();
                    }
                    messageHasBeenReceived = false;
                }
            }
            catch (Exception)
            {
            }
        }

        private void ResetDequeueCancelled()
        {
            lock (SyncRoot)
            {
                if (dequeueCanceled && !string.IsNullOrEmpty(correlationId))
                {
                    // Temporary drain the internal queue, we need to start receiving our responses
                    while (internalQueue.TryTake(out var delivery))
                    {
                        // n.b. Ack or Nack is never made here  Ack or Nack will be made by BaseQueue when receiving the
                        // deliveryeventargs via internalQueue. Here we remove irrelevant messages. This should not be necessary
                        // and in future it should be solved by adding a queue on RabbitMQ instead of draining the internal queue.
                        if (!AutoAck)
                        {
                            Channel.BasicNack(delivery.DeliveryTag, false, true);
                        }
                    }
                }

                // We need to start consuming again!
                dequeueCanceled = false;
            }
        }
        /// <summary>
        /// Gets the time for check rabbitmq connection from register
        /// </summary>        
        /// <returns>Time in milliseconds</returns>
        private int GetConsumerCheckInterval()
        {
            // Positive values up to 30 seconds are raised to 30000 ms; zero disables the check and
            // negative values pass through to the Timer constructor.
            int minValue = 30000;// 30 seconds

            int defaultValue;
            string registryValueName;

            if (this is PubSubQueue)
            {
                registryValueName = "RabbitMqPubSubConsumerCheckInterval";
                defaultValue = 300000; // Five minutes  for pub sub
            }
            else
            {
                registryValueName = "RabbitMqConsumerCheckInterval";
                defaultValue = 300000; // Five minutes
            }

            try
            {
                var key = Registry.LocalMachine.OpenSubKey(@"Software\Wow6432Node\Ascom Sweden\UAF");
                if (key == null)
                {
                    return defaultValue;
                }

                // The value must be stored as a string; a DWORD fails the cast and falls back to
                // the default.
                var value = (string)key.GetValue(registryValueName);
                int result = int.Parse(value, CultureInfo.InvariantCulture);
                if (result > 0 && result <= minValue)
                {
                    result = minValue;
                }
                return result;
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }
    }
}
