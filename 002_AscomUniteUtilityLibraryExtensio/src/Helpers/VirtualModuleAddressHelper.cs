/*
 * Two independent string checks decide whether a host names a virtual module, and
 * IsVirtualModuleHost accepts either form.
 */
using System;
using System.Net;
using System.Net.Sockets;

namespace Ascom.Unite.UtilityLibrary.Helpers
{
    /// <summary>
    /// Recognises the addresses of virtual modules: a host name "virtual-&lt;kind&gt;-&lt;counter&gt;" or the
    /// synthetic IPv4 address 1.0.&lt;kind&gt;.&lt;counter&gt; made from it.
    /// </summary>
    public static class VirtualModuleAddressHelper
    {
        private const string HostPrefix = "virtual-";

        public static bool IsVirtualModuleHost(string host)
        {
            return IsVirtualModuleIp(host) || IsVirtualModuleHostAddress(host);
        }

        public static bool IsVirtualModuleIp(string host)
        {
            IPAddress address;
            // An empty string fails to parse, so a null host returns false before StartsWith is
            // reached.
            return IPAddress.TryParse(host ?? string.Empty, out address)
                   && address.AddressFamily == AddressFamily.InterNetwork
                   && host.StartsWith("1.0.", StringComparison.Ordinal);
        }

        public static bool IsVirtualModuleHostAddress(string host)
        {
            // Only the prefix (ignoring case) and the count of dash-separated parts are checked:
            // "virtual-nurse-3" passes, while "virtual-x" and "virtual-a-b-c" do not.
            return host != null
                   && host.StartsWith(HostPrefix, StringComparison.OrdinalIgnoreCase)
                   && host.Split('-').Length == 3;
        }
    }
}
