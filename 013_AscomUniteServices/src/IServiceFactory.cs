namespace Ascom.Unite.Services
{
    using System;
    using System.Collections.Generic;
    using System.IdentityModel.Tokens;

    using Ascom.Unite.Services.DataContracts;

    /// <summary>
    /// Factory for service facades.
    /// </summary>
    /// <typeparam name="TService">
    /// Type of the service.
    /// </typeparam>
    public interface IServiceFactory<TService>
    {
        /// <summary>
        /// Creates the channels.
        /// </summary>
        /// <param name="uriBuilder">
        /// The uri builder.
        /// </param>
        /// <returns>
        /// Enumerable of tuples of service and server endpoints.
        /// </returns>
        IEnumerable<Tuple<TService, ServerEndpointDataContract>> CreateChannels(Func<string, int, Uri> uriBuilder);

        /// <summary>
        /// Creates a facade of the service.
        /// </summary>
        /// <param name="uriBuilder">
        /// The uri builder.
        /// </param>
        /// <param name="site">
        /// The site.
        /// </param>
        /// <returns>
        /// The the facade of the service.
        /// </returns>
        TService CreateChannel(
            Func<string, int, Uri> uriBuilder,
            SiteDataContract site);

        /// <summary>
        /// Creates the channel.
        /// </summary>
        /// <param name="uriBuilder">
        /// The uri builder.
        /// </param>
        /// <param name="endpoint">
        /// The endpoint.
        /// </param>
        /// <returns>
        /// The facade of the service.
        /// </returns>
        TService CreateChannel(
            Func<string, int, Uri> uriBuilder,
            ServerEndpointDataContract endpoint);

        /// <summary>
        /// Creates facade a service with the passed token.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <param name="uri">The address uri.</param>
        /// <returns>
        /// A <see cref="TService"/>.
        /// </returns>
        TService CreateChannelWithIssuedToken(SecurityToken token, Uri uri);

        /// <summary>
        /// Creates facade a service with the passed token and send timeout.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <param name="uri">The address uri.</param>
        /// <param name="sendTimeout">The send timeout.</param>
        /// <returns>
        /// A <see cref="TService"/>.
        /// </returns>
        TService CreateChannelWithIssuedToken(SecurityToken token, Uri uri, TimeSpan sendTimeout);
    }
}
