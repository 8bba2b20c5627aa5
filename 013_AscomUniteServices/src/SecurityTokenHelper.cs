using System;
using System.IdentityModel.Protocols.WSTrust;
using System.IdentityModel.Tokens;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.ServiceModel.Security;
using Ascom.Unite.UtilityLibrary.Helpers;

namespace Ascom.Unite.Services
{
    public class SecurityTokenHelper
    {
        private readonly string host;
        private readonly int port;
        private readonly string thumbprint;
        /// <summary>
        /// Cached issued token. It is null until the first channel is created, and Token exposes
        /// it.
        /// </summary>
        private SecurityToken token;

        public SecurityTokenHelper()
        {
            this.host = string.Empty;
            this.port = 0;
            this.thumbprint = string.Empty;
        }

        public SecurityTokenHelper(string host, int port, string thumbprint)
        {
            this.host = host;
            this.port = port;
            this.thumbprint = thumbprint;
        }

        public SecurityToken Token => this.token;

        public T CreateChannelWithIssuedToken<T>(string path)
        {
            // The token is issued lazily, once per instance.
            if (this.token == null)
            {
                this.token = this.IssueCertificateToken();
            }

            var address = new EndpointAddress(new Uri($"https://{this.host}:{this.port}/{path}", UriKind.Absolute));
            // Same binding shape as the token request: TransportWithMessageCredential, no security
            // session, bearer key. MaxReceivedMessageSize is set to int.MaxValue.
            var factory = new ChannelFactory<T>(
                new WS2007FederationHttpBinding(WSFederationHttpSecurityMode.TransportWithMessageCredential)
                {
                    Security =
                    {
                        Message =
                        {
                            EstablishSecurityContext = false,
                            IssuedKeyType = SecurityKeyType.BearerKey
                        }
                    },
                    MaxReceivedMessageSize = 0x7fffffff
                },
                address);

            if (factory.Credentials != null)
            {
                factory.Credentials.SupportInteractive = false;
                factory.Credentials.UseIdentityConfiguration = true;
            }

            return factory.CreateChannelWithIssuedToken(this.token);
        }

        /// <summary>
        /// Virtual, so a derived class can supply the token another way.
        /// CreateChannelWithIssuedToken calls this only when no token is cached.
        /// </summary>
        public virtual SecurityToken IssueCertificateToken()
        {
            RequestSecurityToken securityToken;
            var channel = this.CreateChannel(out securityToken);
            return channel.Issue(securityToken);
        }

        private WSTrustChannel CreateChannel(out RequestSecurityToken securityToken)
        {
            // X509Store with only a location opens the "My" store of the local machine.
            var store = new X509Store(StoreLocation.LocalMachine);
            store.Open(OpenFlags.ReadOnly);
            // Thumbprints are compared ignoring case. If nothing matches, certificate is null.
            var certificate = store.Certificates.Cast<X509Certificate2>()
                                   .FirstOrDefault(item => string.Equals(item.Thumbprint, this.thumbprint, StringComparison.OrdinalIgnoreCase));

            var factory = new WSTrustChannelFactory(
                new WS2007HttpBinding(SecurityMode.TransportWithMessageCredential)
                {
                    Security =
                    {
                        Message =
                        {
                            EstablishSecurityContext = false,
                            ClientCredentialType = MessageCredentialType.Certificate
                        }
                    }
                },
                new EndpointAddress(
                UriHelper.HttpsUriBuilder(this.host, this.port, new Uri("/Services/TokenServiceHost.svc/Certificate/IWSTrust13", UriKind.Relative))));
            factory.Credentials.ClientCertificate.Certificate = certificate;
            var channel = (WSTrustChannel)factory.CreateChannel();

            // Requests an issue operation for a bearer key, scoped by AppliesTo to the base https
            // address of the same host and port.
            securityToken = new RequestSecurityToken("http://schemas.microsoft.com/idfx/requesttype/issue")
            {
                AppliesTo = new EndpointReference(UriHelper.HttpsUriStringBuilder(this.host, this.port)),
                KeyType = "http://schemas.microsoft.com/idfx/keytype/bearer"
            };
            return channel;
        }
    }
}
