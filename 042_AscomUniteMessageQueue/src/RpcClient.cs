/*
 * Request-reply client over the default exchange. Each call publishes the serialized payload to
 * the server's queue, with ReplyTo set to a private reply queue and a fresh correlation id, and
 * then awaits the reply through BaseQueue's Dequeue. The reply queue is created on the first call.
 * A cancelled or timed-out call deletes it, and the next call declares a new one. The public
 * overloads differ only in how the cancellation token and the message expiration are formed.
 */
using System;
using System.Globalization;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

using RabbitMQ.Client;

namespace Ascom.Unite.MessageQueue
{
    public class RpcClient : BaseQueue, IRpcClient
    {
        /// <summary>
        /// Name of the server's request queue, used as the routing key. QueueName holds the private
        /// reply queue instead.
        /// </summary>
        private string rpcQueue;

        public RpcClient(string queueName,
                         IMessageBusConnection connection,
                         ISerializer serializer)
                    : base(connection, serializer, enablePublisherConfirms: false, enableConsumerCheck: false)
        {
            // An empty exchange name selects the default exchange, which routes by queue name.
            this.ExchangeName = string.Empty;
            this.rpcQueue = queueName;
            this.AutoAck = true;
        }

        public async Task<ReceivedMessageResult<R>> Call<T, R>(T payload, int timeoutSeconds)
        {
            // The seconds value is used twice: as the cancellation timeout and as the request's
            // expiration. A 5 s call therefore gets Expiration "5000", and the broker drops the
            // request if it is not consumed by then.
            using (var cancellationTokenSource = new CancellationTokenSource(TimeSpan.FromSeconds(timeoutSeconds)))
            {
                return await this.Call<T, R>(payload, cancellationTokenSource.Token, timeoutSeconds);
            }
        }

        public async Task<ReceivedMessageResult<R>> Call<T, R>(
            T payload,
            int rpcTimeoutMilliSeconds,
            CancellationToken cancellationToken)
        {
            // The linked token fires when either the caller's token or the millisecond timeout
            // does. This overload sets no expiration on the message.
            using (var timoutSource = new CancellationTokenSource(rpcTimeoutMilliSeconds))
            {
                using (var combinedCancellationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken, timoutSource.Token))
                {
                    return await this.Call<T, R>(payload, combinedCancellationTokenSource.Token);
                }
            }
        }

        public async Task<ReceivedMessageResult<R>> Call<T, R>(T payload, CancellationToken cancellationToken)
        {
            return await this.Call<T, R>(payload, cancellationToken, 0);
        }

        protected override void QueueDeclare()
        {
            lock (this.SyncRoot)
            {
                // Declaring again replaces the old reply queue, which is deleted first so that its
                // consumer is removed.
                if (this.QueueDeclared)
                {
                    this.DeleteQueue();
                }

                // Non-durable, exclusive and auto-deleted. The name is the server queue name plus
                // a short GUID, for example "orders.<22 chars>".
                this.QueueName = this.Channel.QueueDeclare(Utils.GetUniqueName(this.rpcQueue), false, true, true, null).QueueName;
                this.QueueDeclared = true;
            }
        }

        private void DeleteQueue()
        {
            lock (this.SyncRoot)
            {
                // Deleting needs an open channel, so a new one is opened if the old one has
                // closed.
                if (!this.ChannelIsOpen)
                {
                    this.ChannelDeclare();
                }

                if (this.QueueDeclared)
                {
                    // The consumer is removed and the flag cleared before the delete, so the next
                    // Call declares a new queue.
                    this.RemoveConsumer();
                    this.QueueDeclared = false;
                    this.Channel.QueueDeleteNoWait(this.QueueName, false, false);
                }
            }
        }

        private async Task<ReceivedMessageResult<R>> Call<T, R>(T payload, CancellationToken cancellationToken, int timeToLive = 0)
        {
            if (!this.ChannelIsOpen)
            {
                this.ChannelDeclare();
            }

            if (!this.QueueDeclared)
            {
                this.QueueDeclare();
            }

            // A new id for every call is passed to Dequeue with the request, so the reply can be
            // matched to this request.
            var correlationId = Guid.NewGuid().ToString();
            var props = this.Channel.CreateBasicProperties();
            props.ReplyTo = this.QueueName;
            props.CorrelationId = correlationId;
            if (timeToLive != 0)
            {
                // Expiration is a millisecond string while timeToLive is in seconds, so 10 becomes
                // "10000".
                props.Expiration = (timeToLive * 1000).ToString(CultureInfo.InvariantCulture);
            }

            var serializedPayload = this.Serializer.Serialize(payload);
            var messageBytes = Encoding.UTF8.GetBytes(serializedPayload);
            Task<ReceivedMessageResult<R>> task;

            // We must have the call to dequeue and the call to Publish within the same lock
            // because otherwise dequeue could be issued on a Channel/Connection later than 
            // the publish happend which of course would not result in any messages received
            lock (this.SyncRoot)
            {
                task = this.Dequeue<R>(cancellationToken, correlationId);
                this.Channel.BasicPublish(this.ExchangeName, this.rpcQueue, props, messageBytes);
            }

            try
            {
                // ConfigureAwait(false) lets the continuation run on any thread instead of the
                // caller's context.
                return await task.ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
                // We should delete the queue if the operation has timed out,
                // otherwise messages can still be sent to our temporary rpc queue
                this.DeleteQueue();
                // Only cancellation triggers the cleanup; other exceptions reach the caller with
                // the queue left in place.
                throw;
            }
        }
    }
}
