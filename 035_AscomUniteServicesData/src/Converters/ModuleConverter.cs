namespace Ascom.Unite.Services.Data.Converters
{
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Net;
    using System.Net.Sockets;
    using Ascom.Unite.Modules.Services;
    using Ascom.Unite.Services.Data.Models;
    using Ascom.Unite.Services.DataContracts;
    using Ascom.Unite.UtilityLibrary.DotNet;
    using Module = Ascom.Unite.Services.Data.Models.Module;

    /// <summary>
    /// Extension class for converting a module to from/to a data contract.
    /// </summary>
    public static class ModuleConverter
    {
        private static readonly byte[] Key = new byte[32];

        private static readonly byte[] Vector = new byte[16];

        /// <summary>
        /// Convert the module to a data contract.
        /// </summary>
        /// <param name="module">The module.</param>
        /// <returns>The data contract.</returns>
        public static ModuleDataContract Convert(this Module module)
        {
            var moduleDataContract = ConvertWithoutSoftwareName(module);

            // SoftwareName is an empty string, not null, when the module has no capability or no
            // module information.
            moduleDataContract.SoftwareName = module.Capability != null && module.Capability.ModuleInformation != null ? module.Capability.ModuleInformation.SoftwareName : string.Empty;

            return moduleDataContract;
        }

        /// <summary>
        /// Convert the module to a data contract without the optional 'SoftwareName' element.
        /// </summary>
        /// <param name="module">The module.</param>
        /// <returns>The data contract.</returns>
        public static ModuleDataContract ConvertWithoutSoftwareName(this Module module)
        {
            if (module.Url != null)
            {
                // A non-null Url must be a well-formed URI, and an empty string fails this check.
                // A null Url is allowed, and it leaves Uri null.
                if (string.IsNullOrEmpty(module.Url) || !Uri.IsWellFormedUriString(module.Url, UriKind.RelativeOrAbsolute))
                {
                    throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "{0} is not a valid URI for module {1}.", module.Url, module.Name));
                }
            }

            var moduleDataContract = new ModuleDataContract
            {
                Id = module.Id,
                Timestamp = module.Timestamp,
                Name = module.Name,
                UserName = module.Username,
                Password = module.Password == null ? null : EncryptionHelper.DecryptStringFromBytes(System.Convert.FromBase64String(module.Password), Key, Vector),
                Kind = (ModuleTypeDataContract)ModuleExtensions.GetKind(module),
                Comment = module.Comment,
                Prefix = module.Prefix,
                ForwardingAddress = module.ForwardingAddress,
                Mode = module.Mode,
                LicensingRole = (LicensingRoleDataContract)module.LicensingRole,
                Uri = module.Url != null ? new Uri(module.Url) : null,
                Site = module.Site != null ? module.Site.Convert() : null,
                State = (ModuleStateDataContract)module.State.Value,
            };

            // Virtual modules take their IP from the helper, and no DNS lookup is done for them.
            if (VirtualModuleHelper.TryGetVirtualModuleIp(moduleDataContract, out string ip))
            {
                moduleDataContract.Ip = ip;
            }
            else
            {
                try
                {
                    // Uses the first IPv4 address of the host. If Uri is null, the host can't be
                    // resolved, or there is no IPv4 address, the catch leaves Ip null instead of
                    // failing the conversion.
                    moduleDataContract.Ip = Dns.GetHostAddresses(moduleDataContract.Uri.DnsSafeHost).First(x => x.AddressFamily == AddressFamily.InterNetwork).ToString();
                }
                catch (Exception)
                {
                    moduleDataContract.Ip = null;
                }
            }

            return moduleDataContract;
        }

        /// <summary>
        /// Converts a <see cref="ModuleDataContract"/> into a IP string that can be attached to the event server.
        /// </summary>
        /// <param name="module">The module.</param>
        /// <returns>A IP string that is nullOrEmpty if not valid.</returns>
        public static string ConvertToEventServerIp(this ModuleDataContract module)
        {
            var moduleUrl = string.Empty;

            // A null module, or one without a Uri, falls through with an empty URL, so the result
            // is an empty string.
            if (module != null)
            {
                if (module.Uri != null)
                {
                    moduleUrl = module.Uri.AbsoluteUri;
                }
            }

            return ConvertUrlToEventServerIp(moduleUrl);
        }

        /// <summary>
        /// Converts a <see cref="Module"/> into a IP string that can be attached to the event server.
        /// </summary>
        /// <param name="module">The module.</param>
        /// <returns>A IP string that is nullOrEmpty if not valid.</returns>
        public static string ConvertToEventServerIp(this Module module)
        {
            // Unlike the contract overload, a null module is dereferenced here and does not yield
            // an empty string.
            return ConvertUrlToEventServerIp(module.Url);
        }

        /// <summary>
        /// Converts a module url into a IP string that can be attached to the event server.
        /// </summary>
        /// <param name="moduleUrl">The module url.</param>
        /// <returns>A IP string that is nullOrEmpty if not valid.</returns>
        public static string ConvertUrlToEventServerIp(this string moduleUrl)
        {
            var eventServerIp = string.Empty;

            // An empty or malformed URL returns an empty string, and no lookup is done.
            if (string.IsNullOrEmpty(moduleUrl) || !Uri.IsWellFormedUriString(moduleUrl, UriKind.RelativeOrAbsolute))
            {
                return eventServerIp;
            }

            var uri = new Uri(moduleUrl);

            // The helper's out value is kept only when it returns true. Otherwise it is replaced
            // by the DNS result, or by an empty string if the lookup fails.
            if (!VirtualModuleHelper.TryGetVirtualUriIp(uri, out eventServerIp))
            {
                try
                {
                    eventServerIp = Dns.GetHostAddresses(uri.DnsSafeHost).First(x => x.AddressFamily == AddressFamily.InterNetwork).ToString();
                }
                catch (Exception)
                {
                    eventServerIp = string.Empty;
                }
            }

            return eventServerIp;
        }

        /// <summary>
        /// Populate the module from a data contract.
        /// </summary>
        /// <param name="module">The module to populate.</param>
        /// <param name="source">The source.</param>
        public static void Populate(this Module module, ModuleDataContract source)
        {
            module.Name = source.Name;
            module.Username = source.UserName;
            // The password is encrypted and then Base64-encoded, the reverse of the decoding in
            // ConvertWithoutSoftwareName. A null password stays null.
            module.Password = source.Password == null ? null : System.Convert.ToBase64String(EncryptionHelper.EncryptStringToBytes(source.Password, Key, Vector));
            // With no Uri the Url becomes an empty string, not null, and
            // ConvertWithoutSoftwareName rejects an empty string.
            module.Url = source.Uri != null ? source.Uri.ToString() : string.Empty;
            module.Comment = source.Comment;
            module.Prefix = source.Prefix;
            module.ForwardingAddress = source.ForwardingAddress;
            module.Mode = source.Mode;
        }

        /// <summary>
        /// Populates the capabilties in the source of the module datacontract.
        /// </summary>
        /// <param name="module">The module data model.</param>
        /// <param name="source">The modulecapability datacontract.</param>
        public static void PopulateCapabilties(this Module module, CapabilityDataContract source)
        {
            // A new Capability replaces any existing one, so nothing from the old capability is
            // merged in.
            module.Capability = new Capability();
            CapabilityConverter.Populate(module.Capability, source);
        }
    }
}
