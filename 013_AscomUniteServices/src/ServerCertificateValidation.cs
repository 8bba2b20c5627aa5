/*
 * Decides, as a TLS certificate validation callback, whether a server certificate is accepted for
 * outgoing HTTP and FTP requests. Checks run in order, and the first match accepts: no policy
 * errors, a hash equal to SigningCertificateThumbprint, an issuer equal to TrustedIssuer, and a
 * whitelisted path and port. For a whitelisted request, a lone name mismatch is tolerated, and so
 * are chain errors other than revocation. ConfigureServerCertificateValidation runs a
 * caller-supplied setup action at most once.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace Ascom.Unite.Services
{
    /// <summary>
    /// Implementing a SSLCertificate check for virtual appliance webRequests
    /// </summary>
    public static class ServerCertificateValidation
    {
        private static readonly object LockObject = new object();

        private static readonly Dictionary<string, int> Whitelist = new Dictionary<string, int>
        {
            { "/rpc", 443 },
            { "/alluser/ModKeyNumber.xml", 443 },
            { "/RPCElise", 10170 },
            { "/RPCElise/AndSomethingElse.rem", 10170 },
            { "/TelligenceConfigHandler/TelligenceConfigHandler.rem", 443 },
            { "/NurseCallSim", 10170 },
            { "/%2F/", 21 },
            { "/%2F//storage", 21 },
            { "/%2F//storage/UniteAdminDesktopDb", 21 },
            { "/%2F/storage/UniteAdminDesktopDb/", 21 },
            { "/%2F/storage/UniteAdminDesktopDb//UniteAdminDesktop.zip", 21 },
            { "/%2F/storage/UniteAdminDesktopDb//UniteAdminDesktop.timestamp", 21 },
            { "/%2F/storage/UniteAdminDesktopDb//UniteAdminDesktop.lock", 21 },
            { "/MirthConfig", 10171 },
            { "/RPCEZCare", 443 }
        };
        /// <summary>
        /// Read once when the class is first used; a missing setting leaves this null, and the
        /// issuer check is skipped.
        /// </summary>
        private static readonly string TrustedIssuer = ConfigurationManager.AppSettings.Get("TrustedIssuer");
        private static readonly string SigningCertificateThumbprint = ConfigurationManager.AppSettings.Get("SigningCertificateThumbprint");
        /// <summary>
        /// Guarded by LockObject and set only after action returns, so an action that throws leaves
        /// it false and the next call runs the action again.
        /// </summary>
        private static bool isConfigured;

        /// <summary>
        /// ConfigureServerCertificateValidation
        /// </summary>
        /// <param name="action">Action containing configuration</param>
        public static void ConfigureServerCertificateValidation(Action action)
        {
            lock (LockObject)
            {
                if (!isConfigured)
                {
                    action();
                    isConfigured = true;
                }
            }
        }

        /// <summary>
        /// Validate the servercertificate according to implemented regards
        /// </summary>
        /// <param name="sender">Request object sending the validation</param>
        /// <param name="certificate">The certificate object</param>
        /// <param name="chain">certificate chain</param>
        /// <param name="sslPolicyErrors">Actual sslPolicyError</param>
        /// <returns>if valid</returns>
        public static bool ServerCertificateValidationCallback(
            object sender,
            X509Certificate certificate,
            X509Chain chain,
            SslPolicyErrors sslPolicyErrors)
        {
            if (sslPolicyErrors == SslPolicyErrors.None)
            {
                return true;
            }

            // The hash is compared as hex ignoring case; when the setting is missing, the
            // comparison with null fails and the checks continue.
            if (string.Equals(certificate.GetCertHashString(), SigningCertificateThumbprint, StringComparison.InvariantCultureIgnoreCase))
            {
                return true;
            }

            if (TrustedIssuer != null)
            {
                if (string.Equals(certificate.Issuer, TrustedIssuer, StringComparison.InvariantCulture))
                {
                    return true;
                }
            }
            // Only HttpWebRequest and FtpWebRequest senders reach the whitelist; any other sender
            // ends at return false.
            var webRequest = sender as HttpWebRequest;
            if (webRequest != null)
            {
                // Check if the request is in the whitelist.
                if (Whitelist.ContainsKey(webRequest.Address.AbsolutePath) && Whitelist[webRequest.Address.AbsolutePath] == webRequest.Address.Port)
                {
                    // Accepted only when the mismatch is the sole error; NameMismatch combined
                    // with ChainErrors falls through to the chain check below.
                    if (sslPolicyErrors == SslPolicyErrors.RemoteCertificateNameMismatch)
                    {
                        // Alright.
                        return true;
                    }

                    // All returns true for an empty ChainStatus, so chain errors with no listed
                    // status are accepted.
                    if ((sslPolicyErrors & SslPolicyErrors.RemoteCertificateChainErrors) != 0)
                    {
                        // One or more certificate chain errors have occurred.
                        // They are accepted unless the certificate has been revoked.
                        return chain.ChainStatus.All(status => status.Status != X509ChainStatusFlags.Revoked);
                    }
                }
            }

            // Same rules as for HTTP, keyed on RequestUri; an ftp URI without a port reports 21,
            // which matches the %2F entries.
            var ftpWebRequest = sender as FtpWebRequest;
            if (ftpWebRequest != null)
            {
                // Check if the request is in the whitelist.
                if (Whitelist.ContainsKey(ftpWebRequest.RequestUri.AbsolutePath) && Whitelist[ftpWebRequest.RequestUri.AbsolutePath] == ftpWebRequest.RequestUri.Port)
                {
                    if (sslPolicyErrors == SslPolicyErrors.RemoteCertificateNameMismatch)
                    {
                        // Alright.
                        return true;
                    }

                    if ((sslPolicyErrors & SslPolicyErrors.RemoteCertificateChainErrors) != 0)
                    {
                        // One or more certificate chain errors have occurred.
                        // They are accepted unless the certificate has been revoked.
                        return chain.ChainStatus.All(status => status.Status != X509ChainStatusFlags.Revoked);
                    }
                }
            }

            // Also reached by a whitelisted request whose only error is
            // RemoteCertificateNotAvailable.
            return false;
        }
    }
}
