/*
 * Turns host names, ports and relative paths into https Uri objects, and checks typed addresses;
 * the single-argument builder and ValidateHttpsUri add the https scheme in the same way when no
 * "://" is present.
 */
using System;

namespace Ascom.Unite.UtilityLibrary.Helpers
{
    /// <summary>
    /// Builds and checks https addresses.
    /// </summary>
    public static class UriHelper
    {
        public static Uri HttpsUriBuilder(string host, int port, Uri relativeUri = null)
        {
            var baseUri = new UriBuilder(Uri.UriSchemeHttps, host, port).Uri;
            // An absolute relativeUri replaces the base address entirely when the two are
            // combined.
            return relativeUri == null ? baseUri : new Uri(baseUri, relativeUri);
        }

        /// <summary>
        /// A host name, "host:port" or a full https address becomes an https address.
        /// </summary>
        public static Uri HttpsUriBuilder(string host)
        {
            return new Uri(host.Contains(Uri.SchemeDelimiter) ? host : Uri.UriSchemeHttps + Uri.SchemeDelimiter + host);
        }

        public static string HttpsUriStringBuilder(string host, int port, Uri relativeUri = null)
        {
            return HttpsUriBuilder(host, port, relativeUri).AbsoluteUri;
        }

        public static bool ValidateHttpsUri(string host)
        {
            Uri uri;
            return !string.IsNullOrWhiteSpace(host)
                   && Uri.TryCreate(host.Contains(Uri.SchemeDelimiter) ? host : Uri.UriSchemeHttps + Uri.SchemeDelimiter + host, UriKind.Absolute, out uri)
                   && uri.Scheme == Uri.UriSchemeHttps
                   && !string.IsNullOrEmpty(uri.Host);
        }
    }
}
