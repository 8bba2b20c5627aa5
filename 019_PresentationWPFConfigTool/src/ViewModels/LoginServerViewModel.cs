/*
 * Runs the login window of the configuration tool. It builds a server list from app settings, the
 * registry and, optionally, a tenant query. For the chosen server it points
 * ClaimsIdentitySessionManager at that address and fetches the server's OpenID settings, which
 * decide between local and OpenID login. Both login paths go through ValidateUser, which installs
 * tokens and checks a required claim, and then through CompleteLogin, which remembers the server,
 * may run the auto-updater and starts the shell. Aup mode adds a first OpenID sign-in whose tokens
 * are used only to fetch tenants, and AupMode tracks that flow. Most UI state changes go through
 * the facade Dispatcher because results arrive on task continuations.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Configuration;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using Ascom.Unite.ApplicationProperties;
using Ascom.Unite.AutoUpdater;
using Ascom.Unite.AutoUpdater.Models;
using Ascom.Unite.Presentation;
using Ascom.Unite.Presentation.Common;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Exceptions;
using Ascom.Unite.Presentation.Facades.Extensions;
using Ascom.Unite.Services;
using Ascom.Unite.Services.Commands.AnonymousQueries;
using Ascom.Unite.Services.Commands.QueryResults;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.UtilityLibrary.Extensions;
using Ascom.Unite.UtilityLibrary.DotNet.Extensions;
using IdentityModel.OidcClient;
using Microsoft.Win32;
using Newtonsoft.Json;
using Prism.Commands;
using Presentation.WPF.ConfigTool.Helpers;
using Presentation.WPF.ConfigTool.Resources;
using Presentation.WPF.ConfigTool.Views;

namespace Presentation.WPF.ConfigTool.ViewModels
{
    public class LoginServerViewModel : LoginViewModelBase
    {
        /// <summary>
        /// Registry key that holds the name of the last server used to log in. CompleteLogin writes
        /// it, and GetMultiServerUrls and GetAupTenants read it to preselect a server.
        /// </summary>
        private const string keyName = @"HKEY_CURRENT_USER\Software\Ascom\Ascom Unite Admin\Preferences";
        private const string lastUsedServerName = "LastUsedServer";
        /// <summary>
        /// The four Aup connection values come from app settings in GetAupSettings. Aup mode is
        /// enabled only when all four are non-empty.
        /// </summary>
        private string aupAuthority = string.Empty;
        private string aupClientId = string.Empty;
        /// <summary>
        /// Tokens kept from an Aup sign-in so that LoginOpenId can reuse them instead of opening
        /// the browser again. ValidateOpenIdTokens clears them after a failed validation.
        /// </summary>
        private string aupIdentityToken;
        private string aupAccessToken;
        private string aupScope = string.Empty;
        private string aupWpfRedirectUri = string.Empty;

        // default OIDC settings
        private string openIdAuthority = string.Empty;
        /// <summary>
        /// Filled from the selected server's OpenID settings by SetServerValuesAndGetOpenIdSettings
        /// and used to build the OIDC client options when not in AupLogin mode.
        /// </summary>
        private string openIdClientId = string.Empty;
        private string openIdScope = string.Empty;
        private string openIdWpfRedirectUri = string.Empty;
        private string openIdClickMessage = string.Empty;
        private string openIdSwitchMessage = string.Empty;
        private ObservableCollection<ServerViewModel> servers = new ObservableCollection<ServerViewModel>();
        private ServerViewModel selectedServer;
        /// <summary>
        /// Entry built from the ServerUrl and ServerPort app settings. It always sits first in the
        /// list built by GetMultiServerUrls.
        /// </summary>
        private ServerViewModel installedServer;
        private AupModeEnum aupMode = AupModeEnum.None;
        private bool multiServerMode;

        public LoginServerViewModel(LoginView ownerWindow)
        {
            // Kept so the username box can be focused when local login becomes active.
            Window = ownerWindow;

            // Cancelling the login window ends the whole application.
            CancelCommand = new DelegateCommand(() => { Application.Current.Shutdown(); });
            // Async work runs inside an Action, so the Dispatcher call returns at the first await
            // and errors do not reach the caller; LoginOpenId catches its own exceptions.
            this.LogInCommand = new DelegateCommand(() => Ascom.Unite.Presentation.Facades.Dispatcher.Invoke(new Action(async () => await Login())), CanLogin);
            this.LogInOpenIDCommand = new DelegateCommand(() => Ascom.Unite.Presentation.Facades.Dispatcher.Invoke(new Action(async () => await LoginOpenId())), () => true);
            this.SwitchLoginCommand = new DelegateCommand(() => Ascom.Unite.Presentation.Facades.Dispatcher.Invoke(new Action(() => SwitchLoginMethod())), () => true);
            // Local login is forced until the server's OpenID settings arrive, and both login
            // modes stay off until then.
            ForceLoginLocal = true;
            LoginUsingOIDC = LoginUsingLocal = false;
            ReadMoreCommand = new DelegateCommand(DoReadMoreCommand);

            // A "/tokentimeout" startup argument means the session expired, so the window opens
            // already showing the timeout message as an error.
            if (Application.Current is IClaimsIdentityManagerLogout app && app.StartupArgs.Contains("/tokentimeout"))
            {
                Information = LocalizationResource.Login_SessionHasTimedOut;
                IsLoginError = true;
            }

            InstalledServerAddress = ConfigurationManager.AppSettings["ServerUrl"];
            // The port defaults to 443 when the setting is missing.
            InstalledServerPort = AppSettings.GetSafe<int>("ServerPort", 443);

            // Order matters. Aup settings are read first, then the server list is built and a
            // server is selected, which already triggers the OpenID settings fetch. The explicit
            // call after that returns early when the session already points at the same address
            // and port.
            GetAupSettings();
            GetMultiServerUrls();
            SetServerValuesAndGetOpenIdSettings();
        }

        private DelegateCommand getServersFromAupCommand;

        public DelegateCommand GetServersFromAupCommand
        {
            get
            {
                // Created lazily on first access and cached.
                return getServersFromAupCommand ?? (getServersFromAupCommand = new DelegateCommand(
                    () =>
                    {
                        // Switching to AupLogin makes LoginOpenId use the Aup client options and
                        // send the resulting tokens to the tenant query instead of logging in.
                        AupMode = AupModeEnum.AupLogin;
                        LoginOpenId();
                    }));
            }
        }

        public bool ServerMode { get; set; } = true;

        /// <summary>
        /// Points the session at the selected server, or at the installed one when none is
        /// selected, then recreates the web command facades and asynchronously fetches that
        /// server's OpenID settings to choose the login mode.
        /// </summary>
        private void SetServerValuesAndGetOpenIdSettings()
        {
            // With no selection but a session that already has both URL and port, the existing
            // session target is kept.
            if (SelectedServer == null && !ClaimsIdentitySessionManager.ServerUrl.IsNullOrEmpty() && !ClaimsIdentitySessionManager.ServerPort.IsNullOrEmpty())
            {
                return;
            }

            string address = SelectedServer?.Address ?? InstalledServerAddress;
            string port = (SelectedServer?.Port ?? InstalledServerPort).ToString();

            // Nothing to do when the target is unchanged. The comparison ignores case, so "Host"
            // and "host" on the same port count as the same server and no second fetch runs.
            if (address.Equals(ClaimsIdentitySessionManager.ServerUrl, StringComparison.OrdinalIgnoreCase) && port.Equals(ClaimsIdentitySessionManager.ServerPort, StringComparison.OrdinalIgnoreCase))
            {
                return;
            }

            ClaimsIdentitySessionManager.ServerUrl = address;
            ClaimsIdentitySessionManager.ServerPort = port;

            // The progress flag is set here and cleared in the final continuation whether or not
            // the query faulted.
            Ascom.Unite.Presentation.Facades.Dispatcher.BeginInvoke(new Action(() => { IsLoginInProgress = true; }));
            // New facade instances are created after the session URL and port are set, so the
            // queries that follow run against the newly chosen server.
            CommandFacade.Instance = new CommandFacadeWeb();
            CommandFacade.InstanceAnonymous = new CommandAnonymousFacadeWeb();
            // The query starts after a 50 ms delay on a continuation. Its failure is reported
            // through OpenIdSettingsErrorHandler, and the continuation below only skips reading
            // the result when the task is faulted.
            Task.Delay(50)
                .ContinueWith(async t =>
                    await CommandFacade.SendAnonymousQuery<OpenIdSettingsAnonymousQueryResult>(new OpenIdSettingsAnonymousQuery(), OpenIdSettingsErrorHandler)
                        .ContinueWith(task =>
                            {
                                if (!task.IsFaulted)
                                {
                                    Ascom.Unite.Presentation.Facades.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            var settings = task.Result.OpenIdSettings;
                                            this.openIdAuthority = settings.Authority;
                                            this.openIdClientId = settings.UniteAdminClientId;
                                            // OpenID login needs the feature enabled plus a
                                            // non-blank authority and client id. For example,
                                            // IsEnabled true with a blank client id gives OIDC
                                            // false, and local login and ForceLoginLocal become
                                            // true.
                                            this.LoginUsingOIDC = settings.IsEnabled && !string.IsNullOrWhiteSpace(openIdAuthority) && !string.IsNullOrWhiteSpace(openIdClientId);
                                            this.LoginUsingLocal = this.ForceLoginLocal = !this.LoginUsingOIDC;
                                            this.openIdScope = settings.Scope;
                                            this.openIdWpfRedirectUri = settings.WpfRedirectUri;
                                            // Without a display name only the generic switch-link
                                            // text is set, and the click message keeps its
                                            // previous value. With a name, both texts are built
                                            // from templates that include it.
                                            if (string.IsNullOrWhiteSpace(settings.DisplayName))
                                            {
                                                this.OpenIdSwitchMessage = LocalizationResource.Login_ActionLogin_OpenID_Link;
                                            }
                                            else
                                            {
                                                this.OpenIdClickMessage = string.Format(LocalizationResource.Login_OpenID_Click_Message_Template, settings.DisplayName);
                                                this.OpenIdSwitchMessage = string.Format(LocalizationResource.Login_ActionLogin_OpenID_Link_Template, settings.DisplayName);
                                            }

                                            if (this.LoginUsingLocal)
                                            {
                                                this.Window.Username.Focus();
                                            }
                                        }
                                    ));
                                }

                                Ascom.Unite.Presentation.Facades.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        IsLoginInProgress = false;
                                    }
                                ));
                            }
                        )
                );
        }

        /// <summary>
        /// The OpenID-configured authentication target, that must be agreed with by the user
        /// </summary>
        public string OpenIdClickMessage
        {
            // Stays empty until the fetched settings carry a display name.
            get => openIdClickMessage;

            set => this.SetProperty(ref this.openIdClickMessage, value);
        }

        public string OpenIdSwitchMessage
        {
            get => openIdSwitchMessage;

            set => this.SetProperty(ref this.openIdSwitchMessage, value);
        }

        /// <summary>
        /// Configured Server Address of the installed server
        /// </summary>
        public string InstalledServerAddress { get; set; }

        /// <summary>
        /// Port read from the ServerPort app setting, 443 by default.
        /// </summary>
        public int InstalledServerPort { get; set; }

        public ObservableCollection<ServerViewModel> Servers
        {
            get => this.servers;

            set
            {
                this.servers = value;
                this.OnPropertyChanged(() => this.Servers);
            }
        }

        /// <summary>
        /// Setting a server is not passive: the setter re-targets the session and refetches OpenID
        /// settings through SetServerValuesAndGetOpenIdSettings.
        /// </summary>
        public ServerViewModel SelectedServer
        {
            get
            {
                return this.selectedServer;
            }

            set
            {
                this.selectedServer = value;
                this.OnPropertyChanged(() => this.SelectedServer);
                SetServerValuesAndGetOpenIdSettings();
            }
        }

        public AupModeEnum AupMode
        {
            get => this.aupMode;

            set => this.SetProperty(ref this.aupMode, value);
        }

        public bool MultiServerMode
        {
            get => this.multiServerMode;

            set => this.SetProperty(ref this.multiServerMode, value);
        }

        public Version UniteAmVersion { get; private set; } = new Version();

        private void GetMultiServerUrls()
        {
            // The installed server uses its address as both name and address.
            this.installedServer = new ServerViewModel { Name = this.InstalledServerAddress, Address = this.InstalledServerAddress, Port = this.InstalledServerPort };
            this.Servers.Insert(0, installedServer);
            // Entries come from the comma-separated MultiServerUrls setting with empty entries
            // dropped. For example, "a,,b,a" yields "a", "b" and "a", and the second "a" is
            // skipped if the Equals check matches the first.
            var lstAdress = AppSettings.GetSafe<string>("MultiServerUrls", string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var address in lstAdress)
            {
                var server = ServerViewModel.FromUrlString(address);
                if (!this.Servers.Any(s => s.Equals(server)))
                {
                    this.Servers.Add(server);
                }
            }

            if (this.Servers.Any())
            {
                // Registry.GetValue returns the supplied default when the value is missing and
                // null when the key is missing, so both cases fall back to the first server's
                // name. A stored name that matches no entry also selects the first server.
                var readValue = Registry.GetValue(keyName, lastUsedServerName, this.Servers.First().Name)?.ToString() ?? this.Servers.First().Name;
                this.SelectedServer = this.Servers.FirstOrDefault(item => item.Name == readValue) ?? this.Servers.First();
            }

            // The server picker is shown only when there is more than the installed server.
            this.MultiServerMode = this.Servers.Count > 1;
        }

        private void GetAupSettings()
        {
            // Aup settings are read only when EnableAupMode is set and no Aup state is active yet.
            // If any of the four values is empty, a message box is shown and the mode stays None.
            if (AppSettings.GetSafe<bool>("EnableAupMode") && this.AupMode == AupModeEnum.None)
            {
                this.aupAuthority = AppSettings.GetSafe<string>("AupIdentityProviderUri");
                this.aupClientId = AppSettings.GetSafe<string>("AupClientId");
                this.aupScope = AppSettings.GetSafe<string>("AupScope");
                this.aupWpfRedirectUri = AppSettings.GetSafe<string>("AupCallBackUrl");
                if (!this.aupAuthority.IsNullOrEmpty() && !this.aupClientId.IsNullOrEmpty() && !this.aupWpfRedirectUri.IsNullOrEmpty() && !this.aupScope.IsNullOrEmpty())
                {
                    this.AupMode = AupModeEnum.Enabled;
                }
                else
                {
                    MessageBox.Show("Incomplete AupMode settings!");
                }
            }
            else
            {
                // Outside Aup mode, a list holding exactly one entry is emptied; any other count
                // is left as is.
                if (this.Servers.Count() == 1)
                {
                    this.Servers.Clear();
                }
            }
        }

        /// <summary>
        /// Queries the tenant list with the Aup access token and turns every tenant that has a URL
        /// setting into a server entry. On success those entries replace the server list; otherwise
        /// Aup mode drops back to Enabled and the identity-provider session is logged out.
        /// </summary>
        private async Task GetAupTenants(string identityToken, string accessToken)
        {
            try
            {
                AupMode = AupModeEnum.GetTenants;

                var baseUri = AppSettings.GetSafe<string>("AupBaseUri");
                // The request below has no URI of its own, so HttpClient posts it to this base
                // address.
                var client = new HttpClient { BaseAddress = new Uri(baseUri) };
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);

                // GraphQL query asking for each tenant's name and its key/value settings, sent as
                // a JSON body with a "query" property.
                var gql = new
                {
                    query = "query getTenants {\r\ntenants {\r\nname\r\nsettings {\r\n    settingKey\r\n    value\r\n}\r\n}\r\n}"
                };

                var request = new HttpRequestMessage
                {
                    Method = HttpMethod.Post,
                    Content = new StringContent(JsonConvert.SerializeObject(gql), Encoding.UTF8, "application/json"),
                };
                
                var servers = new List<ServerViewModel>();
                using var response = await client.SendAsync(request);
                response.EnsureSuccessStatusCode();
                var responseText = await response.Content.ReadAsStringAsync();
                var tenantsResult = GetTenantsResult.FromJson(responseText);
                if (tenantsResult != null)
                {
                    foreach (Tenant tenant in tenantsResult.Data.Tenants)
                    {
                        // The setting key is matched case-insensitively, and tenants without it
                        // are skipped.
                        Setting uniteUrl = tenant.Settings.FirstOrDefault(s => s.SettingKey.Equals("UniteUrl", StringComparison.OrdinalIgnoreCase));
                        if (uniteUrl != null)
                        {
                            servers.Add(ServerViewModel.FromNameAndUri(tenant.Name, uniteUrl.Value));
                        }
                    }
                }

                if (servers.Any())
                {
                    this.Servers.Clear();
                    // The tenant servers replace the whole list, including the installed entry,
                    // and are sorted by name. Selecting one below re-targets the session and
                    // fetches that server's OpenID settings.
                    this.Servers.AddRange(servers.OrderBy(item => item.Name));

                    var readValue = Registry.GetValue(keyName, lastUsedServerName, this.Servers.First().Name)?.ToString() ?? this.Servers.First().Name;
                    this.SelectedServer = this.Servers.FirstOrDefault(item => item.Name == readValue) ?? this.Servers.First();
                    if (this.SelectedServer == null)
                    {
                        this.SelectedServer = this.Servers.First();
                    }

                    // TenantsGotten makes the next LoginOpenId log in with its tokens rather than
                    // fetch tenants again.
                    this.AupMode = AupModeEnum.TenantsGotten;
                    this.MultiServerMode = true;
                }
                else
                {
                    // Do not allow login if there are no servers to use
                    this.Information = "No Unite servers found!";
                    // With no usable tenant, the error is shown, the identity-provider session is
                    // ended with the identity token as hint, and the mode returns to Enabled so
                    // the user can retry.
                    this.ExtendedInformation = "Either the tenant(s) lack the UniteUrl setting or you don't have access to them.";
                    this.IsLoginError = true;
                    await OpenIdLogout.Client.LogoutAsync(new LogoutRequest { IdTokenHint = identityToken });
                    this.AupMode = AupModeEnum.Enabled;
                }
            }
            catch (Exception)
            {
                // On failure the mode is reset and the identity-provider session ended before the
                // exception is rethrown to LoginOpenId.
                this.AupMode = AupModeEnum.Enabled;
                await OpenIdLogout.Client.LogoutAsync(new LogoutRequest { IdTokenHint = identityToken });
                throw;
            }
            finally
            {
                // Switch off login progress in all circumstances
                this.IsLoginInProgress = false;
            }
        }

        /// <summary>
        /// Invoked when the OpenID settings query fails. It switches the window to local login on
        /// the UI thread and shows an error note.
        /// </summary>
        private bool OpenIdSettingsErrorHandler(Exception arg)
        {
            Ascom.Unite.Presentation.Facades.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.LoginUsingOIDC = false;
                    this.LoginUsingLocal = this.ForceLoginLocal = !this.LoginUsingOIDC;
                    this.Information = "Error when getting OpenID settings";
                }));
            return true;
        }

        /// <summary>
        /// Follows the InnerException chain to its end; with A wrapping B wrapping C it returns C.
        /// An exception with no inner one is returned itself.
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

        private void DoReadMoreCommand()
        {
            // The text and extended text are passed as ToString delegates of the current strings
            // to the error dialog.
            CommonDialogHelpers.ShowInformationDialog(Information.ToString, this.ExtendedInformation.ToString, ModalDialogIconType.Error);
        }

        /// <summary>
        /// Shared check for both login paths. With no identity token it logs in with the entered
        /// username and password; otherwise it installs the OpenID tokens. It then requires an
        /// unexpired token and the login claim. Returns false after setting the error state on
        /// every failure.
        /// </summary>
        private bool ValidateUser(string identityToken = null, string accessToken = null)
        {
            try
            {
                IsLoginError = false;
                // Any previous token is cleared first, so a failed attempt cannot leave an older
                // session in place.
                ClaimsIdentitySessionManager.ClearToken();
                if (identityToken == null)
                {
                    ClaimsIdentitySessionManager.UseLoginName(useLoginName: true, saveToken: true, Username, Password);
                }
                else
                {
                    ClaimsIdentitySessionManager.UseOpenIdTokens(saveToken: true, identityToken, accessToken);
                }

                // The token counts as valid only while its ValidTo lies after the current UTC
                // time.
                var tokenIsValid = ClaimsIdentitySessionManager.GetToken2().ValidTo > DateTime.UtcNow;
                if (!tokenIsValid || !CheckClaims())
                {
                    // A valid token that fails the claim check is reported as access denied; an
                    // expired or invalid token gets the generic login error.
                    Information = tokenIsValid ? Manager.GetString("Login_AccessDenied") : Manager.GetString("Login_ErrorMessage");
                    Ascom.Unite.Presentation.Facades.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        this.Password = string.Empty;
                        this.IsLoginError = true;
                        this.IsLoginInProgress = false;
                    }));

                    this.InvokeLoginErrorEvent();
                    if (tokenIsValid)
                    {
                        // token is valid though the claim check failed, therefore must stop refreshing token
                        ClaimsIdentitySessionManager.StopRefreshTokenTimer();
                    }

                    return false;
                }

                return true;
            }
            catch (CheckCredentialsException e)
            {
                Information = e.Message;
                this.ExtendedInformation = e.ExtendedInformation;
                // Logs the inner exception when there is one, otherwise the exception itself.
                LoggerSupport.Write(System.Diagnostics.TraceEventType.Error, EventIds.Authorization, nameof(this.ValidateUser), e.InnerException ?? e);
                Ascom.Unite.Presentation.Facades.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.IsLoginError = true;
                    this.IsLoginInProgress = false;
                }));
                return false;
            }
            catch (Exception e)
            {
                var innerExceptionMessageAddedMessageSeparately = false;
                var innerException = e;
                // The exception message is first tried as a resource key. For example, a message
                // that is no key gives the generic login error as Information and the innermost
                // exception's message as ExtendedInformation; a message that is a key gives its
                // text and empty extended information.
                Information = Manager.GetString(innerException.Message) ?? Manager.GetString("Login_ErrorMessage");
                if (!string.IsNullOrEmpty(Manager.GetString(innerException.Message)))
                {
                    innerExceptionMessageAddedMessageSeparately = true;
                }

                this.ExtendedInformation = innerExceptionMessageAddedMessageSeparately ? string.Empty : GetInnermostException(innerException).Message;

                LoggerSupport.Write(System.Diagnostics.TraceEventType.Error, EventIds.Authorization, nameof(ValidateUser), e);
                Ascom.Unite.Presentation.Facades.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.IsLoginError = true;
                    this.IsLoginInProgress = false;
                }));
                return false;
            }
        }

        private bool CheckClaims()
        {
            // The claim must have the service type and the login value, compared through
            // EqualsWithoutScope.
            if (ClaimsIdentitySessionManager.Current.User.ClaimsIdentity.Claims.Any(claim => claim.EqualsWithoutScope("urn:claim:unite/service", "UniteAMLogin")))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Swaps the two modes: local takes the old OIDC value and OIDC is inverted. For example,
        /// OIDC true and local false becomes local true and OIDC false, and the username box gets
        /// focus.
        /// </summary>
        private void SwitchLoginMethod()
        {
            this.LoginUsingLocal = this.LoginUsingOIDC;
            this.LoginUsingOIDC = !this.LoginUsingOIDC;
            IsLoginError = false;
            if (this.LoginUsingLocal)
            {
                this.Window.Username.Focus();
            }
        }

        private async Task LoginOpenId()
        {
            // If the server's OpenID authority equals the Aup authority (ignoring case) and Aup
            // tokens are stashed, those tokens are validated directly and no browser sign-in is
            // opened.
            var useExisting = (openIdAuthority?.Equals(aupAuthority, StringComparison.OrdinalIgnoreCase) ?? false) && this.aupIdentityToken != null && this.aupAccessToken != null;
            if (useExisting)
            {
                await ValidateOpenIdTokens(this.aupIdentityToken, this.aupAccessToken);
                return;
            }

            IsLoginInProgress = true;
            IsLoginError = false;
            var app = Application.Current as IClaimsIdentityManagerLogout;
            // The "/openidtest" startup argument shortens the sign-in timeout and ends in a
            // token-refresh test instead of a real login.
            var openidtest = app.StartupArgs.Contains("/openidtest"); // invoke simple test of token refresh and end
            // Only AupLogin uses the Aup identity provider; every other mode uses the settings
            // fetched from the selected server.
            var options = this.AupMode != AupModeEnum.AupLogin
                              ? new OidcClientOptions
                              {
                                  Authority = this.openIdAuthority,
                                  ClientId = this.openIdClientId,
                                  RedirectUri = this.openIdWpfRedirectUri,
                                  Scope = this.openIdScope
                              }
            : new OidcClientOptions
            {
                Authority = this.aupAuthority,
                ClientId = this.aupClientId,
                RedirectUri = this.aupWpfRedirectUri,
                Scope = this.aupScope
            };

            options.Browser = new WpfEmbeddedBrowser();
            options.Policy.Discovery.ValidateEndpoints = false; // Endpoint validation is turned off as the identity provider sends additional endpoints that cannot be validated
            var oidcClient = new OidcClient(options);

            try
            {
                // Cancel if user takes more than 60s to log in or 10s if this is an open id test
                var cts = new System.Threading.CancellationTokenSource();
                // The browser sign-in is cancelled after 60 seconds, or after 10 seconds in OpenID
                // test mode.
                cts.CancelAfter(openidtest ? TimeSpan.FromSeconds(10) : TimeSpan.FromSeconds(60));
                var result = await oidcClient.LoginAsync(cancellationToken: cts.Token);

                if (result.IsError)
                {
                    this.IsLoginInProgress = false;
                    // A user cancel only clears the progress flag and returns without marking an
                    // error.
                    if (result.Error.Equals("UserCancel"))
                    {
                        Information = "user cancelled"; // unlocalised value never shown as Cancel button not visible
                        return;
                    }

                    LoggerSupport.Write(System.Diagnostics.TraceEventType.Error, EventIds.Authorization, nameof(LoginOpenId), result.Error);
                    // An invalid_scope error gets its own message; every other error gets the
                    // generic OpenID error message.
                    if (result.Error.Equals("invalid_scope"))
                    {
                        Information = Manager.GetString("Login_OpenId_Invalid_Scope_Error_Message");
                    }
                    else
                    {
                        Information = Manager.GetString("Login_OpenId_Unexpected_Error_Message");
                    }

                    Ascom.Unite.Presentation.Facades.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            this.IsLoginError = true;
                        }));

                    return;
                }
                
                var accessToken = result.AccessToken;
                var identityToken = result.IdentityToken;

                // stash server for reset Token Refresh Timer
                OpenIdLogout.Client = oidcClient;
                OpenIdLogout.LoginUsingOIDC = this.LoginUsingOIDC;
                OpenIdLogout.OpenIdToken = identityToken;

                if (!string.IsNullOrEmpty(result.Error))
                {
                    Information = Manager.GetString("Login_OpenId_Unexpected_Error_Message");
                    LoggerSupport.Write(System.Diagnostics.TraceEventType.Error, EventIds.Authorization, nameof(LoginOpenId), result.Error);
                    Ascom.Unite.Presentation.Facades.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            this.IsLoginError = true;
                            this.IsLoginInProgress = false;
                        }));

                    return;
                }                
                
                // User info is requested with the access token before the tokens are used.
                await oidcClient.GetUserInfoAsync(accessToken);

                // In None, Enabled or TenantsGotten mode the tokens log the user into the server
                // straight away.
                // In AupLogin mode they are only used to fetch tenants.
                if (this.AupMode.OneOf(new[] { AupModeEnum.None, AupModeEnum.Enabled, AupModeEnum.TenantsGotten }))
                {
                    await ValidateOpenIdTokens(identityToken, accessToken, openidtest);
                    return;
                }

                if (AupMode == AupModeEnum.AupLogin)
                {
                    // stash tokens but don't login
                    this.aupIdentityToken = identityToken;
                    this.aupAccessToken = accessToken;

                    // After the tenants are listed, the settings fetch is called again for the
                    // server then selected; it returns early if the session already points there.
                    await GetAupTenants(result.IdentityToken, result.AccessToken);
                    this.SetServerValuesAndGetOpenIdSettings();
                }
            }
            catch (Exception e)
            {
                // A cancelled task wrapped in InvalidOperationException gets the canceled message.
                // Any other exception gets the generic server error, with the innermost message as
                // extended text unless the message is a resource key.
                if (e is System.InvalidOperationException && e.InnerException is System.Threading.Tasks.TaskCanceledException)
                {
                    Information = Manager.GetString("Login_OpenId_Task_Canceled_Message");
                }
                else
                {
                    var innerExceptionMessageAddedMessageSeparately = false;
                    var innermostException = e;
                    Information = Ascom.Unite.Presentation.Facades.Resources.LocalizationResource.Login_UnexpectedServerErrorMessage;
                    if (!string.IsNullOrEmpty(Manager.GetString(innermostException.Message)))
                    {
                        innerExceptionMessageAddedMessageSeparately = true;
                    }

                    ExtendedInformation = innerExceptionMessageAddedMessageSeparately ? string.Empty : GetInnermostException(innermostException).Message;
                    if (this.AupMode == AupModeEnum.AupLogin)
                    {
                        ExtendedInformation = ExtendedInformation;
                        LoggerSupport.Write(System.Diagnostics.TraceEventType.Error, EventIds.Authorization, "Ascom Admin Login", e);
                    }
                    else if (this.AupMode == AupModeEnum.GetTenants)
                    {
                        // In GetTenants mode the extended text is prefixed so the error names the
                        // tenant query.
                        ExtendedInformation = "Getting tenants from Ascom Admin. " + ExtendedInformation;
                        LoggerSupport.Write(System.Diagnostics.TraceEventType.Error, EventIds.Authorization, "Get tenants from Ascom Admin", e);
                    }
                    else
                    {
                        LoggerSupport.Write(System.Diagnostics.TraceEventType.Error, EventIds.Authorization, "OpenIdLogin", e);
                    }
                }

                Ascom.Unite.Presentation.Facades.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.IsLoginError = true;
                    this.IsLoginInProgress = false;
                }));
            }
        }

        /// <summary>
        /// Validates OpenID tokens through ValidateUser. On failure it clears the stashed Aup
        /// tokens, so the next attempt signs in through the browser again, and logs out at the
        /// identity provider. In test mode it runs the refresh test and returns false without
        /// completing the login.
        /// </summary>
        private async Task<bool> ValidateOpenIdTokens(string identityToken, string accessToken, bool openIdTestMode = false)
        {
            if (!ValidateUser(identityToken, accessToken))
            {
                this.aupAccessToken = this.aupIdentityToken = null;
                await OpenIdLogout.Client.LogoutAsync(new LogoutRequest { IdTokenHint = identityToken });
                return false;
            }

            if (openIdTestMode)
            {
                TestRefreshToken();
                this.IsLoginInProgress = false;
                return false; // Invoke simple test of token refresh and end
            }

            await CompleteLogin();
            return true;
        }

        private void TestRefreshToken()
        {
            // Forces a refresh and shows a confirmation only when the new token's ValidFrom
            // differs from the original's. When it does not differ, nothing is shown.
            var originalToken = ClaimsIdentitySessionManager.GetToken();
            ClaimsIdentitySessionManager.RefreshToken(true);
            var newToken = ClaimsIdentitySessionManager.GetToken();
            if (newToken != null && newToken.ValidFrom != originalToken.ValidFrom)
            {
                MessageBox.Show("OpenIdTest - RefreshToken works");
            }
        }

        private async Task Login()
        {
            // Local login only clears the progress flag through ValidateUser's failure paths.
            IsLoginInProgress = true;
            if (!ValidateUser())
            {
                return;
            }

            await CompleteLogin();
        }

        /// <summary>
        /// Saves the chosen server for next time, may run the auto-updater, then reloads licensed
        /// products and starts the configuration shell. The shell starts only when the application
        /// implements ILicensedApplication.
        /// </summary>
        private async Task CompleteLogin()
        {
            if (this.SelectedServer != null)
            {
                Registry.SetValue(keyName, lastUsedServerName, this.SelectedServer.Name);
            }

            // In multi-server mode the selected server's name is recorded in the application
            // properties; this assumes a server is selected.
            if (this.multiServerMode)
            {
                ApplicationPropertiesSingleton.Instance.ServerName = this.SelectedServer.Name;
            }

            // Auto-update runs only when it is enabled and the session still targets the installed
            // server address, so tenant and other servers skip it.
            if (AppSettings.Get<bool>("EnableAutoUpdate") && InstalledServerAddress == ClaimsIdentitySessionManager.ServerUrl)
            {
                var pluginInfo = new PluginInfo();
                if (!await GetExternalPluginFiles(pluginInfo))
                {
                    // Failure to read plugin info ends the application; GetExternalPluginFiles has
                    // already shown a message.
                    Application.Current.Shutdown();
                    return;
                }

                // When the updater reports true, the method returns without starting the shell.
                if (await Ascom.Unite.AutoUpdater.AutoUpdate.UpdateIfNecessary(new Uri(AppSettings.Get<string>("AutoUpdateManifestUrl")), "Resources/Images/Admin-64x64.png", "Resources/Images/Admin.ico", pluginInfo, false))
                {
                    return;
                }
            }

            // Ensure loaded products are loaded before launching the configtool, as all modules will be launched
            if (Application.Current is ILicensedApplication application)
            {
                // The continuation runs after the reload, off the UI thread. Publish-subscribe is
                // started there, and the auto-lock settings, the bootstrapper and the login event
                // then run on the UI dispatcher.
                application.ReloadLicensedProducts().ContinueWith(task => {
                    StartPublishSubscribe();
                    Ascom.Unite.Presentation.Facades.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (Application.Current is IAutoLockApp autoLockApp)
                    {
                        autoLockApp.LoadAutoLockSettingsAsync();
                    }

                    ConfigToolBootStrapper ctbs = new ConfigToolBootStrapper();
                    ctbs.Run();
                    this.InvokeLoginEvent();
                })); });
            }
        }

        /// <summary>
        /// The modules' server notifications (licence utilisation, event view clients, reports)
        /// only arrive once the shared pub/sub client runs. It is started off the UI thread before
        /// the shell is composed; a failure is logged.
        /// </summary>
        private static void StartPublishSubscribe()
        {
            // Started only once; an already running client is left as is.
            if (!PublishSubscribeFacade.Instance.IsStarted())
            {
                // The same logging method receives both error callbacks.
                PublishSubscribeFacade.Instance.StartSync(LogPublishSubscribeError, LogPublishSubscribeError);
            }
        }

        private static void LogPublishSubscribeError(Exception exception)
        {
            LoggerSupport.Write(System.Diagnostics.TraceEventType.Error, EventIds.None, nameof(StartPublishSubscribe), exception);
        }

        /// <summary>
        /// Application identifier used to pick this tool's entry out of the server's application
        /// list.
        /// </summary>
        static readonly Guid UniteAdminIdentifier = Ascom.Unite.Services.DataContracts.Constants.PlatformApplicationIdentifierGuid;

        /// <summary>
        /// Asks Server facade to get ApplicationLights and return data on ConfigTool updates
        /// </summary>
        /// <returns>False if getting the application plugin info failed, otherwise true</returns>
        async Task<bool> GetExternalPluginFiles(PluginInfo pluginInfo)
        {
            // Host shown in the error dialog; it is null when the facade is not a web facade.
            var host = (CommandFacade.Instance as FacadeWeb<Ascom.Unite.Services.Commands.ICommandServiceAsync>)?.Endpoint.Host;

            try
            {
                var lights = await CommandFacade.SendAnonymousQuery<ApplicationLightQueryResult>(new ApplicationLightAnonymousQuery(true));
                // No matching entry means no plugin data is needed, and true is returned. More
                // than one match makes SingleOrDefault throw, which ends in the catch and returns
                // false.
                var server = lights.ApplicationLights.SingleOrDefault(a => a.ApplicationIdentifier == UniteAdminIdentifier);
                if (server == null)
                {
                    return true;
                }

                // Servers older than 3.4.0.15929 do not provide plugin data, so pluginInfo is left
                // empty. For example, "3.4.0.15930" is not older, so the plugin query runs.
                if (GetVersion(server.Version) < new Version(3, 4, 0, 15929))
                {
                    return true;
                }

                // for servers 3.4.0 and later get plugin file data
                var result = await CommandFacade.SendAnonymousQuery<ApplicationPluginsQueryResult>(new ApplicationPluginsAnonymousQuery(), exception => true);
                pluginInfo.ApplicationPlugins.AddRange(result.ApplicationPlugins.Select(ap => new ApplicationPlugin
                {
                    ApplicationIdentifier = ap.ApplicationIdentifier,
                    Description = ap.Description,
                    PluginFolder = ap.PluginFolder,
                    PluginFiles = ap.PluginFiles.Select(pf => new Ascom.Unite.AutoUpdater.Models.PluginFile
                    {
                        FileName = pf.FileName,
                        Version = pf.Version,
                        FileSize = pf.FileSize
                    }).ToList()
                }));
                return true;
            }
            catch (Exception ex)
            {
                // log and put up a dialog box and return false
                LoggerSupport.Write(System.Diagnostics.TraceEventType.Critical, EventIds.None, $"Unexpected error in {nameof(GetExternalPluginFiles)}", ex);
                // The false result makes CompleteLogin shut the application down, as the dialog
                // text says.
                MessageBox.Show($"Error when getting application plugin info from {host}." + Environment.NewLine + Environment.NewLine + "The application will close.", "Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }

            // local function
            static Version GetVersion(string version)
            {
                Version ver = new Version(0, 0, 0, 0);
                Version.TryParse(version.Split(' ')[0], out ver);
                return ver;
            }
        }

        /// <summary>
        /// States of the Aup flow. None: Aup is off. Enabled: settings are complete. AupLogin: the
        /// tenant sign-in was requested. GetTenants: the tenant query is running. TenantsGotten:
        /// servers come from tenants and the next sign-in logs in.
        /// </summary>
        public enum AupModeEnum
        {
            None,
            Enabled,
            AupLogin,
            GetTenants,
            TenantsGotten
        }
    }
}
