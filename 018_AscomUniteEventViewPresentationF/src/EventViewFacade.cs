namespace Ascom.Unite.EventView.Presentation.Facades
{
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.IdentityModel.Tokens;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    using Ascom.Unite.EventAggregator.Integration;
    using Ascom.Unite.EventAggregator.UtilityLibrary;
    using Ascom.Unite.EventAggregator.UtilityLibrary.Settings;
    using Ascom.Unite.EventView.Presentation.Facades.Converters;
    using Ascom.Unite.EventView.Presentation.Models;
    using Ascom.Unite.EventView.Services.DataContracts;
    using Ascom.Unite.Presentation.Facades;
    using Ascom.Unite.Presentation.Facades.Models;

    /// <summary>
    /// Helper class for communicating with the Event Aggregator API.
    /// </summary>
    public class EventViewFacade : IEventViewFacade
    {
        /// <summary>
        /// Instance for the singleton.
        /// </summary>
        private static EventViewFacade instance;

        private EventAggregatorApiClient gatorApi;

        private AuthenticationHelper authenticationHelper;

        private Task initTask;

        private SiteSettings site;

        bool useSamlToken;

        string username;

        string password;

        string openIdAccessToken;

        /// <summary>
        /// Initializes a new instance of the <see cref="EventViewFacade"/> class.
        /// </summary>
        protected EventViewFacade()
        {
            this.useSamlToken = true;
            // A server URL from the single sign-on session wins over the app.config value. The
            // config value is used only when the session one is null or empty.
            var uri = string.IsNullOrEmpty(ClaimsIdentitySessionManager.ServerUrl) ? ConfigurationManager.AppSettings.Get("ServerUrl") : ClaimsIdentitySessionManager.ServerUrl;
            var portString = string.IsNullOrEmpty(ClaimsIdentitySessionManager.ServerPort) ? ConfigurationManager.AppSettings.Get("ServerPort") : ClaimsIdentitySessionManager.ServerPort;
            // Throws when neither source gives a numeric port, so the singleton cannot be created
            // without one.
            int port = int.Parse(portString);
            this.site = new SiteSettings()
            {
                ServerUrl = uri,
                ServerPort = port,
            };

            this.authenticationHelper = new AuthenticationHelper(this.site);
            // The API client is handed the helper's CurrentUser at construction, so it must be
            // created after the authentication helper.
            this.gatorApi = new EventAggregatorApiClient(this.authenticationHelper.CurrentUser, this.site);

            // Subscribe before the first login starts, so a refresh failure during that login is
            // not missed.
            this.authenticationHelper.RefreshTokenFailed += this.AuthenticationHelper_RefreshTokenFailed;

            // Login starts in the background with the single sign-on token and infinite retries.
            // Every public call awaits initTask before touching the API, so no request goes out
            // before a successful sign-in.
            this.initTask = Task.Run(() => this.Initialize());
        }

        /// <summary>
        /// Gets singleton instance.
        /// </summary>
        public static EventViewFacade Instance
        {
            // Lazy creation is not synchronized. Concurrent first calls can build two facades,
            // each starting its own login.
            get
            {
                if (instance == null)
                {
                    instance = new EventViewFacade();
                }

                return instance;
            }
        }

        /// <summary>
        /// Gets the ServerUrl.
        /// </summary>
        public string ServerUrl => this.site.ServerUrl;

        /// <summary>
        /// Logs in Event View client with username and password.
        /// </summary>
        /// <param name="username">username.</param>
        /// <param name="password">password.</param>
        /// <param name="automaticLoginRetries">automaticLoginRetries.</param>
        /// <returns>A Task that completes when the login is done.</returns>
        public async Task LoginWithUsernamePassword(string username, string password, bool automaticLoginRetries)
        {
            // Later refreshes and retries read these fields, so the chosen credentials stay in use
            // until another login method runs. Only one credential kind is set at a time; the
            // others are cleared.
            this.useSamlToken = false;
            this.username = username;
            this.password = password;
            this.openIdAccessToken = null;
            // The earlier initTask, for example an endless SAML retry loop, is not cancelled. It
            // keeps running alongside the new login.
            this.initTask = Task.Run(() => this.Initialize(automaticLoginRetries));
            await this.initTask;
        }

        /// <summary>
        /// Logs in Event View client with OpenId identity token.
        /// </summary>
        /// <param name="openIdIdentityToken">OpenId identity token.</param>
        /// <param name="automaticLoginRetries">automaticLoginRetries.</param>
        /// <returns>A Task that completes when the login is done.</returns>
        public async Task LoginWithOpenIdToken(string openIdIdentityToken, bool automaticLoginRetries)
        {
            // Clearing the user name and password leaves the OpenID token as the only credential
            // passed on.
            this.useSamlToken = false;
            this.username = null;
            this.password = null;
            this.openIdAccessToken = openIdIdentityToken;
            this.initTask = Task.Run(() => this.Initialize(automaticLoginRetries));
            await this.initTask;
        }

        /// <summary>
        /// Creates new EventViewClient.
        /// </summary>
        /// <param name="clientId">Client Id.</param>
        /// <param name="clientDescription">Client Description.</param>
        /// <param name="computerName">Computer Name.</param>
        /// <param name="clientVersion">Client version.</param>
        /// <param name="minimumSupportedServerVersion">minimumSupportedServerVersion.</param>
        /// <returns>A created client Id.</returns>
        public async Task<Guid> NewEventViewClient(Guid clientId, string clientDescription, string computerName, Version clientVersion, Version minimumSupportedServerVersion)
        {
            await this.initTask;
            return await this.gatorApi.ClientApi.ApiClientPostAsync(clientId, clientDescription, computerName, clientVersion.ToString(), minimumSupportedServerVersion.ToString());
        }

        /// <summary>
        /// Check if client is dispatch client based on clientId.
        /// </summary>
        /// <param name="clientId">Client id.</param>
        /// <returns>IsDispatchClient boolean.</returns>
        public async Task<bool> IsDispatchClient(Guid clientId)
        {
            await this.initTask;
            // The second argument is passed as false here and true in GetEventViewClient. Both
            // dispatch checks make their own request.
            var data = await this.gatorApi.ClientApi.ApiClientClientIdGetAsync(clientId, false);
            return data.IsDispatchClient;
        }

        /// <summary>
        /// Check if client is default dispatch client based on clientId.
        /// </summary>
        /// <param name="clientId">Client id.</param>
        /// <returns>IsDispatchClientDefault boolean.</returns>
        public async Task<bool> IsDispatchClientDefault(Guid clientId)
        {
            await this.initTask;
            var data = await this.gatorApi.ClientApi.ApiClientClientIdGetAsync(clientId, false);
            return data.IsDispatchClientDefault;
        }

        /// <summary>
        /// Checks if client that is connecting is activated.
        /// </summary>
        /// <param name="clientId">Client Id.</param>
        /// <param name="clientVersion">Client version.</param>
        /// <param name="clientDescription">Client description.</param>
        /// <param name="minimumSupportedServerVersion">Minimum supported server verison.</param>
        /// <returns>EventViewClientIsActivateModel.</returns>
        public async Task<EventViewClientIsActivateModel> CheckIfEventViewClientIsActivated(Guid clientId, Version clientVersion, string clientDescription, Version minimumSupportedServerVersion)
        {
            await this.initTask;
            var client = await this.gatorApi.ClientApi.ApiClientCheckIfEventViewClientIsActivatedPutAsync(clientId, clientVersion.ToString(), clientDescription, minimumSupportedServerVersion.ToString());
            return EventViewClientIsActivateConverter.Convert(client);
        }

        /// <summary>
        /// Sends http request to get Event View Client settings.
        /// </summary>
        /// <param name="username">username.</param>
        /// <returns>EventViewClientSettingsModel.</returns>
        public async Task<EventViewClientSettingsModel> GetEventViewClientSettings(string username)
        {
            await this.initTask;
            var client = await this.gatorApi.ClientApi.ApiClientSettingsByUsernameUsernameGetWithHttpInfoAsync(username);
            // The API call does not throw on an empty body. A null Data is turned into an
            // exception carrying the server's error text.
            if (client.Data is null)
            {
                throw new Exception(client.ErrorText);
            }

            return EventViewClientSettingsConverter.Convert(client.Data);
        }

        /// <summary>
        /// Gets EventViewClient based on clientId.
        /// </summary>
        /// <param name="clientId">Client Id.</param>
        /// <returns>EventViewClientActivateModel.</returns>
        public async Task<EventViewClientActivateModel> GetEventViewClient(Guid clientId)
        {
            await this.initTask;
            var client = await this.gatorApi.ClientApi.ApiClientClientIdGetAsync(clientId, true);
            return EventViewClientActivateConverter.Convert(client);
        }

        /// <summary>
        /// Gets EventViewClient library.
        /// </summary>
        /// <returns>List of EventViewClients.</returns>
        public async Task<IEnumerable<EventViewClientActivateModel>> GetEventViewClients()
        {
            await this.initTask;
            var clients = await this.gatorApi.ClientApi.ApiClientGetAsync();
            // The conversion is deferred: each enumeration of the result converts the items again.
            return clients.Select(item =>
            {
                return EventViewClientActivateConverter.Convert(item);
            });
        }

        /// <summary>
        /// Updates EventViewClientSettings with provided data.
        /// </summary>
        /// <param name="clientModel">EventViewClientActivateModel.</param>
        /// <returns>EventViewClientActivateModel.</returns>
        public async Task<EventViewClientActivateModel> UpdateEventViewClientSettings(EventViewClientActivateModel clientModel)
        {
            await this.initTask;
            var client = EventViewClientActivateConverter.Populate(clientModel);
            return EventViewClientActivateConverter.Convert(await this.gatorApi.ClientApi.ApiClientPutAsync(client));
        }

        /// <summary>
        /// Deletes EventViewClient based on clientId.
        /// </summary>
        /// <param name="clientId">Client Id.</param>
        /// <returns>A Task that represents the asynchronous operation.</returns>
        public async Task DeleteEventViewClient(Guid clientId)
        {
            await this.initTask;
            await this.gatorApi.ClientApi.ApiClientClientIdDeleteAsync(clientId);
        }

        /// <summary>
        /// Gets User returned from server based on provided User id.
        /// </summary>
        /// <param name="id">User id.</param>
        /// <param name="endpoint">Endpoint.</param>
        /// <returns>UserModel.</returns>
        public virtual async Task<UserModel> GetUser(int id, ServerEndpointModel endpoint)
        {
            await this.initTask;
            var user = await this.gatorApi.UniteApi.ApiUniteUserUserIdGetAsync(id);
            return Ascom.Unite.Presentation.Facades.Converters.UserConverter.Convert(user);
        }

        /// <summary>
        /// Gets Location returned from server based on provided Location id.
        /// </summary>
        /// <param name="id">Location id.</param>
        /// <param name="site">Site.</param>
        /// <returns>LocationModel.</returns>
        public virtual async Task<LocationModel> GetLocation(int id, SiteModel site)
        {
            await this.initTask;
            var location = await this.gatorApi.UniteApi.ApiUniteLocationLocationIdGetAsync(id);
            return Ascom.Unite.Presentation.Facades.Converters.LocationConverter.Convert(location);
        }

        /// <summary>
        /// Sets whether dispatcher mode is allowed for the client.
        /// </summary>
        /// <param name="clientId">Client Id.</param>
        /// <param name="isAllowed">IsAllowed.</param>
        /// <returns>A Task that represents the asynchronous operation.</returns>
        public virtual async Task SetAllowDispatcherMode(Guid clientId, bool isAllowed)
        {
            await this.initTask;
            await this.gatorApi.ClientApi.ApiClientSetAllowDispatcherModePostAsync(clientId, isAllowed);
        }

        /// <summary>
        /// Save Global Settings.
        /// </summary>
        /// <param name="globalSettingsModel">GlobalSettingsModel.</param>
        /// <returns>A Task that represents the asynchronous operation.</returns>
        public virtual async Task SaveGlobalSettings(GlobalSettingsModel globalSettingsModel)
        {
            await this.initTask;
            var dataModel = GlobalSettingsConverter.Populate(globalSettingsModel);
            await this.gatorApi.GlobalSettingsApi.ApiGlobalSettingsPostAsync(dataModel);
        }

        /// <summary>
        /// Gets Global Settings.
        /// </summary>
        /// <returns>GlobalSettingsModel.</returns>
        public virtual async Task<GlobalSettingsModel> GetGlobalSettings()
        {
            await this.initTask;
            return GlobalSettingsConverter.Convert(await this.gatorApi.GlobalSettingsApi.ApiGlobalSettingsGetAsync());
        }

        /// <summary>
        /// Gets CurrentUser.
        /// </summary>
        /// <returns>UserIdentityInfo.</returns>
        public async Task<UserIdentityInfo> GetCurrentUser()
        {
            await this.initTask;
            // This returns the same object the API client was built with, as it stands once the
            // pending login has finished.
            return this.authenticationHelper.CurrentUser;
        }

        /// <summary>
        /// Signs in, retrying every 5 seconds until it succeeds while automaticLoginRetries is
        /// true. With retries off, a single failure is rethrown, so the task faults and awaiting
        /// callers see the error. Any exception,
        /// including a null SAML token, counts as a failed attempt.
        /// </summary>
        private async Task Initialize(bool automaticLoginRetries = true)
        {
            bool isInitialized = false;
            // The condition is checked after each attempt, so at least one login is always tried,
            // even when retries are off.
            do
            {
                try
                {
                    AuthenticationHelper.LoginCredentials authCredentials;

                    // useSamlToken is only true until one of the explicit login methods runs.
                    // After that, refreshes and retries reuse the stored user name, password or
                    // OpenID token.
                    if (this.useSamlToken)
                    {
                        // The cast yields null when the session token is missing or of another
                        // type. Reading TokenXml then throws, and that is treated as a failed
                        // attempt and retried.
                        var token = ClaimsIdentitySessionManager.GetToken() as GenericXmlSecurityToken;
                        authCredentials = new AuthenticationHelper.LoginCredentials
                        {
                            SamlToken = token.TokenXml.OuterXml,
                        };
                    }
                    else
                    {
                        authCredentials = new AuthenticationHelper.LoginCredentials()
                        {
                            UserName = this.username,
                            Password = this.password,
                            OpenIdToken = this.openIdAccessToken,
                        };
                    }

                    await this.authenticationHelper.Login(authCredentials, CancellationToken.None);
                    isInitialized = true;
                }
                catch
                {
                    if (automaticLoginRetries)
                    {
                        // Delay only when another attempt will follow. Without retries the error
                        // is passed on to the caller.
                        await Task.Delay(5000);
                    }
                    else
                    {
                        throw;
                    }
                }
            }
            while (!isInitialized && automaticLoginRetries);
        }

        private void AuthenticationHelper_RefreshTokenFailed(object sender, string e)
        {
            // Replacing initTask makes every later facade call wait for the new login. Calls
            // already awaiting the previous task are not held back. The default argument means a
            // refresh failure always retries until it succeeds.
            this.initTask = Task.Run(() => this.Initialize());
        }
    }
}
