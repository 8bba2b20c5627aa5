// Stand-in for the central server's SignalR 2 publish/subscribe hub "PubSubHub" (DuplexServices/PubSubHub/signalr) on a loopback HttpListener, for tests; the real server is not available here.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PubSubHub
{
    /// <summary>
    /// Speaks the SignalR 2 protocol over the long-polling transport only (negotiate, connect, start, poll,
    /// reconnect, send, ping, abort); a client that tries another transport is refused and falls back to it.
    /// A "Publish" invocation is relayed as "pubSubNotify" to every open connection, the publisher's too: the
    /// clients keep their topic subscriptions themselves and drop the topics they did not subscribe to.
    /// Every ping interval the hub sends a ping notification from the hub's originator id, which the clients'
    /// watchdog waits for.
    /// </summary>
    public class PubSubHubStandIn : IDisposable
    {
        private const string HubName = "PubSubHub";
        private const string HubOriginatorId = "7287B956-6777-4A82-8234-9BC0D6595542";
        private const string PingTopic = "Ping requested 7434E411-49D2-4DA6-8459-6C3A00FF689C";
        private static readonly TimeSpan PollTimeout = TimeSpan.FromSeconds(20);

        private readonly HttpListener listener = new HttpListener();
        private readonly Dictionary<string, Connection> connections = new Dictionary<string, Connection>();
        private readonly Guid senderId = Guid.NewGuid();
        private readonly Timer pingTimer;

        /// <param name="baseAddress">Server root, e.g. https://127.0.0.1:port/ (the hub lives under DuplexServices/PubSubHub/signalr/).</param>
        /// <param name="pingInterval">Time between two pings.</param>
        public PubSubHubStandIn(string baseAddress, TimeSpan pingInterval)
        {
            listener.Prefixes.Add(baseAddress + "DuplexServices/PubSubHub/signalr/");
            listener.Start();
            Task.Run(Serve);
            pingTimer = new Timer(_ => Broadcast(new JObject
            {
                ["Topic"] = PingTopic,
                ["OriginatorId"] = HubOriginatorId,
                ["JsonContent"] = new JObject { ["SenderId"] = senderId, ["MessageId"] = Guid.NewGuid(), ["Topic"] = PingTopic }.ToString(Formatting.None)
            }), null, pingInterval, pingInterval);
        }

        /// <summary>
        /// Ends every open connection: its next poll answers with an error, and the hub forgets it.
        /// </summary>
        public void DropConnections()
        {
            lock (connections)
            {
                foreach (var connection in connections.Values)
                {
                    connection.Dropped = true;
                    connection.Arrived.TrySetResult(true);
                }
            }
        }

        public void Dispose()
        {
            pingTimer.Dispose();
            DropConnections();
            listener.Close();
        }

        private async Task Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = await listener.GetContextAsync(); }
                catch (Exception) { return; }

                // A poll waits for messages, so each request is answered on its own.
                _ = Task.Run(() => Answer(context));
            }
        }

        private async Task Answer(HttpListenerContext context)
        {
            var path = context.Request.Url.AbsolutePath;
            var body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
            var (status, answer) = await Handle(path.Substring(path.LastIndexOf('/') + 1), context.Request.QueryString, body);
            try
            {
                context.Response.StatusCode = status;
                if (answer != null)
                {
                    var bytes = Encoding.UTF8.GetBytes(answer as string ?? JsonConvert.SerializeObject(answer));
                    context.Response.ContentType = answer is string ? "text/plain" : "application/json";
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                }
                context.Response.Close();
            }
            catch (Exception)
            {
                // The client gave up the request (a stopped connection aborts its poll).
            }
        }

        private async Task<(int, object)> Handle(string command, NameValueCollection query, string body)
        {
            if (command == "negotiate")
            {
                var newToken = Guid.NewGuid().ToString("N");
                lock (connections)
                {
                    connections[newToken] = new Connection();
                }
                return (200, new
                {
                    Url = "/DuplexServices/PubSubHub/signalr",
                    ConnectionToken = newToken,
                    ConnectionId = Guid.NewGuid().ToString(),
                    ProtocolVersion = query["clientProtocol"],
                    DisconnectTimeout = 30.0,
                    TransportConnectTimeout = 5.0,
                    TryWebSockets = false
                });
            }
            if (command == "ping")
            {
                return (200, new { Response = "pong" });
            }
            if (query["transport"] != "longPolling")
            {
                return (400, "Only the long polling transport is served.");
            }

            var token = query["connectionToken"] ?? string.Empty;
            Connection connection;
            lock (connections)
            {
                if (command == "abort")
                {
                    // The client waits for its pending poll to end before it reports the connection stopped.
                    if (connections.TryGetValue(token, out connection))
                    {
                        connections.Remove(token);
                        connection.Arrived.TrySetResult(true);
                    }
                    return (200, null);
                }
                if (!connections.TryGetValue(token, out connection))
                {
                    return (400, "Unknown connection.");
                }
            }

            switch (command)
            {
                case "connect":
                    return (200, new JObject { ["C"] = connection.Cursor.ToString(), ["S"] = 1, ["M"] = new JArray() });
                case "start":
                    return (200, new { Response = "started" });
                case "poll":
                case "reconnect":
                    return (200, await Poll(token, connection));
                case "send":
                    return (200, Invoke(JObject.Parse(WebUtility.UrlDecode(body.Substring(body.IndexOf("data=", StringComparison.Ordinal) + 5)))));
                default:
                    return (404, "Not found.");
            }
        }

        /// <summary>
        /// Answers at once with the messages that wait for the connection, else with the first ones that
        /// arrive within the poll timeout.
        /// </summary>
        private async Task<object> Poll(string token, Connection connection)
        {
            Task arrived;
            lock (connections)
            {
                arrived = connection.Arrived.Task;
            }
            await Task.WhenAny(arrived, Task.Delay(PollTimeout));

            lock (connections)
            {
                if (connection.Dropped)
                {
                    connections.Remove(token);
                    return new { E = "The hub ended the connection." };
                }
                var messages = new JArray(connection.Pending);
                connection.Pending.Clear();
                connection.Cursor += messages.Count;
                connection.Arrived = Connection.NewSignal();
                return new JObject { ["C"] = connection.Cursor.ToString(), ["M"] = messages };
            }
        }

        private object Invoke(JObject invocation)
        {
            var arguments = invocation["A"] as JArray;
            if (string.Equals((string)invocation["H"], HubName, StringComparison.OrdinalIgnoreCase)
                && string.Equals((string)invocation["M"], "Publish", StringComparison.OrdinalIgnoreCase)
                && arguments?.Count == 1)
            {
                Broadcast(arguments[0]);
                return new { I = (string)invocation["I"] };
            }
            return new { I = (string)invocation["I"], E = $"Method '{invocation["M"]}' of hub '{invocation["H"]}' could not be resolved." };
        }

        private void Broadcast(JToken message)
        {
            lock (connections)
            {
                foreach (var connection in connections.Values)
                {
                    connection.Pending.Add(new JObject { ["H"] = HubName, ["M"] = "pubSubNotify", ["A"] = new JArray(message.DeepClone()) });
                    connection.Arrived.TrySetResult(true);
                }
            }
        }

        private sealed class Connection
        {
            public readonly List<JObject> Pending = new List<JObject>();
            public TaskCompletionSource<bool> Arrived = NewSignal();
            public int Cursor;
            public bool Dropped;

            public static TaskCompletionSource<bool> NewSignal() => new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
        }
    }
}
