// Stand-in for the web API's token service (POST Services.WebApi/api/v2/Sts/Login and /RefreshToken) on a loopback HttpListener, for tests; the real server is not available here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace TokenService
{
    /// <summary>
    /// Signs in the users it is given, issues random tokens with <see cref="TokenLifetime"/> and swaps a
    /// known, unexpired token of a user it still has for a new one on refresh.
    /// </summary>
    public class TokenServiceStandIn : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly Dictionary<string, (string UserName, DateTime Expires)> tokens = new Dictionary<string, (string, DateTime)>();

        /// <param name="baseAddress">Server root, e.g. https://127.0.0.1:port/ (the service lives under Services.WebApi/).</param>
        public TokenServiceStandIn(string baseAddress)
        {
            listener.Prefixes.Add(baseAddress + "Services.WebApi/");
            listener.Start();
            Task.Run(Serve);
        }

        /// <summary>User name → password that Login accepts.</summary>
        public Dictionary<string, string> Users { get; } = new Dictionary<string, string>();

        /// <summary>Lifetime of the tokens issued from now on.</summary>
        public TimeSpan TokenLifetime { get; set; } = TimeSpan.FromHours(1);

        /// <summary>Tokens that were swapped by RefreshToken, in order.</summary>
        public List<string> Refreshed { get; } = new List<string>();

        public void Dispose() => listener.Close();

        private async Task Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = await listener.GetContextAsync(); }
                catch (Exception) { return; }

                string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                int status = 200;
                object answer;
                lock (tokens)
                {
                    switch (context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath)
                    {
                        case "POST /Services.WebApi/api/v2/Sts/Login":
                            var credentials = JObject.Parse(body);
                            var userName = (string)credentials["UserName"];
                            answer = userName != null && Users.TryGetValue(userName, out var password) && password == (string)credentials["Password"]
                                ? Issue(userName)
                                : new { Authenticated = false };
                            break;
                        case "POST /Services.WebApi/api/v2/Sts/RefreshToken":
                            var token = JsonConvert.DeserializeObject<string>(body) ?? string.Empty;
                            if (tokens.TryGetValue(token, out var holder) && holder.Expires > DateTime.UtcNow && Users.ContainsKey(holder.UserName))
                            {
                                tokens.Remove(token);
                                Refreshed.Add(token);
                                answer = Issue(holder.UserName);
                            }
                            else
                            {
                                status = 401;
                                answer = new { Authenticated = false };
                            }
                            break;
                        default:
                            status = 404;
                            answer = new { Message = "Not found" };
                            break;
                    }
                }

                var bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(answer));
                context.Response.StatusCode = status;
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        private object Issue(string userName)
        {
            var jwt = Convert.ToBase64String(Guid.NewGuid().ToByteArray()) + "." + Convert.ToBase64String(Guid.NewGuid().ToByteArray());
            var expires = DateTime.UtcNow + TokenLifetime;
            tokens[jwt] = (userName, expires);
            return new { Authenticated = true, Jwt = jwt, Expires = expires, UserName = userName, OriginatorId = "user:" + userName };
        }
    }
}
