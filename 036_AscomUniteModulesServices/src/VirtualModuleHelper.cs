/*
 * Decides whether a module is virtual and derives its module kind and IP address from its URI
 * host. GetModuleKindAndIpFromUri is the shared path for the public checks, and a null result from
 * it means the host is not a virtual one. Hosts that VirtualModuleAddressHelper accepts as virtual
 * IPs take their kind from the third octet. Hosts that it accepts as virtual host names take their
 * kind and instance counter from hyphen-separated segments.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.UtilityLibrary.Helpers;

namespace Ascom.Unite.Modules.Services
{
    public static class VirtualModuleHelper
    {
        public static bool IsModuleVirtual(ModuleDataContract module)
        {
            if (module.Kind == ModuleTypeDataContract.Virtual)
                return true;
            if (module.Uri == null)
                throw new ArgumentNullException("Uri");
            // A module whose Kind is not Virtual still counts as virtual when its URI host parses
            // into a kind and IP.
            return (GetModuleKindAndIpFromUri(module.Uri) != null);
        }

        private static ModuleTypeDataContract GetFakeModuleTypeFromIp(string ip)
        {
            if (String.IsNullOrEmpty(ip))
                throw new ArgumentNullException("ip", "Cannot detect if module is virtual or real when IP address is not set!");

            var ipSegments = ip.Split('.');
            var ipAddressType = ipSegments[2];

            return (ModuleTypeDataContract)int.Parse(ipAddressType);
        }

        public static ModuleTypeDataContract GetVirtualModuleType(ModuleDataContract module)
        {
            // An explicit Kind wins; otherwise the kind comes from the URI host, with NotSet when
            // the host is not virtual.
            return module.Kind != ModuleTypeDataContract.NotSet
                ? module.Kind
                : GetModuleKindAndIpFromUri(module.Uri)?.Kind ?? ModuleTypeDataContract.NotSet;
        }

        public static bool TryGetVirtualUriIp(Uri uri, out string ip)
        {
            if (uri == null)
                throw new ArgumentNullException("uri");

            var moduleKindWithIp = GetModuleKindAndIpFromUri(uri);
            ip = moduleKindWithIp?.Ip;
            return moduleKindWithIp != null;
        }

        public static bool TryGetVirtualModuleIp(ModuleDataContract module, out string ip)
        {

            if (module.Uri == null)
                throw new ArgumentNullException("Uri");
            var moduleKindWithIp = GetModuleKindAndIpFromUri(module.Uri);
            ip = moduleKindWithIp?.Ip;
            // A Virtual module whose host did not parse gets the first IPv4 address that DNS
            // returns for its host. On any failure, including no IPv4 address, the fixed fallback
            // host is parsed instead and ip may stay null. This branch returns true either way.
            if (ip == null && module.Kind == ModuleTypeDataContract.Virtual)
            {
                try
                {
                    ip = Dns.GetHostAddresses(module.Uri.DnsSafeHost).First(x => x.AddressFamily == AddressFamily.InterNetwork).ToString();
                }
                catch (Exception)
                {
                    moduleKindWithIp = GetModuleKindAndIpFromUri(new Uri("https://virtual-UnitePlatformServer-1"));
                    ip = moduleKindWithIp?.Ip;
                }

                return true;
            }
            return (moduleKindWithIp != null);
        }

        public class ModuleKindWithIp
        {
            public ModuleTypeDataContract Kind { get; set; }

            public string Ip { get; set; }
        }

        private static ModuleKindWithIp GetModuleKindAndIpFromUri(Uri uri)
        {
            if (uri == null)
                throw new ArgumentNullException("uri");

            string moduleHostAddress = uri.DnsSafeHost;
            return GetModuleKindAndIpFromHostAddress(moduleHostAddress);
        }

        private static ModuleKindWithIp GetModuleKindAndIpFromHostAddress(string host)
        {
            if (VirtualModuleAddressHelper.IsVirtualModuleIp(host))
            {
                return new ModuleKindWithIp()
                {
                    Ip = host,
                    Kind = GetFakeModuleTypeFromIp(host)
                };
            }
            else if (VirtualModuleAddressHelper.IsVirtualModuleHostAddress(host))
            {
                var hostSegments = host.Split('-');
                // Segment 1 is matched to an enum name ignoring case, and segment 2 must fit in a
                // byte (0 to 255).
                if (Enum.TryParse<ModuleTypeDataContract>(hostSegments[1], true, out var kind) && byte.TryParse(hostSegments[2], out byte instanceCounter))
                {
                    if (kind != ModuleTypeDataContract.Virtual)
                    {
                        return new ModuleKindWithIp()
                        {
                            Ip = $"1.0.{(int)kind}.{instanceCounter}",
                            Kind = kind
                        };
                    }
                    else
                    {
                        return new ModuleKindWithIp()
                        {
                            Ip = host,
                            Kind = kind
                        };
                    }
                }
            }

            return null;
        }

        public static string GetModuleKeyForVirtualModule(ModuleDataContract module)
        {
            if (module.Kind == ModuleTypeDataContract.Virtual)
                return "0";

                var ipSegments = module.Ip.Split('.');
                var ipHostNumberHex = ipSegments[2] + ipSegments[3];
                var moduleCounter = int.Parse(ipHostNumberHex) - 10;
                return $"{moduleCounter:000000}";
        }
    }
}
