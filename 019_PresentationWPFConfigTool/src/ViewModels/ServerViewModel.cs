using System;
using Prism.Mvvm;

namespace Presentation.WPF.ConfigTool.ViewModels
{
    /// <summary>
    /// A server the login can use: its display name, host address and port.
    /// </summary>
    public class ServerViewModel : BindableBase
    {
        private const int DefaultPort = 443;

        public string Name { get; set; }

        public string Address { get; set; }

        public int Port { get; set; }

        /// <summary>
        /// Reads "host", "host:port" or a URL such as "https://host:port/"; the name is the host.
        /// </summary>
        public static ServerViewModel FromUrlString(string url)
        {
            url = url.Trim();
            var uri = new Uri(url.Contains("://") ? url : "https://" + url);
            return new ServerViewModel { Name = uri.Host, Address = uri.Host, Port = uri.IsDefaultPort ? DefaultPort : uri.Port };
        }

        public static ServerViewModel FromNameAndUri(string name, string uri)
        {
            var server = FromUrlString(uri);
            server.Name = name;
            return server;
        }

        /// <summary>
        /// Servers are the same when address (ignoring case) and port match.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is ServerViewModel other && string.Equals(this.Address, other.Address, StringComparison.OrdinalIgnoreCase) && this.Port == other.Port;
        }

        public override int GetHashCode()
        {
            return (this.Address?.ToUpperInvariant().GetHashCode() ?? 0) ^ this.Port;
        }

        public override string ToString()
        {
            return this.Name;
        }
    }
}
