/*
 * Event View clients reach the server only through this facade. They log in by password or by
 * OpenID token, register and activate clients, read and change client and global settings, and
 * look up users and locations. Every call except ServerUrl returns a Task and must be awaited.
 */
namespace Ascom.Unite.EventView.Presentation.Facades
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    using Ascom.Unite.EventAggregator.UtilityLibrary;
    using Ascom.Unite.EventView.Presentation.Models;
    using Ascom.Unite.Presentation.Facades.Models;

    /// <summary>
    /// Calls of the Event View clients on the Event Aggregator API.
    /// </summary>
    public interface IEventViewFacade
    {
        string ServerUrl { get; }

        /// <summary>
        /// automaticLoginRetries is passed with the credentials, so each caller decides whether
        /// failed logins are tried again.
        /// </summary>
        Task LoginWithUsernamePassword(string username, string password, bool automaticLoginRetries);

        Task LoginWithOpenIdToken(string openIdIdentityToken, bool automaticLoginRetries);

        /// <summary>
        /// The client's version and the minimum supported server version are sent when a client is
        /// registered.
        /// </summary>
        Task<Guid> NewEventViewClient(Guid clientId, string clientDescription, string computerName, Version clientVersion, Version minimumSupportedServerVersion);

        Task<bool> IsDispatchClient(Guid clientId);

        Task<bool> IsDispatchClientDefault(Guid clientId);

        /// <summary>
        /// Takes the same version data as registration, so activation can be checked against the
        /// versions.
        /// </summary>
        Task<EventViewClientIsActivateModel> CheckIfEventViewClientIsActivated(Guid clientId, Version clientVersion, string clientDescription, Version minimumSupportedServerVersion);

        Task<EventViewClientSettingsModel> GetEventViewClientSettings(string username);

        Task<EventViewClientActivateModel> GetEventViewClient(Guid clientId);

        Task<IEnumerable<EventViewClientActivateModel>> GetEventViewClients();

        Task<EventViewClientActivateModel> UpdateEventViewClientSettings(EventViewClientActivateModel clientModel);

        Task DeleteEventViewClient(Guid clientId);

        /// <summary>
        /// Users are looked up per server endpoint and locations per site, so the id alone does not
        /// identify one.
        /// </summary>
        Task<UserModel> GetUser(int id, ServerEndpointModel endpoint);

        Task<LocationModel> GetLocation(int id, SiteModel site);

        Task SetAllowDispatcherMode(Guid clientId, bool isAllowed);

        Task SaveGlobalSettings(GlobalSettingsModel globalSettingsModel);

        Task<GlobalSettingsModel> GetGlobalSettings();

        /// <summary>
        /// The identity of the logged-in user.
        /// </summary>
        Task<UserIdentityInfo> GetCurrentUser();
    }
}
