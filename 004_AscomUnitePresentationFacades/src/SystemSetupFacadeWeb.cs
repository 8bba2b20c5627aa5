/*
 * Gives the presentation layer a Task-returning client for system setup data: applications, device
 * types, sites, Active Directory settings and groups, and modules. The constructor points the base
 * facade at a relative service address. Every method follows one path: it converts the
 * presentation models into service data contracts with the converter classes, and hands FromAsync
 * a lambda that starts the matching Begin call. It also hands FromAsync a lambda that reads the
 * End call's reply and converts it back into models. This class keeps no fields of its own, so
 * each call stands alone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using Ascom.Unite.Presentation.Facades.Converters;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.DuplexServices.Facades;

namespace Ascom.Unite.Presentation.Facades
{
    public partial class SystemSetupFacadeWeb :
        FacadeWeb<ISystemSetupServiceAsync>,
        ISystemSetupFacade
    {
        #region .ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="SystemSetupFacadeWeb" /> class. 
        /// </summary>  
        public SystemSetupFacadeWeb()
            : base(new Uri("Services/SystemSetupAggregationServiceHost.svc", UriKind.Relative))
        {
        }       

        #endregion 

        #region Application
        /// <summary>
        /// Unlike the paged lists below, EndGetApplications yields the items directly, so no Result
        /// property is read.
        /// </summary>
        public virtual Task<IEnumerable<ApplicationModel>> GetApplications(ServerEndpointModel endpoint)
        {
            // The conversion in Select is lazy, so each ApplicationConverter.Convert runs only
            // when the caller enumerates the returned sequence, and again on every new
            // enumeration.
            return this.FromAsync(
                (client, callback) => client.BeginGetApplications(ServerEndpointConverter.Convert(endpoint), callback, null),
                (client, asyncResult) => client.EndGetApplications(asyncResult).Select(item => ApplicationConverter.Convert(item)));
        }
        #endregion Application

        #region Device type methods       

        /// <summary>
        /// Returns device type matching the ID from the server.
        /// </summary>
        /// <param name="deviceTypeId">Device type ID.</param>
        public virtual Task<DeviceTypeModel> GetDeviceType(Guid deviceTypeId, ServerEndpointModel endpoint)
        {
            // Whatever EndGetDeviceType returns, null included, goes straight to
            // DeviceTypeConverter.Convert; this method adds no null check.
            return this.FromAsync(
                (client, callback) => client.BeginGetDeviceType(deviceTypeId, ServerEndpointConverter.Convert(endpoint), callback, null),
                (client, asyncResult) => DeviceTypeConverter.Convert(client.EndGetDeviceType(asyncResult)));
        }

        /// <summary>
        /// Get a list of all device types available.
        /// </summary>  
        public virtual Task<IEnumerable<DeviceTypeModel>> GetDeviceTypes(ServerEndpointModel endpoint)
        {
            // The two literal arguments sit where SearchSites passes Index and BatchCount: 0 as
            // the start and int.MaxValue (2147483647) as the count, so one call spans the widest
            // possible range. The reply is a wrapper whose Result holds the device types.
            return this.FromAsync(
               (client, callback) => client.BeginGetDeviceTypes(ServerEndpointConverter.Convert(endpoint), 0, int.MaxValue, callback, null),
               (client, asyncResult) => client.EndGetDeviceTypes(asyncResult).Result.Select(item => DeviceTypeConverter.Convert(item)));
        }

        #endregion

        #region Site methods

        /// <summary>
        /// Returns the site with the specified ID.
        /// </summary>
        /// <param name="siteId">Site ID</param> 
        public virtual Task<SiteModel> GetSite(int siteId, ServerEndpointModel endpoint)
        {
            // siteId and the converted endpoint go to the service as they are, and the single
            // reply is mapped back with SiteConverter.
            return this.FromAsync(
                (client, callback) => client.BeginGetSite(siteId, ServerEndpointConverter.Convert(endpoint), callback, null),
                (client, asyncResult) => SiteConverter.Convert(client.EndGetSite(asyncResult)));
        }

        /// <summary>
        /// Get list of sites.
        /// </summary> 
        public virtual Task<IEnumerable<SiteModel>> GetSites(ServerEndpointModel endpoint)
        {
            // Like GetDeviceTypes, it asks from 0 for up to int.MaxValue items and converts each
            // entry of the reply's Result.
            return this.FromAsync(
                (client, callback) => client.BeginGetSites(ServerEndpointConverter.Convert(endpoint), 0, int.MaxValue, callback, null),
                (client, asyncResult) => client.EndGetSites(asyncResult).Result.Select(item => SiteConverter.Convert(item)));
        }

        /// <summary> 
        /// Search sites. 
        /// </summary>
        /// <param name="pattern">Search pattern.</param>
        /// <param name="state">The state of the search operation.</param>
        /// <returns>List of sites.</returns>
        public virtual Task<Tuple<IEnumerable<SiteModel>, SearchStateModel>> SearchSites(string pattern, SearchStateModel state, IEnumerable<SiteSearchFilterModel> filters)
        {
            // Filters are converted eagerly into a List before the service call, so the Begin
            // lambda captures a finished list. A null filters argument is passed on as null rather
            // than as an empty list.
            var filtersParameter = filters != null ? filters.Select(filter => SiteSearchFilterConverter.Convert(filter)).ToList() : null;
            
            // state must not be null, because its Index and BatchCount are read when the Begin
            // call is built. Unlike the other site queries, no server endpoint is sent.
            return this.FromAsync(
                (client, callback) => client.BeginSearchSites(pattern, state.Index, state.BatchCount, filtersParameter, callback, null),
                (client, asyncResult) =>
                {
                    // The reply is read once and used twice: its Result gives the sites, and the
                    // whole reply gives the returned search state.
                    var result = client.EndSearchSites(asyncResult);
                    // The next SearchStateModel comes from the reply itself rather than from the
                    // incoming state, so a caller passes the returned state back to fetch the
                    // following batch.
                    return Tuple.Create(result.Result.Select(site => SiteConverter.Convert(site)), SearchStateConverter.Convert(result));
                });
        }

        /// <summary>
        /// Add the supplied site.
        /// </summary>
        /// <param name="site">Site.</param>
        /// <param name="error"> Add site failed error. </param>
        /// <returns>Added site</returns>
        public virtual Task<SiteModel> AddSite(SiteModel site, Func<Exception, bool> error = null)
        {
            // The optional error callback is handed to FromAsync unchanged, and the reply is the
            // site as the service returns it, converted back into a model.
            return this.FromAsync(
                (client, callback) => client.BeginAddSite(SiteConverter.Convert(site), callback, null),
                (client, asyncResult) => SiteConverter.Convert(client.EndAddSite(asyncResult)), error);
        }

        /// <summary>
        /// Persist in-memory changes to the supplied site.
        /// </summary>
        /// <param name="site">Site.</param>
        /// <param name="error"> Update site failed error. </param>
        /// <returns>Updated site.</returns>
        public virtual Task<SiteModel> UpdateSite(SiteModel site, Func<Exception, bool> error = null)
        {
            // Mirrors AddSite, calling the update pair instead; callers should use the returned
            // model, since it is rebuilt from the service reply.
            return this.FromAsync(
                (client, callback) => client.BeginUpdateSite(SiteConverter.Convert(site), callback, null),
                (client, asyncResult) => SiteConverter.Convert(client.EndUpdateSite(asyncResult)), error);
        }

        /// <summary>
        /// The site is sent embedded in the Active Directory contract rather than as a separate
        /// argument, and no endpoint is passed.
        /// </summary>
        public virtual Task<ActiveDirectoryValidationModel> ValidateActiveDirectoryDomain(ActiveDirectoryModel activeDirectory, SiteModel site)
        {
            // Both conversions run at call time, before FromAsync starts. The Site property must
            // be set on the contract before the Begin lambda sends it.
            ActiveDirectoryDataContract activeDirectoryDataContract = ActiveDirectoryConverter.Convert(activeDirectory);
            activeDirectoryDataContract.Site = SiteConverter.Convert(site);

            return this.FromAsync(
                (client, callback) => client.BeginValidateActiveDirectoryDomain(activeDirectoryDataContract, callback, null),
                (client, asyncResult) => ActiveDirectoryValidationConverter.Convert(client.EndValidateActiveDirectoryDomain(asyncResult)));
        }
        /// <summary>
        /// Same contract building as the validation call, but the error callback is forwarded and
        /// the saved settings come back as a model.
        /// </summary>
        public virtual Task<ActiveDirectoryModel> SaveActiveDirectory(ActiveDirectoryModel activeDirectory, SiteModel site, Func<Exception, bool> error = null)
        {
            ActiveDirectoryDataContract activeDirectoryDataContract = ActiveDirectoryConverter.Convert(activeDirectory);
            activeDirectoryDataContract.Site = SiteConverter.Convert(site);

            return this.FromAsync(
                (client, callback) => client.BeginSaveActiveDirectory(activeDirectoryDataContract, callback, null),
                (client, asyncResult) => ActiveDirectoryConverter.Convert(client.EndSaveActiveDirectory(asyncResult)), error);
        }
        /// <summary>
        /// Unlike validation and save, this call also sends an endpoint, taken from
        /// site.ServerEndpoint, so site and its ServerEndpoint must not be null.
        /// </summary>
        public virtual Task DeleteActiveDirectory(ActiveDirectoryModel activeDirectory, SiteModel site)
        {
            ActiveDirectoryDataContract activeDirectoryDataContract = ActiveDirectoryConverter.Convert(activeDirectory);
            activeDirectoryDataContract.Site = SiteConverter.Convert(site);

            // EndDeleteActiveDirectory only completes the call; nothing from the reply is
            // converted.
            return this.FromAsync(
                (client, callback) => client.BeginDeleteActiveDirectory(activeDirectoryDataContract, ServerEndpointConverter.Convert(site.ServerEndpoint), callback, null),
                (client, asyncResult) => client.EndDeleteActiveDirectory(asyncResult));
        }

        /// <summary>
        /// Get ActiveDirectory for site
        /// </summary>
        /// <param name="site">The site to get the ActiveDirectory for</param>
        /// <param name="endpoint">The endpoint</param>
        /// <returns>The site ActiveDirectory</returns>
        public virtual Task<ActiveDirectoryModel> GetActiveDirectory(SiteModel site, ServerEndpointModel endpoint)
        {
            // The site is converted again here on its own, separate from the Active Directory
            // contract used by the save and delete calls.
            return this.FromAsync(
                (client, callback) => client.BeginGetActiveDirectory(SiteConverter.Convert(site), ServerEndpointConverter.Convert(endpoint), callback, null),
                (client, asyncResult) => ActiveDirectoryConverter.Convert(client.EndGetActiveDirectory(asyncResult)));
        }

        /// <summary>
        /// The file import reply uses the same contract shape as Active Directory, so it is
        /// converted with ActiveDirectoryConverter and returned as an ActiveDirectoryModel.
        /// </summary>
        public virtual Task<ActiveDirectoryModel> GetFileImport(SiteModel site, ServerEndpointModel endpoint)
        {
            return this.FromAsync(
                (client, callback) => client.BeginGetFileImport(SiteConverter.Convert(site), ServerEndpointConverter.Convert(endpoint), callback, null),
                (client, asyncResult) => ActiveDirectoryConverter.Convert(client.EndGetFileImport(asyncResult)));
        }

        /// <summary>
        /// Get ActiveDirectoryGroup related to the site activeDirectory
        /// </summary>
        /// <param name="activeDirectoryId">The ID of the ActiveDirectory to get the groups for</param>
        /// <param name="endpoint">The endpoint</param>
        /// <returns>The list of groups</returns>
        public virtual Task<IEnumerable<ActiveDirectoryGroupModel>> GetActiveDirectoryGroups(int activeDirectoryId, ServerEndpointModel endpoint)
        {
            // The groups are looked up by the Active Directory's numeric Id alone, not by the
            // whole model.
            return this.FromAsync(
                (client, callback) => client.BeginGetActiveDirectoryGroups(activeDirectoryId, ServerEndpointConverter.Convert(endpoint), callback, null),
                (client, asyncResult) => client.EndGetActiveDirectoryGroups(asyncResult).Select(item => ActiveDirectoryGroupConverter.Convert(item)));
        }

        /// <summary>
        /// The End reply is returned as is, with no converter, because it is already a sequence of
        /// strings.
        /// </summary>
        public virtual Task<IEnumerable<string>> GetAvailableActiveDirectoryGroups(ActiveDirectoryModel activeDirectory, ServerEndpointModel endpoint)
        {
            return this.FromAsync(
                (client, callback) => client.BeginGetAvailableActiveDirectoryGroups(ActiveDirectoryConverter.Convert(activeDirectory), ServerEndpointConverter.Convert(endpoint), callback, null),
                (client, asyncResult) => client.EndGetAvailableActiveDirectoryGroups(asyncResult));
        }

        /// <summary>
        /// group.ActiveDirectory must not be null, since its Id is sent beside the converted group
        /// to name the parent Active Directory.
        /// </summary>
        public virtual Task<ActiveDirectoryGroupModel> AddActiveDirectoryGroup(ActiveDirectoryGroupModel group, ServerEndpointModel endpoint)
        {
            // The group is converted once, outside the lambdas, and that contract is what the
            // Begin call captures and sends.
            ActiveDirectoryGroupDataContract convertedGroup = ActiveDirectoryGroupConverter.Convert(group);
            return this.FromAsync(
                (client, callback) => client.BeginAddActiveDirectoryGroup(convertedGroup, group.ActiveDirectory.Id, ServerEndpointConverter.Convert(endpoint), callback, null),
                (client, asyncResult) => ActiveDirectoryGroupConverter.Convert(client.EndAddActiveDirectoryGroup(asyncResult)));
        }

        /// <summary>
        /// The id list goes to the service unconverted, and the End call only completes the
        /// operation.
        /// </summary>
        public virtual Task DeleteActiveDirectoryGroups(List<int> activeDirectoryGroupIds, ServerEndpointModel endpoint)
        {
            return this.FromAsync(
                (client, callback) => client.BeginDeleteActiveDirectoryGroups(activeDirectoryGroupIds, ServerEndpointConverter.Convert(endpoint), callback, null),
                (client, asyncResult) => client.EndDeleteActiveDirectoryGroups(asyncResult));
        }

        /// <summary>
        /// Same shape as the group delete: ids and endpoint are sent, and no result is read back.
        /// </summary>
        public virtual Task SetActiveDirectoryGroupRunImport(List<int> activeDirectoryGroupIds, ServerEndpointModel endpoint)
        {
            return this.FromAsync(
                (client, callback) => client.BeginSetActiveDirectoryGroupRunImport(activeDirectoryGroupIds, ServerEndpointConverter.Convert(endpoint), callback, null),
                (client, asyncResult) => client.EndSetActiveDirectoryGroupRunImport(asyncResult));
        }

        /// <summary>
        /// Delete the supplied site.
        /// </summary>
        /// <param name="site">Site to delete.</param>
        /// <param name="error"> Delete site failed error. </param>
        public virtual Task DeleteSite(SiteModel site, Func<Exception, bool> error = null)
        {
            // Like AddSite and UpdateSite, this forwards the optional error callback to FromAsync.
            // Unlike them, it returns no model.
            return this.FromAsync(
                (client, callback) => client.BeginDeleteSite(SiteConverter.Convert(site), callback, null),
                (client, asyncResult) => client.EndDeleteSite(asyncResult),error);
        }

        #endregion

        #region Module methods

        /// <summary>
        /// Returns the module with the specified ID.
        /// </summary>
        /// <param name="moduleId">Module ID</param> 
        /// <param name="site">The site</param>
        public virtual Task<ModuleModel> GetModule(int moduleId, SiteModel site)
        {
            // The module is looked up by its id together with the whole converted site. No
            // separate endpoint is passed here.
            return this.FromAsync(
                (client, callback) => client.BeginGetModule(moduleId, SiteConverter.Convert(site), callback, null),
                (client, asyncResult) => ModuleConverter.Convert(client.EndGetModule(asyncResult)));
        }

        #endregion
        }
}
