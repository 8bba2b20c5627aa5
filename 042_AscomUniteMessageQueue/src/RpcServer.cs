/*
 * Serves request-reply calls from one named queue. A background task opens a channel, declares the
 * queue with a prefetch of one and registers a consumer, retrying every 10 seconds until it
 * succeeds or is cancelled. Each delivery is deserialized and handed to the handler. The
 * serialized result is published to the request's ReplyTo queue with its correlation id, and the
 * request is then acknowledged. When the connection reports that it has reopened, the channel is
 * dropped and the listener starts again with a fresh token. An optional timer re-registers the
 * consumer after any interval in which no message arrived.
 */
using System;
using System.Globalization;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using Microsoft.Win32;
using RabbitMQ.Client;
using RabbitMQ.Client.Events;

namespace Ascom.Unite.MessageQueue
{
    public class RpcServer<T, R> : IDisposable
    {
        private readonly ISerializer serializer;
        /// <summary>
        /// Passed as autoDelete when the queue is declared; true removes the queue once its last
        /// consumer cancels.
        /// </summary>
        private readonly bool autoDeleteQueue;
        /// <summary>
        /// Null when consumer checking is disabled or the interval is 0, which is why Dispose uses
        /// a null-conditional call.
        /// </summary>
        private readonly System.Timers.Timer timer;
        /// <summary>
        /// Stops the listener's retry loop and is handed to each handler call. A new source
        /// replaces it after every reconnect.
        /// </summary>
        private CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
        private readonly object syncRoot = new object();
        private bool disposed;
        private Func<T, CancellationToken, Task<R>> funcAsync;
        /// <summary>
        /// Set on each delivery and cleared on every timer tick. A tick that finds it still false
        /// re-registers the consumer.
        /// </summary>
        private bool messageHasBeenReceived;

        public event EventHandler<Exception> ConnectionException;

        public event EventHandler<Exception> ConsumerReceivedException;

        public event EventHandler<ConsumerEventArgs> ConsumerRegistered;

        public event EventHandler<ConsumerEventArgs> ConsumerCancelled;

        public event EventHandler<ShutdownEventArgs> ConsumerShutdown;

        /// <summary>
        /// Wraps the synchronous function in an already completed task and ignores the token. An
        /// exception from func is caught in HandleConsumerReceived, the same as one from an async
        /// handler.
        /// </summary>
        public RpcServer(string queueName,
                         IMessageBusConnection connection,
                         ISerializer serializer,
                         Func<T, R> func,
                         bool autoDeleteQueue = false,
                         bool enableConsumerCheck = true)
             : this(
                   queueName,
                   connection,
                   serializer,
                   (a, cancellationToken) => Task.FromResult(func(a)),
                   autoDeleteQueue,
                   enableConsumerCheck)
        {
        }

        public RpcServer(string queueName,
                         IMessageBusConnection connection,
                         ISerializer serializer,
                         Func<T, CancellationToken, Task<R>> funcAsync,
                         bool autoDeleteQueue = false,
                         bool enableConsumerCheck = true)
        {
            this.QueueName = queueName;
            this.MessageBusConnection = connection;
            // Removed again in Dispose. Every reopen of the connection rebuilds the listener.
            connection.ConnectionReopened += this.HandleConnectionReopened;

            this.serializer = serializer;
            this.funcAsync = funcAsync;

            this.autoDeleteQueue = autoDeleteQueue;

            // Returns at once. The queue and consumer are set up on a background task, so they may
            // not exist yet when the constructor finishes.
            this.CreateListener();

            var interval = this.GetConsumerCheckInterval();

            // The interval is in milliseconds. A registry value of 0 turns the check off even when
            // enableConsumerCheck is true.
            if (enableConsumerCheck && interval != 0)
            {
                this.timer = new System.Timers.Timer(interval);
                this.timer.Elapsed += new ElapsedEventHandler(this.TimerElapsed);
                this.timer.Start();
            }
        }

        public string QueueName { get; }

        private IModel Channel { get; set; }

        private EventingBasicConsumer Consumer { get; set; }

        private IMessageBusConnection MessageBusConnection { get; }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (this.disposed)
            {
                return;
            }

            // The timer is disposed whether or not disposing is true, so no later tick
            // re-registers a consumer.
            this.timer?.Dispose();
            if (disposing)
            {
                // Cancelling first stops a listener loop that is still retrying and signals
                // running handlers through their token.
                this.cancellationTokenSource.Cancel();
                this.MessageBusConnection.ConnectionReopened -= this.HandleConnectionReopened;

                // Teardown errors are swallowed because the channel may already have closed with
                // the connection.
                try
                {
                    this.RemoveConsumer();
                    this.Channel?.Dispose();
                }
                catch (Exception)
                {
                    // Ignore
                }

                this.cancellationTokenSource.Dispose();
            }

            this.disposed = true;
        }

        private void CreateListener()
        {
            Task.Run(
                () =>
                {
                    // The loop ends once setup succeeds or the token is cancelled.
                    while (!this.cancellationTokenSource.IsCancellationRequested)
                    {
                        try
                        {
                            this.Channel = this.MessageBusConnection.Connection.CreateModel();
                            this.Channel.QueueDeclare(this.QueueName, false, false, this.autoDeleteQueue, null);
                            // Prefetch of one: the broker delivers the next request only after the
                            // current one has been acked or nacked.
                            this.Channel.BasicQos(0, 1, false);

                            this.SetupConsumer();
                        }
                        catch (Exception e)
                        {
                            this.ConnectionException?.Invoke(this, e);
                            // Waits up to 10 s before the next attempt. Cancellation releases the
                            // wait at once, and the loop then exits.
                            this.cancellationTokenSource.Token.WaitHandle.WaitOne(10000);
                            continue;
                        }

                        break;
                    }
                },
                this.cancellationTokenSource.Token);
        }

        private void SetupConsumer()
        {
            lock (this.syncRoot)
            {
                // The previous consumer is detached and cancelled first, so a re-registration by
                // the timer never leaves two consumers on the channel.
                this.RemoveConsumer();

                this.Consumer = new EventingBasicConsumer(this.Channel);

                this.Consumer.Shutdown += new EventHandler<ShutdownEventArgs>(this.HandleConsumerShutdown);
                this.Consumer.ConsumerCancelled += new EventHandler<ConsumerEventArgs>(this.HandleConsumerCancelled);
                this.Consumer.Registered += new EventHandler<ConsumerEventArgs>(this.HandleConsumerRegistered);
                this.Consumer.Received += new EventHandler<BasicDeliverEventArgs>(this.HandleConsumerReceived);

                // autoAck is false, so each request stays unacknowledged until
                // HandleConsumerReceived acks or nacks it.
                this.Channel.BasicConsume(this.QueueName, false, this.Consumer);
            }
        }

        private void RemoveConsumer()
        {
            lock (this.syncRoot)
            {
                if (this.Consumer != null)
                {
                    // Removing through a new delegate instance works because delegates compare
                    // equal by target and method.
                    this.Consumer.Shutdown -= new EventHandler<ShutdownEventArgs>(this.HandleConsumerShutdown);
                    this.Consumer.ConsumerCancelled -= new EventHandler<ConsumerEventArgs>(this.HandleConsumerCancelled);
                    this.Consumer.Registered -= new EventHandler<ConsumerEventArgs>(this.HandleConsumerRegistered);
                    this.Consumer.Received -= new EventHandler<BasicDeliverEventArgs>(this.HandleConsumerReceived);

                    ConsumerHelper.SaferBasicCancel(this.Consumer);
                    this.Consumer = null;
                }
            }
        }

        /// <summary>
        /// An async void handler must not let exceptions escape, so both stages catch everything
        /// and report through ConsumerReceivedException.
        /// </summary>
        private async void HandleConsumerReceived(object sender, BasicDeliverEventArgs ea)
        {
            R response = default;
            this.messageHasBeenReceived = true;

            var props = ea.BasicProperties;
            var replyProps = this.Channel.CreateBasicProperties();
            // Copying the correlation id lets the client match this reply to its request.
            replyProps.CorrelationId = props.CorrelationId;

            try
            {
                // A request without a reply queue or correlation id is rejected and gets no reply,
                // because the return skips the publish below.
                if (this.NackIfReplyQueueOrCorrelationIdAreNotSet(ea, props.ReplyTo, replyProps.CorrelationId))
                {
                    return;
                }

                var message = Encoding.UTF8.GetString(ea.Body);
                var request = this.serializer.Deserialize<T>(message);
                // The handler gets the server's token, so Dispose or a reconnect cancels it.
                response = await this.funcAsync(request, this.cancellationTokenSource.Token);
            }
            catch (Exception ex)
            {
                // After a failure the response keeps its default value, and that default is still
                // sent as the reply.
                this.ConsumerReceivedException?.Invoke(this, ex);
            }

            try
            {
                var messageAsJson = this.serializer.Serialize(response);
                var messageAsBytes = Encoding.UTF8.GetBytes(messageAsJson);
                // The default exchange routes straight to the queue named in ReplyTo.
                this.Channel.BasicPublish(string.Empty, props.ReplyTo, replyProps, messageAsBytes);

                // The ack comes only after the reply is published, so a failed publish leaves the
                // request unacknowledged.
                this.Channel.BasicAck(ea.DeliveryTag, false);
            }
            catch (Exception ex)
            {
                this.ConsumerReceivedException?.Invoke(this, ex);
            }
        }

        private void HandleConnectionReopened(object sender, EventArgs eventArgs)
        {
            if (this.disposed)
            {
                return;
            }

            try
            {
                // Closes and disposes the old channel, and cancels the old token so that a loop
                // still retrying on it stops.
                if (this.Channel != null && this.Channel.IsOpen)
                {
                    this.Channel.Close();
                }

                this.Channel?.Dispose();
                this.cancellationTokenSource.Cancel();
            }
            catch (Exception)
            {
                // Ignore
            }

            // A cancelled source cannot be reset, so the new listener gets a fresh one.
            this.cancellationTokenSource = new CancellationTokenSource();
            this.CreateListener();
        }

        private void HandleConsumerShutdown(object sender, ShutdownEventArgs ea)
        {
            this.ConsumerShutdown?.Invoke(this, ea);
        }

        private void HandleConsumerCancelled(object sender, ConsumerEventArgs ea)
        {
            this.ConsumerCancelled?.Invoke(this, ea);
        }

        private void HandleConsumerRegistered(object sender, ConsumerEventArgs ea)
        {
            this.ConsumerRegistered?.Invoke(this, ea);
        }

        private bool NackIfReplyQueueOrCorrelationIdAreNotSet(BasicDeliverEventArgs ea, string replyTo, string correlationId)
        {
            // Either value being null or empty is enough to reject the request.
            bool nacked = string.IsNullOrEmpty(replyTo) || string.IsNullOrEmpty(correlationId);
            if (nacked)
            {
                // multiple false rejects only this delivery, and requeue false keeps it from being
                // delivered again.
                this.Channel.BasicNack(ea.DeliveryTag, false, false);
            }

            return nacked;
        }

        private void TimerElapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                if (this.Channel != null && this.Channel.IsOpen)
                {
                    // Re-registers only when a consumer exists and nothing has arrived since the
                    // previous tick. For example, with a 300000 ms interval, five quiet minutes
                    // trigger one re-registration.
                    if (!this.messageHasBeenReceived && this.Consumer != null)
                    {
                        this.SetupConsumer();
                    }

                    // Reset on every tick while the channel is open, so each interval is judged on
                    // its own.
                    this.messageHasBeenReceived = false;
                }
            }
            catch (Exception)
            {
                // Ignore
            }
        }

        private int GetConsumerCheckInterval()
        {
            // Default value
            var defaultValue = 300000; // 5 min

            // Minimum value
            var minimum = 30000; // 0.5 min

            var consumerCheckIntervalName = "RabbitMqConsumerCheckInterval";

            // A fixed key under HKLM. If the key is missing, the default of 300000 ms applies.
            var baseRegistryKey = Registry.LocalMachine.OpenSubKey("Software\\Wow6432Node\\Ascom Sweden\\UAF");
            if (baseRegistryKey == null)
            {
                return defaultValue;
            }

            try
            {
                // A missing value makes int.Parse throw and a non-string value makes the cast
                // throw; both fall back to the default.
                var consumerCheckInterval = (string)baseRegistryKey.GetValue(consumerCheckIntervalName);
                var parsedConsumerCheckInterval = int.Parse(consumerCheckInterval, CultureInfo.InvariantCulture);
                // Positive values up to 30000 are raised to 30000, so "10000" gives 30000 while
                // "60000" stays. A value of 0 passes through and turns the timer off.
                if (parsedConsumerCheckInterval > 0 && parsedConsumerCheckInterval <= minimum)
                {
                    parsedConsumerCheckInterval = minimum;
                }

                return parsedConsumerCheckInterval;
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }
    }
}
