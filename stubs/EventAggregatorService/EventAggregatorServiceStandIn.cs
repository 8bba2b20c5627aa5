// Stand-in for the event aggregator service's REST API (EventAggregator/api/Client, api/GlobalSettings and api/Unite) on a loopback HttpListener, for tests; the real server is not available here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace EventAggregatorService
{
    /// <summary>
    /// Keeps the clients and global settings it is sent and answers from them. A client update must carry
    /// the client's current Timestamp, else it is refused as a concurrent update (500, ErrorType 2).
    /// The activation check finds no version unsupported. Requests without a bearer token get 401.
    /// </summary>
    public class EventAggregatorServiceStandIn : IDisposable
    {
        private const int UpdateConflict = 2;

        private readonly HttpListener listener = new HttpListener();
        private readonly Dictionary<Guid, JObject> clients = new Dictionary<Guid, JObject>();
        private JToken globalSettings = new JObject();

        /// <param name="baseAddress">Server root, e.g. https://127.0.0.1:port/ (the service lives under EventAggregator/).</param>
        public EventAggregatorServiceStandIn(string baseAddress)
        {
            listener.Prefixes.Add(baseAddress + "EventAggregator/");
            listener.Start();
            Task.Run(Serve);
        }

        /// <summary>Users that api/Unite/User/{id} answers with, by id.</summary>
        public Dictionary<int, object> Users { get; } = new Dictionary<int, object>();

        /// <summary>Locations that api/Unite/Location/{id} answers with, by id.</summary>
        public Dictionary<int, object> Locations { get; } = new Dictionary<int, object>();

        /// <summary>Authorization header of each request, in order.</summary>
        public List<string> Authorizations { get; } = new List<string>();

        public void Dispose() => listener.Close();

        private async Task Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = await listener.GetContextAsync(); }
                catch (Exception) { return; }

                var request = context.Request;
                string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
                (int Status, object Answer) result;
                lock (clients)
                {
                    Authorizations.Add(request.Headers["Authorization"]);
                    result = request.Headers["Authorization"]?.StartsWith("Bearer ") == true
                        ? Handle(request.HttpMethod, request.Url.AbsolutePath.Substring("/EventAggregator/api/".Length), request.QueryString, body)
                        : (401, null);
                }

                context.Response.StatusCode = result.Status;
                if (result.Answer != null)
                {
                    var bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(result.Answer));
                    context.Response.ContentType = "application/json";
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                }
                context.Response.Close();
            }
        }

        private (int, object) Handle(string method, string path, System.Collections.Specialized.NameValueCollection query, string body)
        {
            var parts = path.Split('/');
            switch (method + " " + parts[0])
            {
                case "GET GlobalSettings":
                    return (200, globalSettings);
                case "POST GlobalSettings":
                    globalSettings = JToken.Parse(body);
                    return (200, null);
                case "GET Client" when parts.Length == 1:
                    return (200, clients.Values.ToList());
                case "POST Client" when parts.Length == 2 && parts[1] == "SetAllowDispatcherMode":
                    if (!clients.TryGetValue(Guid.Parse(query["clientId"]), out var allowed))
                    {
                        return (404, new { Message = "Client not found" });
                    }
                    allowed["IsDispatchClient"] = bool.Parse(query["isAllowed"]);
                    return (200, null);
                case "PUT Client" when parts.Length == 2 && parts[1] == "CheckIfEventViewClientIsActivated":
                    if (!clients.TryGetValue(Guid.Parse(query["clientId"]), out var checkedClient))
                    {
                        return (200, new { IdNotFound = true });
                    }
                    return (200, new
                    {
                        Activated = (bool?)checkedClient["Activated"] ?? false,
                        IsAutomatic = (bool?)checkedClient["IsAutomatic"] ?? false,
                        Username = (string)checkedClient["Username"],
                        Password = (string)checkedClient["Password"]
                    });
                case "GET Client" when parts.Length == 3 && parts[1] == "SettingsByUsername":
                    var username = Uri.UnescapeDataString(parts[2]);
                    var owner = clients.Values.FirstOrDefault(client => (string)client["Username"] == username);
                    return owner != null ? (200, owner["Settings"]) : (404, new { Message = "No client of user " + username });
                case "GET Unite" when parts.Length == 3 && parts[1] == "User" && int.TryParse(parts[2], out var userId):
                    return Users.TryGetValue(userId, out var user) ? (200, user) : (404, new { Message = "User not found" });
                case "GET Unite" when parts.Length == 3 && parts[1] == "Location" && int.TryParse(parts[2], out var locationId):
                    return Locations.TryGetValue(locationId, out var location) ? (200, location) : (404, new { Message = "Location not found" });
                case "POST Client" when parts.Length == 1:
                    var id = Guid.TryParse(query["clientId"], out var given) ? given : Guid.NewGuid();
                    clients[id] = new JObject
                    {
                        ["ClientId"] = id,
                        ["Description"] = query["clientDescription"],
                        ["Version"] = query["clientVersion"],
                        ["MinimumSupportedServerVersion"] = query["minimumSupportedServerVersion"],
                        ["Timestamp"] = NewTimestamp()
                    };
                    return (200, id);
                case "PUT Client" when parts.Length == 1:
                    var client = JObject.Parse(body);
                    if (!clients.TryGetValue((Guid)client["ClientId"], out var stored))
                    {
                        return (404, new { Message = "Client not found" });
                    }
                    if ((string)client["Timestamp"] != (string)stored["Timestamp"])
                    {
                        return (500, new { Message = "The client was changed by someone else.", ErrorType = UpdateConflict, Data = new Dictionary<string, string>() });
                    }
                    client["Timestamp"] = NewTimestamp();
                    clients[(Guid)client["ClientId"]] = client;
                    return (200, client);
                case "GET Client" when parts.Length == 2 && Guid.TryParse(parts[1], out var getId):
                    return clients.TryGetValue(getId, out var found) ? (200, found) : (404, new { Message = "Client not found" });
                case "DELETE Client" when parts.Length == 2 && Guid.TryParse(parts[1], out var deleteId):
                    return clients.Remove(deleteId) ? (200, null) : (404, new { Message = "Client not found" });
                default:
                    return (404, new { Message = "Not found" });
            }
        }

        private static string NewTimestamp() => Convert.ToBase64String(Guid.NewGuid().ToByteArray(), 0, 8);
    }
}
