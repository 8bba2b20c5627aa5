/*
 * Integration tests for the message-queue library against a live broker: work queues, topic
 * routing between publish-subscribe queues, RPC round trips (single, parallel, timed out), sending
 * through a lookup file, and behaviour around reconnects and disposal. Queues and exchanges get
 * per-test names from Unique so runs do not collide, and most tests remove what they declared.
 * StartUpperCaseServer is the common responder whose replies the RPC tests check. xUnit builds one
 * instance per test, so each test gets its own connection and Dispose closes it.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Ascom.Unite.MessageQueue;
using Microsoft.Win32;
using Xunit;

namespace Part042.Tests
{
    /// <summary>
    /// Runs against a real RabbitMQ broker on localhost:5672 (guest/guest), started by .ci/run.
    /// </summary>
    public class MessageQueueTests : IDisposable
    {
        /// <summary>
        /// Shared by every queue, client and server in a test; tests that must drop a connection
        /// open a separate MessageBusConnection instead.
        /// </summary>
        private readonly MessageBusConnection connection = new MessageBusConnection();
        private readonly DefaultSerializer serializer = new DefaultSerializer();

        public void Dispose() => connection.Dispose();

        private static string Unique(string name) => Utils.GetUniqueName("part042." + name);

        private RpcServer<string, string> StartUpperCaseServer(string queue)
        {
            // Declared first so a request published before the server listens is kept, not dropped.
            using (var channel = connection.Connection.CreateModel())
            {
                // Non-durable, non-exclusive and auto-delete (the RabbitMQ client's argument
                // order), so the broker removes the queue once its last consumer leaves and no
                // test deletes it.
                channel.QueueDeclare(queue, false, false, true, null);
            }

            // The handler upper-cases each request, so a reply of "PING" for "ping" shows the
            // server, not some other consumer, answered.
            return new RpcServer<string, string>(queue, connection, serializer, s => s.ToUpperInvariant(), autoDeleteQueue: true, enableConsumerCheck: false);
        }

        [Fact(Timeout = 30000)]
        public async Task WorkQueue_EnqueuedMessageIsDequeuedAndAcknowledged()
        {
            var name = Unique("work");
            using (var queue = new WorkQueue(name, connection))
            {
                queue.Enqueue("job 1");
                // MessageCount returns an unsigned count, hence 1u.
                Assert.Equal(1u, queue.MessageCount());

                var result = await queue.Dequeue<string>(CancellationToken.None, 5000);
                Assert.True(result.HasValue);
                Assert.Equal("job 1", result.Value.Result);
                // Without this acknowledgement the broker would requeue the message when the
                // channel closes, and the empty dequeue below would fail.
                queue.Ack(result.Value.DeliveryTag);
            }

            // An acknowledged message is not redelivered once its channel is closed.
            using (var queue = new WorkQueue(name, connection))
            {
                // A fresh WorkQueue over the same name; an empty result within the short wait
                // shows nothing was requeued.
                var again = await queue.Dequeue<string>(CancellationToken.None, 500);
                Assert.False(again.HasValue);
                queue.DeleteQueue();
            }
        }

        [Fact]
        public void RpcServer_StartsWhenTheCheckIntervalIsStoredAsANumber()
        {
            using (var key = Registry.LocalMachine.CreateSubKey(@"Software\Wow6432Node\Ascom Sweden\UAF"))
            {
                // Stored as a DWORD number rather than a string; the test passes if the server can
                // be built and disposed without throwing.
                key.SetValue("RabbitMqConsumerCheckInterval", 60000, RegistryValueKind.DWord);
                try
                {
                    StartUpperCaseServer(Unique("dword")).Dispose();
                }
                finally
                {
                    // Removed in finally so later tests and runs read no leftover setting.
                    key.DeleteValue("RabbitMqConsumerCheckInterval");
                }
            }
        }

        [Fact]
        public void WorkQueue_DeletedQueueIsDeclaredAgainOnTheNextEnqueue()
        {
            using (var queue = new WorkQueue(Unique("redeclared"), connection))
            {
                queue.Enqueue("job 1");
                queue.DeleteQueue();

                // Enqueue must declare the queue again after DeleteQueue; a count of 1 also shows
                // job 1 went with the deleted queue.
                queue.Enqueue("job 2");
                Assert.Equal(1u, queue.MessageCount());
                queue.DeleteQueue();
            }
        }

        [Fact(Timeout = 30000)]
        public async Task PubSubQueue_ReceivesSubscribedTopicOnly()
        {
            var exchange = Unique("exchange");
            using (var subscriber = new PubSubQueue(exchange, connection, serializer, new[] { "alarm.raised" }))
            using (var publisher = new PubSubQueue(exchange, connection, serializer))
            {
                // Started before publishing and awaited later, so the subscriber is already
                // waiting when the messages arrive.
                var first = subscriber.Dequeue<string>(CancellationToken.None, 5000);
                publisher.Enqueue("not for us", "alarm.cleared");
                publisher.Enqueue("for us", "alarm.raised");

                Assert.Equal("for us", (await first).Value.Result);
                // An empty second dequeue shows the alarm.cleared message was never routed to this
                // subscriber.
                Assert.False((await subscriber.Dequeue<string>(CancellationToken.None, 500)).HasValue);
                publisher.DeleteExchange();
            }
        }

        [Fact(Timeout = 30000)]
        public async Task RpcClient_CallIsAnsweredByRpcServer()
        {
            var queue = Unique("rpc");
            using (StartUpperCaseServer(queue))
            using (var client = new RpcClient(queue, connection, serializer))
            {
                // The timeout argument is in seconds, as the timed-out test below relies on.
                var result = await client.Call<string, string>("ping", 10);
                Assert.True(result.HasValue);
                Assert.Equal("PING", result.Value.Result);
            }
        }

        [Fact(Timeout = 30000)]
        public async Task ParallelRpcClient_AnswersSeveralCalls()
        {
            var queue = Unique("parallel");
            using (StartUpperCaseServer(queue))
            using (var client = new ParallelRpcClient(queue, connection, serializer, 3))
            {
                // Five calls run at once against one client; Task.WhenAll keeps their order, so
                // results are compared to requests position by position.
                var requests = Enumerable.Range(0, 5).Select(i => "call " + i).ToArray();
                var results = await Task.WhenAll(requests.Select(r => client.Call<string, string>(r, 10)));
                Assert.Equal(requests.Select(r => r.ToUpperInvariant()), results.Select(r => r.Value.Result));
            }
        }

        [Fact(Timeout = 30000)]
        public async Task RabbitSender_SendsToServiceThroughLookupFile()
        {
            var exchange = Unique("sender");
            var file = Path.GetTempFileName();
            // Two rows for AlarmService on one exchange; the receiver binds only to alarm, so
            // receiving "alarm 7" shows the row naming Alarm was chosen over the one with an empty
            // second field.
            File.WriteAllLines(file, new[] { $"AlarmService,,{exchange},general", $"AlarmService,Alarm,{exchange},alarm" });
            try
            {
                using (var receiver = new PubSubQueue(exchange, connection, serializer, new[] { "alarm" }))
                using (var sender = new RabbitSender(connection, serializer, file))
                {
                    var received = receiver.Dequeue<string>(CancellationToken.None, 5000);
                    Assert.True(sender.SendToService("alarm 7", "AlarmService", "Alarm"));
                    // A service absent from the file yields false rather than an exception.
                    Assert.False(sender.SendToService("lost", "UnknownService"));

                    Assert.Equal("alarm 7", (await received).Value.Result);
                    receiver.DeleteExchange();
                }
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact(Timeout = 30000)]
        public async Task RpcClient_TimedOutCallThrowsAndClientStillWorksAfterwards()
        {
            var queue = Unique("timeout");
            using (var client = new RpcClient(queue, connection, serializer))
            {
                // No server listens yet: the reply dequeue is cancelled after 1 s.
                await Assert.ThrowsAnyAsync<OperationCanceledException>(() => client.Call<string, string>("ping", 1));

                using (StartUpperCaseServer(queue))
                {
                    // The same client must still answer after a call that was cancelled.
                    Assert.Equal("PONG", (await client.Call<string, string>("pong", 10)).Value.Result);
                }
            }
        }

        [Fact(Timeout = 30000)]
        public async Task DisposedConnection_StaysClosed()
        {
            // A separate connection, so disposing it leaves the test's shared connection alone.
            var bus = new MessageBusConnection("localhost", 5672, "guest", "guest", "/", true, extendedReconnectionInterval: 1);
            var reopened = false;
            bus.ConnectionReopened += (sender, e) => reopened = true;
            bus.Dispose();

            // The keep-alive loop looks every second and reconnects one second later.
            await Task.Delay(3500);
            Assert.False(bus.Connection.IsOpen);
            Assert.False(reopened);
        }

        [Fact(Timeout = 30000)]
        public async Task DisposedRpcServer_StaysGoneAfterReconnect()
        {
            var queue = Unique("replaced");
            using (var channel = connection.Connection.CreateModel())
            {
                // Declared as neither auto-delete nor exclusive on the shared connection, so the
                // queue survives the servers' disposal and the dropped connection; it is deleted
                // at the end.
                channel.QueueDeclare(queue, false, false, false, null);
            }

            using (var bus = new MessageBusConnection("localhost", 5672, "guest", "guest", "/", true, extendedReconnectionInterval: 1))
            using (var client = new RpcClient(queue, connection, serializer))
            {
                var reopened = new SemaphoreSlim(0);
                bus.ConnectionReopened += (sender, e) => reopened.Release();
                var replaced = new RpcServer<string, string>(queue, bus, serializer, s => "old", enableConsumerCheck: false);
                await Task.Delay(500);
                // After this disposal only the "new" server should consume; a reconnect that
                // revived the old listener would answer "old" to some calls.
                replaced.Dispose();
                using (new RpcServer<string, string>(queue, bus, serializer, s => "new", enableConsumerCheck: false))
                {
                    // The listeners are made in the background; both are up before the connection drops.
                    await Task.Delay(500);
                    bus.Connection.Close();
                    // SemaphoreSlim.WaitAsync takes milliseconds here, so the reconnect has up to
                    // 10 s to be reported.
                    Assert.True(await reopened.WaitAsync(10000));
                    // Four calls, so that a revived "old" consumer would be likely to receive at
                    // least one of them.
                    for (var i = 0; i < 4; i++)
                    {
                        Assert.Equal("new", (await client.Call<string, string>("call " + i, 10)).Value.Result);
                    }
                }
            }

            using (var channel = connection.Connection.CreateModel())
            {
                // Deleted explicitly, since this queue was not declared auto-delete.
                channel.QueueDelete(queue, false, false);
            }
        }
    }
}
