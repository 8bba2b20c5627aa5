/*
 * Gets WS-Trust security tokens from the server's token service for a WCF client, keeps the latest
 * one in static state, renews it on a timer and copies the token's claims onto the thread
 * principal. A caller first picks credentials with UseLoginName or UseOpenIdTokens, optionally
 * runs PreCheck, and then calls GetToken or GetToken2. These build a username channel or an OpenID
 * federation channel, issue a token and, when saving is on, store it, register its SAML claims and
 * start a 10-second timer. Each timer tick calls RefreshToken, which trades the stored token for a
 * new one once CheckForExistingToken judges it too close to expiry. CreateChannelWithIssuedToken
 * then lets service proxies present the issued token.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Configuration;
using System.IdentityModel.Policy;
using System.IdentityModel.Protocols.WSTrust;
using System.IdentityModel.Tokens;
using System.Linq;
using System.Security.Authentication;
using System.Security.Claims;
using System.Security.Principal;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Security;
using System.Text;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Xml;
using Ascom.Unite.Presentation.Facades.Exceptions;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.Facades.Resources;
using Ascom.Unite.Services.Commands;
using Ascom.Unite.Services.Commands.AnonymousQueries;
using Ascom.Unite.Services.Commands.QueryResults;
using Ascom.Unite.UtilityLibrary.Helpers;

namespace Ascom.Unite.Presentation.Facades
{
    /// <summary>
    /// All state is static and shared by every caller in the process. Credential fields, the saved
    /// token and the timer are written without a lock; only RegisterClaims takes claimLock.
    /// </summary>
    public class ClaimsIdentitySessionManager
    {
        /// <summary>
        /// When true, GetToken starts the renewal timer after saving a token.
        /// DontUseRefreshTokenTimer turns it off.
        /// </summary>
        private static bool useRefreshTokenTimer = true;
        private static bool dontStoreClaimsInThreadPrincipal = false;
        private const string RegisterClientUserName = "<register-client-username>";
        private const string RegisterClientPassword = "<register-client-password>";
        private static bool useLoginNameAsIdentity = false;
        /// <summary>
        /// When false, GetToken and RefreshToken return each issued token without storing it, so
        /// every GetToken call goes back to the server.
        /// </summary>
        private static bool saveTokenInSingelton = false;
        protected internal static string username;
        protected internal static string password;
        private static SecurityToken tokenSingelton;
        private static ServerEndpointModel serverEndpointModelSingelton;

        /// <summary>
        /// A non-empty value makes GetToken use the JWT federation channel instead of the username
        /// channel. PreCheck also sends it to the server.
        /// </summary>
        public static string OpenIdIdentityToken = null;
        public static string OpenIdAccessToken = null;

        /// <summary>
        /// Returns a new UserClaims object on each access.
        /// </summary>
        public static UserClaims Current => new UserClaims();

        private static ClaimsIdentity userClaims;
        /// <summary>
        /// Ticks every 10 seconds once started. System.Timers raises Elapsed on a thread-pool
        /// thread, so RefreshToken runs off the caller's thread.
        /// </summary>
        private static System.Timers.Timer refreshTokenTimer;
        private static readonly object claimLock = new Object();

        public static string ServerUrl { get; set; }
        public static string ServerPort { get; set; }

        public static void DontUseRefreshTokenTimer()
        {
            useRefreshTokenTimer = false;
        }

        /// <summary>
        /// Setting the field to null matters: GetToken only issues a new token when the timer is
        /// null or timers are disabled.
        /// </summary>
        public static void StopRefreshTokenTimer()
        {
            if (refreshTokenTimer != null)
            {
                refreshTokenTimer.Stop();
                refreshTokenTimer.Dispose();
                refreshTokenTimer = null;
            }
        }

        /// <summary>
        /// After this call RegisterClaims returns at once, so issued claims never reach
        /// Thread.CurrentPrincipal.
        /// </summary>
        public static void DontStoreClaimsInThreadPrincipal()
        {
            dontStoreClaimsInThreadPrincipal = true;
        }

        /// <summary>
        /// Selects username/password login and clears any OpenID tokens. The saved token and timer
        /// are kept only when saving stays on and both user and password are unchanged. For
        /// example, calling again with the same user and password and saveToken true keeps the
        /// current session, while a new password drops the token.
        /// </summary>
        public static void UseLoginName(bool useLoginName, bool saveToken, string user, string pw)
        {
            OpenIdIdentityToken = null;
            OpenIdAccessToken = null;

            useLoginNameAsIdentity = useLoginName;
            saveTokenInSingelton = saveToken;

            // Compared before the fields are overwritten, so the old values are still there to
            // check.
            var changedCredentials = username != user || password != pw;

            username = user;
            password = pw;

            if (!saveToken || changedCredentials)
            {
                tokenSingelton = null;

                if (refreshTokenTimer != null)
                {
                    refreshTokenTimer.Stop();
                    refreshTokenTimer.Dispose();
                    refreshTokenTimer = null;
                }
            }
        }

        /// <summary>
        /// Switches to OpenID login by clearing the username and password. Like UseLoginName, it
        /// keeps the saved token only when saving is on and neither token string changed.
        /// </summary>
        public static void UseOpenIdTokens(bool saveToken, string identityToken, string accessToken)
        {
            useLoginNameAsIdentity = false;
            password = null;

            saveTokenInSingelton = saveToken;

            var changedCredentials = identityToken != OpenIdIdentityToken || OpenIdAccessToken != accessToken;

            username = null;
            password = null;

            OpenIdIdentityToken = identityToken;
            OpenIdAccessToken = accessToken;

            if (!saveToken || changedCredentials)
            {
                tokenSingelton = null;

                if (refreshTokenTimer != null)
                {
                    refreshTokenTimer.Stop();
                    refreshTokenTimer.Dispose();
                    refreshTokenTimer = null;
                }
            }
        }

        /// <summary>
        /// Returns the latest SecurityToken. Or a new token if called for the first time or no token is available.
        /// </summary>
        public static SecurityToken GetToken()
        {
            // A saved token with enough lifetime left is reused without any server call. This call
            // may also end the session if the token has already expired.
            if (CheckForExistingToken())
            {
                return tokenSingelton;
            }

            // With the timer running, a new token is not requested here even if the saved one is
            // near expiry, because the timer renews it. The saved token, possibly null, is
            // returned at the end.
            if ((refreshTokenTimer == null) || !useRefreshTokenTimer)
            {
                var serverUrl = string.IsNullOrEmpty(ServerUrl)
                    ? ConfigurationManager.AppSettings.Get("ServerUrl")
                    : ServerUrl;
                // int.Parse throws a FormatException when the port text, from the property or from
                // app settings, is not a number.
                var serverPort = string.IsNullOrEmpty(ServerPort)
                    ? int.Parse(ConfigurationManager.AppSettings.Get("ServerPort"))
                    : int.Parse(ServerPort);

                var channel = string.IsNullOrEmpty(OpenIdIdentityToken) ? CreateChannel(serverUrl, serverPort) : CreateOpenIdFederationChannel(serverUrl, serverPort);

                RequestSecurityToken rst = CreateSecurityTokenRequest(serverUrl, serverPort);

                if (!saveTokenInSingelton)
                {
                    // Without saving, the token goes straight to the caller and no claims are
                    // registered.
                    return channel.Issue(rst);
                }

                tokenSingelton = channel.Issue(rst, out var securityTokenResponse);
                // Called for its side effect of pushing the token's claims into the thread
                // principal; the returned identity is discarded.
                GetClaimsIdentity(securityTokenResponse);

                if (useRefreshTokenTimer)
                {
                    // The password is dropped once renewal relies on presenting the saved token.
                    // After this, a fresh username login needs the credentials supplied again.
                    password = null;

                    var timespan = new TimeSpan(0, 0, 10);
                    refreshTokenTimer = new System.Timers.Timer(timespan.TotalMilliseconds);
                    refreshTokenTimer.Elapsed += RefreshTokentimer_Elapsed;
                    refreshTokenTimer.Start();
                }
            }

            return tokenSingelton;
        }

        /// <summary>
        /// Always uses the username channel, even when OpenID tokens are set. It overwrites the
        /// saved token but registers no claims and starts no timer, and returns the claims parsed
        /// from the response with "Password" as authentication type.
        /// </summary>
        public static Tuple<ClaimsIdentity, SecurityToken> GetClaimsIdentityAndToken()
        {
            var serverUrl = string.IsNullOrEmpty(ServerUrl)
                    ? ConfigurationManager.AppSettings.Get("ServerUrl")
                    : ServerUrl;
            var serverPort = string.IsNullOrEmpty(ServerPort)
                ? int.Parse(ConfigurationManager.AppSettings.Get("ServerPort"))
                : int.Parse(ServerPort);

            var channel = CreateChannel(serverUrl, serverPort);

            var rst = CreateSecurityTokenRequest(serverUrl, serverPort);

            tokenSingelton = channel.Issue(rst, out var securityTokenResponse);

            return new Tuple<ClaimsIdentity, SecurityToken>(new ClaimsIdentity(GetClaims(securityTokenResponse), "Password"), tokenSingelton);

        }

        /// <summary>
        /// Refresh the current security token if the current token is close to expire.
        /// </summary>
        /// <param name="forceRefresh">Normally you should not force a refresh of the token. The old token will be used as long as it is valid and does not expire too soon.
        /// For performance reasons you should not call forceRefresh.</param>
        public static SecurityToken RefreshToken(bool forceRefresh = false)
        {
            // On a timer tick this also ends the session if the saved token has expired, because
            // CheckForExistingToken triggers the logout.
            if (!forceRefresh && CheckForExistingToken())
            {
                return tokenSingelton;
            }

            // Stopped so ticks do not overlap while the request is in flight. It is restarted on
            // every exit path below.
            refreshTokenTimer?.Stop();

            try
            {
                var serverUrl = string.IsNullOrEmpty(ServerUrl)
                    ? ConfigurationManager.AppSettings.Get("ServerUrl")
                    : ServerUrl;
                var serverPort = string.IsNullOrEmpty(ServerPort)
                    ? int.Parse(ConfigurationManager.AppSettings.Get("ServerPort"))
                    : int.Parse(ServerPort);

                // The SAML 1.1 federation endpoint accepts the current token itself as the
                // credential, so no password is needed here.
                var stsUrl = UriHelper.HttpsUriStringBuilder(serverUrl, serverPort,
                    new Uri("/Services/TokenServiceHost.svc/Saml11/IWSTrust13", UriKind.Relative));

                var binding = new WS2007FederationHttpBinding(WSFederationHttpSecurityMode.TransportWithMessageCredential);
                binding.Security.Message.EstablishSecurityContext = false;
                binding.Security.Message.IssuedKeyType = SecurityKeyType.BearerKey;

                var factory = new WSTrustChannelFactory(binding, new EndpointAddress(stsUrl))
                {
                    Credentials =
                { SupportInteractive = false }
                };

                // If tokenSingelton is null, channel creation or Issue fails, and the catch below
                // turns that into returning the null saved token.
                var channel = (WSTrustChannel)factory.CreateChannelWithIssuedToken(tokenSingelton);

                RequestSecurityToken rst = CreateSecurityTokenRequest(serverUrl, serverPort);

                SecurityToken token;
                if (!saveTokenInSingelton)
                {
                    token = channel.Issue(rst);
                    refreshTokenTimer?.Start();
                    return token;
                }

                tokenSingelton = channel.Issue(rst, out var securityTokenResponse);
                GetClaimsIdentity(securityTokenResponse);
            }
            catch
            {
                //assume request returned an error such as Authentication error but safe to ignore
                //will happen if the password have expired or the user has been deleted.
            }

            refreshTokenTimer?.Start();
            return tokenSingelton;
        }

        /// <summary>
        /// Returns the token singelton or a new token (if the token is expired or singelton is null)
        /// </summary>
        public static SecurityToken GetToken2()
        {
            // Before a new token is requested, the credentials are checked first, so failures
            // reach the caller as a CheckCredentialsException with localized text. While the
            // renewal timer runs, GetToken requests none: the password has been dropped and the
            // timer renews the saved token with the token itself.
            if (CheckForExistingToken())
            {
                return tokenSingelton;
            }

            if ((refreshTokenTimer == null) || !useRefreshTokenTimer)
            {
                PreCheck();
            }
            return GetToken();
        }

        /// <summary>
        /// Each tick asks for a refresh without forcing it, so the server is only contacted once
        /// the saved token passes the renewal threshold.
        /// </summary>
        private static void RefreshTokentimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            RefreshToken();
        }

        /// <summary>
        /// Builds an Issue request for a bearer token scoped to the server's own HTTPS address.
        /// </summary>
        private static RequestSecurityToken CreateSecurityTokenRequest(string serverUrl, int serverPort)
        {
            var requestSecurityToken = new RequestSecurityToken("http://schemas.microsoft.com/idfx/requesttype/issue")
            {
                AppliesTo = new EndpointReference(UriHelper.HttpsUriStringBuilder(serverUrl, serverPort)),
                KeyType = "http://schemas.microsoft.com/idfx/keytype/bearer"
            };

            // An optional TokenLifeTimeSeconds setting asks for a lifetime. For example, 3600
            // requests now to now plus one hour. A value of 10 or less, or text that is not a
            // number, sends no lifetime, so the server chooses one.
            if (int.TryParse(ConfigurationManager.AppSettings.Get("TokenLifeTimeSeconds"), out var tokenLifeTimeSeconds))
            {
                if (tokenLifeTimeSeconds > 10)
                {
                    requestSecurityToken.Lifetime = new Lifetime(DateTime.UtcNow, DateTime.UtcNow + TimeSpan.FromSeconds(tokenLifeTimeSeconds));
                }
            }

            return requestSecurityToken;
        }

        /// <summary>
        /// Authenticates to the UserName WS-Trust endpoint with a username and password in the
        /// message over HTTPS.
        /// </summary>
        private static WSTrustChannel CreateChannel(string serverUrl, int serverPort)
        {
            var binding = new WS2007HttpBinding(SecurityMode.TransportWithMessageCredential);
            binding.Security.Message.EstablishSecurityContext = false;
            binding.Security.Message.ClientCredentialType = MessageCredentialType.UserName;

            var stsUrl = UriHelper.HttpsUriStringBuilder(serverUrl, serverPort,
                new Uri("/Services/TokenServiceHost.svc/UserName/IWSTrust13", UriKind.Relative));

            var factory = new WSTrustChannelFactory(binding, new EndpointAddress(stsUrl));

            if (factory.Credentials != null)
            {
                // With login names off, the fixed registration credentials declared above are sent
                // instead of the user's own.
                if (useLoginNameAsIdentity)
                {
                    factory.Credentials.UserName.UserName = username;
                    factory.Credentials.UserName.Password = password;
                }
                else
                {
                    factory.Credentials.UserName.UserName = RegisterClientUserName;
                    factory.Credentials.UserName.Password = RegisterClientPassword;
                }
            }

            return (WSTrustChannel)factory.CreateChannel();
        }
        
        /// <summary>
        /// Exchanges the OpenID identity token for a service token at the Jwt WS-Trust endpoint.
        /// </summary>
        private static WSTrustChannel CreateOpenIdFederationChannel(string serverUrl, int serverPort)
        {
            var binding = new WS2007FederationHttpBinding(WSFederationHttpSecurityMode.TransportWithMessageCredential);
            binding.Security.Message.EstablishSecurityContext = false;
            binding.Security.Message.IssuedKeyType = SecurityKeyType.BearerKey;
            binding.Security.Message.IssuedTokenType = "urn:ietf:params:oauth:token-type:jwt";
            
            var stsUrl = UriHelper.HttpsUriStringBuilder(serverUrl, serverPort,
                new Uri("/Services/TokenServiceHost.svc/Jwt/IWSTrust13", UriKind.Relative));

            var factory = new WSTrustChannelFactory(binding, new EndpointAddress(stsUrl));

            if (factory.Credentials != null)
            {
                factory.Credentials.SupportInteractive = false;
                factory.Credentials.UseIdentityConfiguration = true;
            }

            // Wraps the JWT as a WS-Security BinarySecurityToken: the UTF-8 bytes of the token
            // string are Base64-encoded, with JWT as value type and Base64Binary as encoding type.
            var assertionElement = new XmlDocument().CreateElement("wsse", "BinarySecurityToken", "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd");
            assertionElement.SetAttribute("ValueType", "urn:ietf:params:oauth:token-type:jwt");
            assertionElement.SetAttribute("EncodingType", "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-soap-message-security-1.0#Base64Binary");
            var utf8TextEncoding = new UTF8Encoding();
            assertionElement.InnerText = Convert.ToBase64String(utf8TextEncoding.GetBytes(OpenIdIdentityToken));
            // The one-hour window is only the client-side validity given to the wrapper; the JWT's
            // own expiry is whatever the identity provider set.
            var genericXmlSecurityToken = new GenericXmlSecurityToken(assertionElement, null, DateTime.UtcNow,
                DateTime.UtcNow + TimeSpan.FromHours(1), null, null, default(ReadOnlyCollection<IAuthorizationPolicy>));

            return (WSTrustChannel)factory.CreateChannelWithIssuedToken(genericXmlSecurityToken);
        }

        /// <summary>
        /// Checks if a singelton token has expired or has almost expired.
        /// </summary>
        private static bool CheckForExistingToken()
        {
            // Returns true only for a saved, unexpired token that is under half its lifetime used
            // and has more than five minutes left. For a 60-minute token this holds during its
            // first 30 minutes. For an 8-minute token, the five-minute rule ends it after 3
            // minutes.
            if ((tokenSingelton != null))
            {
                if (tokenSingelton.ValidTo < DateTime.UtcNow)
                {
                    // An expired token ends the session: the timer stops, then a WPF application
                    // that implements IClaimsIdentityManagerLogout is logged out on its UI thread,
                    // and any other process exits with code 1.
                    refreshTokenTimer?.Stop();

                    var application = System.Windows.Application.Current as IClaimsIdentityManagerLogout;
                    if (application != null)
                    {
                        // Invoke marshals onto the dispatcher, since this can be reached from the
                        // timer's thread-pool thread.
                        System.Windows.Application.Current.Dispatcher.Invoke(() =>
                        {
                            application?.LogoutWithCommandLineParameters("/tokentimeout");
                        });
                    }
                    else
                    {
                        System.Environment.Exit(1);
                    }

                    return false;
                }

                // refresh existing token when 50% done or less than 5 minutes left of it's remaining lifetime
                var lifetime = tokenSingelton.ValidTo - tokenSingelton.ValidFrom;
                // A token whose ValidTo is not after ValidFrom never counts as fresh and is always
                // renewed.
                if (lifetime.TotalMilliseconds > 0)
                {
                    if (DateTime.UtcNow.AddMilliseconds(lifetime.TotalMilliseconds / 2) < tokenSingelton.ValidTo)
                    {
                        if (DateTime.UtcNow.AddMinutes(5) < tokenSingelton.ValidTo)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Checks the stored password, which is null once GetToken has started the timer, so this
        /// form is only reached on the path where no timer runs.
        /// </summary>
        private static void PreCheck()
        {
            PreCheck(password);
        }

        /// <summary>
        /// Check that username and password are correct. Will throw exception if credentials are not valid.
        /// </summary>
        public static void PreCheck(string checkPassword)
        {
            try
            {
                Exception exception = null;
                string errorMessage;
                string extendedErrorMessage;

                var serverUrl = string.IsNullOrEmpty(ServerUrl)
                    ? ConfigurationManager.AppSettings.Get("ServerUrl")
                    : ServerUrl;
                // The error callback records the exception and returns true, so the failure is
                // classified below instead of surfacing from Wait.
                var task = CommandFacade.SendAnonymousQuery<ServerCheckCredentialsQueryResult>(
                    new ServerCheckCredentialsAnonymousQuery(username, checkPassword, OpenIdIdentityToken, DateTime.UtcNow, serverUrl), 
                    ex =>
                    {
                        exception = ex;
                        return true;
                    });

                try
                {
                    // Exceptions from Wait are ignored because the callback's exception and
                    // task.IsFaulted are checked next.
                    task.Wait();
                }
                catch (Exception)
                {
                    // ignored
                }

                if (exception != null)
                {
                    if (exception is SecurityNegotiationException)
                    {
                        errorMessage = LocalizationResource.Login_Security_Negotiation_Information;

                        // The innermost exception tells a certificate problem, an
                        // AuthenticationException, apart from other negotiation failures. Its
                        // message is shown only in the latter case.
                        var innerException = GetInnermostException(exception);

                        if (innerException is AuthenticationException)
                        {
                            extendedErrorMessage = string.Format(
                                LocalizationResource.Login_Bad_Certificate_Security_Negotiation_Extended_Information_Template,
                                Environment.NewLine);
                        }
                        else // this clause is some reasonable default behavior. We don't know exactly what has gone wrong, so just give the users something
                        {
                            extendedErrorMessage = string.Format(
                                LocalizationResource.Login_Unexpected_Security_Negotiation_Extended_Information_Template,
                                innerException.Message, Environment.NewLine);
                        }
                    }
                    else if (exception is CommunicationException)
                    {
                        errorMessage = LocalizationResource.Login_Server;
                        extendedErrorMessage = string.Format(LocalizationResource.Login_Server_Extended_Information_Template,
                            Environment.NewLine);
                    }
                    else if (exception is TimeoutException)
                    {
                        errorMessage = LocalizationResource.Login_Timeout;
                        extendedErrorMessage = string.Format(LocalizationResource.Login_Timeout_Extended_Information_Template,
                            Environment.NewLine);
                    }
                    else // this clause is some reasonable default behavior. We don't know exactly what has gone wrong, so just give the users something
                    {
                        errorMessage = LocalizationResource.Login_Unexpected;
                        extendedErrorMessage = string.Format(LocalizationResource.Login_Unexpected_Extended_Information_Template,
                            Environment.NewLine);
                    }

                    throw new CheckCredentialsException(errorMessage, extendedErrorMessage, exception);
                }

                if (task.IsFaulted)
                {
                    errorMessage = LocalizationResource.Login_Unexpected;
                    extendedErrorMessage =
                        string.Format(LocalizationResource.Login_Unexpected_Extended_Information_Template, Environment.NewLine);
                    throw new CheckCredentialsException(errorMessage, extendedErrorMessage, task.Exception);
                }

                // task.Result throws for a cancelled task, and the outer catch then reports an
                // unexpected error.
                if (task.Result.Status == OperationStatus.Success)
                {
                    return;
                }

                // DecodeResult always throws, so a non-success status never falls through as a
                // pass.
                DecodeResult(task.Result, serverUrl);
            }
            catch (CheckCredentialsException)
            {
                throw;
            }
            catch
            {
                var errorMessage = LocalizationResource.Login_Unexpected;
                var extendedErrorMessage = string.Format(LocalizationResource.Login_Unexpected_Extended_Information_Template,
                    Environment.NewLine);

                throw new CheckCredentialsException(errorMessage, extendedErrorMessage, null);                
            }
        }

        /// <summary>
        /// Follows InnerException links to the end. An exception with no inner one is returned as
        /// is.
        /// </summary>
        private static Exception GetInnermostException(Exception exception)
        {
            var innerException = exception;
            while (innerException.InnerException != null)
            {
                innerException = innerException.InnerException;
            }

            return innerException;
        }

        /// <summary>
        /// Maps every non-success credential status to texts and ends in a throw. A status not
        /// listed keeps the default message, which names the status value.
        /// </summary>
        private static void DecodeResult(ServerCheckCredentialsQueryResult result, string serverUrl)
        {
            var errorMessage = $"Unknown CredentialStatus {result.CredentialStatus.ToString()}";
            var extendedMessage = "This is due to a programming error that should not reach the eyes of a customer.";
            switch (result.CredentialStatus)
            {
                case CredentialStatus.TimeSkewIssue:
                    errorMessage = LocalizationResource.Login_Time_Skew_Information;
                    extendedMessage = string.Format(
                        LocalizationResource.Login_Time_Skew_Extended_Information_Template,
                        result.ServerUtcDateTime.ToLocalTime(),
                        DateTime.UtcNow.ToLocalTime(), Environment.NewLine);
                    break;

                case CredentialStatus.URLDoesNotMatchCertificate:
                    errorMessage = LocalizationResource.Login_URLMismatch;
                    extendedMessage = string.Format(LocalizationResource.Login_URLMismatch_ExtendedInfo,
                        result.ServerEndpointHost, serverUrl, Environment.NewLine);
                    break;

                case CredentialStatus.ActiveDirectoryAuthenticationError:
                    errorMessage = LocalizationResource.Login_ActiveDirectoryAuthenticationErrorMessage;
                    extendedMessage = string.Format(LocalizationResource.Login_ActiveDirectoryAuthenticationExtended_Information_Template, Environment.NewLine);
                    break;

                case CredentialStatus.InvalidUserNameOrPassword:
                    // The only case that throws a different construction here, using the
                    // validation-failure factory with just the bad-credentials text.
                    throw CheckCredentialsException.ValidationFailedException(LocalizationResource.Login_BadUserNameOrPassword);

                case CredentialStatus.DatabaseConnectionError:
                    errorMessage = LocalizationResource.Login_DatabaseConnectionErrorMessage;
                    extendedMessage = string.Format(LocalizationResource.Login_DatabaseConnectionExtended_Information_Template,
                        result.DatabaseName, Environment.NewLine);

                    break;
                case CredentialStatus.DatabaseCredentialsError:
                    errorMessage = LocalizationResource.Login_DatabaseCredentialsErrorMessage;

                    extendedMessage = string.Format(LocalizationResource.Login_DatabaseCredentialsExtended_Information_Template,
                        result.DatabaseName, result.IisUsername, result.ModuleMessagingServiceUsername,
                        Environment.NewLine);

                    break;
                case CredentialStatus.DatabaseUnexpectedError:
                    errorMessage = LocalizationResource.Login_DatabaseUnexpectedErrorMessage;
                    extendedMessage = string.Format(LocalizationResource.Login_DatabaseUnexpectedExtended_Information_Template,
                        Environment.NewLine);
                    break;
                case CredentialStatus.DatabaseMigrationsError:
                    errorMessage = LocalizationResource.Login_DatabaseMigrationsErrorMessage;
                    extendedMessage = string.Format(LocalizationResource.Login_DatabaseMigrationsExtended_Information_Template,
                        Environment.NewLine);
                    break;               
                case CredentialStatus.Fail:
                    errorMessage = LocalizationResource.Login_UnexpectedServerErrorMessage;
                    extendedMessage = string.Format(LocalizationResource.Login_UnexpectedServerExtended_Information_Template,
                        Environment.NewLine);
                    break;
                case CredentialStatus.TemporarilyBlocked:
                    // Without a block end time, the default message set above is kept.
                    if (result.UserBlockedUntilUtc.HasValue)
                    {
                        errorMessage = BlockUserMessage(result.UserBlockedUntilUtc.Value.ToLocalTime());
                    }
                    extendedMessage = null;
                    break;

                case CredentialStatus.OpenIdInvalidSubject:
                    errorMessage = LocalizationResource.Login_OpenIdInvalidSubject;
                    extendedMessage = null;
                    break;

                // These OpenID statuses all share the bad-configuration texts.
                case CredentialStatus.OpenIdFailedToLoadMetadata:
                case CredentialStatus.OpenIdFailedToRetrieveJwks:
                case CredentialStatus.OpenIdIssuerNotConfigured:
                case CredentialStatus.OpenIdSubjectNotConfigured:
                case CredentialStatus.OpenIdSubjectAlreadyInUse:
                case CredentialStatus.OpenIdInvalidConfiguration:
                case CredentialStatus.OpenIdInternalError:
                case CredentialStatus.OpenIdNoMatchingSubjectError:
                case CredentialStatus.OpenIdInvalidToken:
                case CredentialStatus.OpenIdTokenExpired:
                case CredentialStatus.OpenIdInvalidAudience:
                    errorMessage = LocalizationResource.Login_OpenIdBadConfiguration;
                    extendedMessage = string.Format(LocalizationResource.Login_OpenIdBadConfigurationExtendedMessage, Environment.NewLine);
                    break;

                case CredentialStatus.OpenIdJwksException:
                case CredentialStatus.OpenIdTechnicalIssue:
                    errorMessage = LocalizationResource.Login_OpenIdInternalError;
                    extendedMessage = string.Format(LocalizationResource.Login_OpenIdInternalErrorExtendedMessage, Environment.NewLine);
                    break;

                case CredentialStatus.OpenIdUsernameClaimNotPresent:
                    errorMessage = LocalizationResource.Login_OpenIdUsernameClaimNotPresent;
                    extendedMessage = null;
                    break;
            }

            throw new CheckCredentialsException(errorMessage, extendedMessage, null);
        }

        /// <summary>
        /// Builds the text for a temporarily blocked user from the local unblock time. One second
        /// or less left, including a time already passed, shows 5 seconds. Under a minute shows the
        /// seconds part, so 42.7 seconds shows 42. Otherwise it shows hour and minute as plain
        /// integers, so 14:05 appears as "14:5.".
        /// </summary>
        private static string BlockUserMessage(DateTime time)
        {
            var timeLeft = time.Subtract(DateTime.Now);
            if ((int)timeLeft.TotalSeconds <= 1)
            {
                return LocalizationResource.Login_BlockedUserLeft +
                       5
                       + LocalizationResource.Login_BlockSeconds;
            }

            if (timeLeft.TotalSeconds < 60)
            {
                return LocalizationResource.Login_BlockedUserLeft + timeLeft.Seconds + LocalizationResource.Login_BlockSeconds;
            }

            return LocalizationResource.Login_BlockedUser + time.Hour + ":" +
                          time.Minute + ".";
        }

        /// <summary>
        /// Uses TimeSpan.Zero to mean that the binding's default send timeout is kept.
        /// </summary>
        public static T CreateChannelWithIssuedToken<T>(SecurityToken token, EndpointAddress address)
            where T : class
        {
            return CreateChannelWithIssuedToken<T>(token, address, TimeSpan.Zero);
        }

        /// <summary>
        /// Creates a proxy of contract T that presents an already issued bearer token to the
        /// service at the address, with raised message and reader limits for large replies.
        /// </summary>
        public static T CreateChannelWithIssuedToken<T>(SecurityToken token, EndpointAddress address, TimeSpan sendTimeout)
            where T : class
        {
            var binding = new WS2007FederationHttpBinding(WSFederationHttpSecurityMode.TransportWithMessageCredential);
            binding.Security.Message.EstablishSecurityContext = false;
            binding.Security.Message.IssuedKeyType = SecurityKeyType.BearerKey;

            binding.ReaderQuotas.MaxStringContentLength = 16777216; // 16MB
            binding.ReaderQuotas.MaxArrayLength = 10485760; // 10MB
            binding.ReaderQuotas.MaxBytesPerRead = 16384; // 16kB

            // 2147483647 is int.MaxValue, so received message size and buffer pool are not limited
            // below the type's range.
            binding.MaxReceivedMessageSize = 2147483647;
            binding.MaxBufferPoolSize = 2147483647;
            binding.SendTimeout = sendTimeout != TimeSpan.Zero ? sendTimeout : binding.SendTimeout;

            var factory = new ChannelFactory<T>(binding, address);

            if (factory.Credentials != null)
            {
                factory.Credentials.SupportInteractive = false;
                factory.Credentials.UseIdentityConfiguration = true;
            }

            return factory.CreateChannelWithIssuedToken(token);
        }

        /// <summary>
        /// Create a model containing the Host & Port used when evaluating the 
        /// information in the token (looking up server address and port in app.config)
        /// </summary>
        public static ServerEndpointModel GetServerEndpointModel()
        {
            if (serverEndpointModelSingelton != null)
            {
                return serverEndpointModelSingelton;
            }

            serverEndpointModelSingelton = new ServerEndpointModel
            {
                Host = ConfigurationManager.AppSettings.Get("ServerUrl"),
                Port = int.Parse(ConfigurationManager.AppSettings.Get("ServerPort"))
            };

            return serverEndpointModelSingelton;
        }

        /// <summary>
        /// Only the token is dropped; the refresh timer is left as it is.
        /// </summary>
        public static void ClearToken()
        {
            tokenSingelton = null;
        }

        /// <summary>
        /// Replaces all claims on the current thread principal's identity with the given claims,
        /// under claimLock. It throws InvalidCastException if that identity is not a
        /// ClaimsIdentity.
        /// </summary>
        internal static void RegisterClaims(IEnumerable<Claim> claims)
        {
            if (dontStoreClaimsInThreadPrincipal)
                return;

            lock (claimLock)
            {
                var currentIdentity = (ClaimsIdentity)Thread.CurrentPrincipal.Identity;

                // A service identity is updated in place and its principal is kept. Every old
                // claim is removed, including the service claim, which returns only if the new
                // claims carry it.
                if (currentIdentity.Claims.Any(item => item.Type == "urn:claim:unite/service"))
                {
                    // Service identity is already set. Update claims.
                    foreach (var claim in currentIdentity.Claims.ToList())
                    {
                        currentIdentity.TryRemoveClaim(claim);
                    }

                    // A hash claim with a fresh GUID is added when the issued claims have none, so
                    // the value changes on every registration.
                    if (!claims.Any(claim => claim.Type == "http://schemas.xmlsoap.org/ws/2005/05/identity/claims/hash"))
                    {
                        currentIdentity.AddClaim(new Claim("http://schemas.xmlsoap.org/ws/2005/05/identity/claims/hash",
                            Guid.NewGuid().ToString()));
                    }

                    currentIdentity.AddClaims(claims);
                }
                else
                {
                    // Update claims of user.
                    foreach (var claim in currentIdentity.Claims.ToList())
                    {
                        currentIdentity.TryRemoveClaim(claim);
                    }

                    if (!claims.Any(claim => claim.Type == "http://schemas.xmlsoap.org/ws/2005/05/identity/claims/hash"))
                    {
                        currentIdentity.AddClaim(new Claim("http://schemas.xmlsoap.org/ws/2005/05/identity/claims/hash",
                            Guid.NewGuid().ToString()));
                    }

                    currentIdentity.AddClaims(claims);

                    // Create a new identity and apply all the claims from old identity plus the new claims.
                    try
                    {
                        // The new principal takes the updated claims with "Password" as
                        // authentication type and becomes the current thread principal and the
                        // AppDomain default for threads created later.
                        var newUserClaims = new ClaimsPrincipal(new ClaimsIdentity(currentIdentity.Claims, "Password"));

                        Thread.CurrentPrincipal = newUserClaims;
                        AppDomain.CurrentDomain.SetPrincipalPolicy(PrincipalPolicy.NoPrincipal);
                        AppDomain.CurrentDomain.SetThreadPrincipal(newUserClaims);
                    }
                    catch (System.Security.Policy.PolicyException)
                    {
                        // Calling AppDomain.SetPrincipalPolicy on a thread with NoPrincipal policy (already called )
                    }
                }
            }
        }

        /// <summary>
        /// Parses the response's claims, pushes them into the thread principal and returns them as
        /// a new identity.
        /// </summary>
        private static ClaimsIdentity GetClaimsIdentity(RequestSecurityTokenResponse rstr)
        {
            var claims = GetClaims(rstr);
            RegisterClaims(claims);
            return new ClaimsIdentity(claims, "Password");
        }

        /// <summary>
        /// Reads claims straight from the SAML 1.0 assertion XML. It returns null when the token
        /// element has no owner document or no AttributeStatement child.
        /// </summary>
        private static List<Claim> GetClaims(RequestSecurityTokenResponse rstr)
        {
            var securityToken = rstr.RequestedSecurityToken.SecurityTokenXml;

            if (securityToken.OwnerDocument == null)
                return null;

            var nsmgr = new XmlNamespaceManager(securityToken.OwnerDocument.NameTable);

            nsmgr.AddNamespace("saml", "urn:oasis:names:tc:SAML:1.0:assertion");

            var attributeStatement = securityToken.SelectSingleNode("saml:AttributeStatement", nsmgr);

            if (attributeStatement == null)
                return null;
            var attributes = attributeStatement.SelectNodes(@"saml:Attribute", nsmgr);
            var claims = new List<Claim>();
            for (var i = 0; attributes != null && i < attributes.Count; i++)
            {
                var attributeNode = attributes[i];
                if (attributeNode.Attributes == null)
                    continue;

                // Claim type is namespace plus "/" plus name. For example, namespace "urn:a" and
                // name "role" give "urn:a/role". A missing attribute throws
                // NullReferenceException.
                var claimType = attributeNode.Attributes["AttributeNamespace"].Value + @"/" +
                                attributeNode.Attributes["AttributeName"].Value;


                // Each text node of each AttributeValue becomes its own claim of that type, so a
                // multi-valued attribute yields several claims.
                var attributeValues = attributeNode.SelectNodes(@"saml:AttributeValue/text()", nsmgr);

                if (attributeValues != null)
                    claims.AddRange(attributeValues.Cast<XmlText>().Select(value => new Claim(claimType, value.Value)));
            }

            return claims;
        }
    }
}
