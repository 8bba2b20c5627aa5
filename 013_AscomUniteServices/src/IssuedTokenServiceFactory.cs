/*
 * Base class for building WCF client channels of TService that present an issued security token.
 * Every channel uses a WS2007 federation binding over HTTPS with message credentials, a bearer key
 * and no security session. The instance CreateChannel methods take the token from the current
 * claims principal's bootstrap context, so the caller's own token is forwarded to the downstream
 * service. The static overloads accept an explicit token instead.
 */
using System;
using System.IdentityModel.Tokens;
using System.Linq;
using System.Security.Claims;
using System.ServiceModel;
using System.ServiceModel.Description;

namespace Ascom.Unite.Services
{
    public abstract class IssuedTokenServiceFactory<TService> where TService : class
    {
        protected static TService CreateChannelWithIssuedToken(SecurityToken token, EndpointAddress address)
        {
            // TimeSpan.Zero is a sentinel meaning "keep the binding's default send timeout".
            return CreateChannelWithIssuedToken(token, address, TimeSpan.Zero);
        }

        protected static TService CreateChannelWithIssuedToken(SecurityToken token, EndpointAddress address, TimeSpan sendTimeout)
        {
            return CreateChannelWithIssuedToken(token, address, sendTimeout, null);
        }

        /// <summary>
        /// Every public path ends here. The binding is built fresh on each call, and a new
        /// ChannelFactory is created per channel.
        /// </summary>
        private static TService CreateChannelWithIssuedToken(SecurityToken token, EndpointAddress address, TimeSpan sendTimeout, IEndpointBehavior endpointBehavior)
        {
            var binding = new WS2007FederationHttpBinding(WSFederationHttpSecurityMode.TransportWithMessageCredential);
            binding.Security.Message.EstablishSecurityContext = false;
            binding.Security.Message.IssuedKeyType = SecurityKeyType.BearerKey;
            // Raised reader quotas and message sizes allow larger payloads than the binding
            // defaults.
            binding.ReaderQuotas.MaxStringContentLength = 65536;
            binding.ReaderQuotas.MaxArrayLength = 1048576;
            binding.ReaderQuotas.MaxBytesPerRead = 16384;
            binding.MaxReceivedMessageSize = 16777216;
            binding.MaxBufferPoolSize = 16777216;
            // A sendTimeout of zero leaves the binding's own default unchanged.
            binding.SendTimeout = sendTimeout != TimeSpan.Zero ? sendTimeout : binding.SendTimeout;

            var factory = new ChannelFactory<TService>(binding, address);
            // Disables interactive credential prompts and takes token-handling settings from the
            // identity configuration.
            factory.Credentials.SupportInteractive = false;
            factory.Credentials.UseIdentityConfiguration = true;
            if (endpointBehavior != null)
            {
                factory.Endpoint.Behaviors.Add(endpointBehavior);
            }

            return factory.CreateChannelWithIssuedToken(token);
        }

        protected virtual TService CreateChannel(Uri endpointAddress, IEndpointBehavior endpointBehavior)
        {
            // Reads only the first identity of the current principal. First throws if the
            // principal has no identities.
            var context = ClaimsPrincipal.Current
                   .Identities.First().BootstrapContext as BootstrapContext;

            // The context is null when the bootstrap token was not saved or is not a
            // BootstrapContext. In that case there is no token to forward.
            if (context == null)
            {
                throw new InvalidOperationException("Unable to find bootstrap context. This is normally a configuration error. You will probably want to set identityConfiguration.saveBootstrapContext to true and serviceAuthorization.principalPermissionMode to Always.");
            }

            return CreateChannelWithIssuedToken(context.SecurityToken, new EndpointAddress(endpointAddress), TimeSpan.Zero, endpointBehavior);
        }

        protected TService CreateChannel(Uri endpointAddress)
        {
            return this.CreateChannel(endpointAddress, null);
        }
    }
}
