/*
 * Turns site, module, category, device-type and location requests into Tasks by pairing a Begin
 * call and an End call on the service client and passing both to FromAsync. Each begin lambda
 * converts the presentation model argument into a service data contract with a converter before
 * the call. Each end lambda converts the service reply back into presentation models. Methods that
 * take an optional error callback pass it to FromAsync as a third argument. List results are built
 * with LINQ Select, so converting each item is deferred until the caller enumerates the sequence.
 */
using Ascom.Unite.Presentation.Facades.Converters;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.DataContracts;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;

namespace Ascom.Unite.Presentation.Facades
{
    public partial class SystemSetupFacadeWeb : FacadeWeb<ISystemSetupServiceAsync>, ISystemSetupFacade, IFacadeBase
    {
        #region ModuleOperator

        /// <summary>
        /// The module is converted before the Begin call, and the single capability reply is
        /// converted in the end lambda; no error callback is passed here.
        /// </summary>
        public virtual Task<CapabilityModel> GetCapability(ModuleModel module)
        {
            return FromAsync(
                (client, callback) => client.BeginGetCapability(ModuleConverter.Convert(module), callback, null),
                (client, asyncResult) => CapabilityConverter.Convert(client.EndGetCapability(asyncResult)));
        }

        /// <summary>
        /// The End call's integer sequence is returned as is, with no converter applied.
        /// </summary>
        public virtual Task<IEnumerable<int>> RefreshCapabilties(SiteModel site, Func<Exception, bool> error = null)
        {
            return FromAsync(
                (client, callback) => client.BeginRefreshCapabilities(SiteConverter.Convert(site), callback, null),
                (client, asyncResult) => client.EndRefreshCapabilities(asyncResult),
                error);
        }

        /// <summary>
        /// The boolean from the End call is returned as is; the error callback, when supplied, goes
        /// to FromAsync unchanged.
        /// </summary>
        public virtual Task<bool> RefreshModuleCapabilties(ModuleModel module, Func<Exception, bool> error = null)
        {
            return this.FromAsync(
                (client, callback) => client.BeginRefreshModuleCapabilities(ModuleConverter.Convert(module), callback, null),
                (client, asyncResult) => client.EndRefreshModuleCapabilities(asyncResult),
                error);
        }

        #endregion

        #region DeviceTypeWithCategoryOperator

        /// <summary>
        /// The End call returns a wrapper whose Result property holds the items. Each item is
        /// mapped through DeviceTypeWithCategoryConverter lazily, so converter failures appear
        /// during enumeration rather than when the task completes.
        /// </summary>
        public virtual Task<IEnumerable<DeviceTypeWithCategoryModel>> GetDeviceTypeWithCategories(SiteModel site)
        {
            return FromAsync(
                (client, callback) => client.BeginGetDeviceTypeWithCategories(SiteConverter.Convert(site), 0, int.MaxValue, callback, null),
                (client, asyncResult) => client.EndGetDeviceTypeWithCategories(asyncResult).Result.Select(item => DeviceTypeWithCategoryConverter.Convert(item)));
        }

        /// <summary>
        /// The id is passed straight to the service, and only the site is converted.
        /// </summary>
        public virtual Task<DeviceTypeWithCategoryModel> GetDeviceTypeWithCategory(int deviceTypeWithCategoryId, SiteModel site)
        {
            return FromAsync(
                (client, callback) => client.BeginGetDeviceTypeWithCategory(deviceTypeWithCategoryId, SiteConverter.Convert(site), callback, null),
                (client, asyncResult) => DeviceTypeWithCategoryConverter.Convert(client.EndGetDeviceTypeWithCategory(asyncResult)));
        }

        /// <summary>
        /// The model is converted to a contract for the Begin call. The contract returned by the
        /// End call is converted back into a new model, so the caller should use the returned model
        /// rather than the one passed in.
        /// </summary>
        public virtual Task<DeviceTypeWithCategoryModel> AddDeviceTypeWithCategory(DeviceTypeWithCategoryModel deviceTypeWithCategory, Func<Exception, bool> error = null)
        {
            return this.FromAsync(
                (client, callback) => client.BeginAddDeviceTypeWithCategory(DeviceTypeWithCategoryConverter.Convert(deviceTypeWithCategory), callback, null),
                (client, asyncResult) => DeviceTypeWithCategoryConverter.Convert(client.EndAddDeviceTypeWithCategory(asyncResult)),
                error);
        }

        /// <summary>
        /// Same round trip as the add operation: convert out, call Update, then convert the End
        /// call's reply into a new model.
        /// </summary>
        public virtual Task<DeviceTypeWithCategoryModel> UpdateDeviceTypeWithCategory(DeviceTypeWithCategoryModel deviceTypeWithCategory, Func<Exception, bool> error = null)
        {
            return this.FromAsync(
                (client, callback) => client.BeginUpdateDeviceTypeWithCategory(DeviceTypeWithCategoryConverter.Convert(deviceTypeWithCategory), callback, null),
                (client, asyncResult) => DeviceTypeWithCategoryConverter.Convert(client.EndUpdateDeviceTypeWithCategory(asyncResult)),
                error);
        }

        /// <summary>
        /// The non-generic Task carries no value; only completion or failure reaches the caller.
        /// </summary>
        public virtual Task DeleteDeviceTypeWithCategory(int deviceTypeWithCategoryId, SiteModel site, Func<Exception, bool> error = null)
        {
            return FromAsync(
                (client, callback) => client.BeginDeleteDeviceTypeWithCategory(deviceTypeWithCategoryId, SiteConverter.Convert(site), callback, null),
                (client, asyncResult) => client.EndDeleteDeviceTypeWithCategory(asyncResult),
                error);
        }

        #endregion

        #region CategoryOperator

        /// <summary>
        /// Keeps the task in a local before returning it. Items come from the Result property of
        /// the End call's wrapper and are converted lazily.
        /// </summary>
        public virtual Task<IEnumerable<CategoryModel>> GetCategories(ModuleModel module)
        {
            Task<IEnumerable<CategoryModel>> task = FromAsync(
                (client, callback) => client.BeginGetCategories(ModuleConverter.Convert(module), 0, int.MaxValue, callback, null),
                (client, asyncResult) => client.EndGetCategories(asyncResult).Result.Select(item => CategoryConverter.Convert(item)));

            return task;
        }

        /// <summary>
        /// Unlike the paged lists, EndGetNeedsBySite's reply is enumerated directly, without a
        /// Result wrapper and without the 0 and int.MaxValue arguments.
        /// </summary>
        public virtual Task<IEnumerable<NeedModel>> GetNeeds(SiteModel site)
        {
            return FromAsync(
                (client, callback) => client.BeginGetNeedsBySite(SiteConverter.Convert(site), callback, null),
                (client, asyncResult) => client.EndGetNeedsBySite(asyncResult).Select(item => NeedConverter.Convert(item)));
        }

        /// <summary>
        /// Same shape as the needs lookup: the site's reply sequence is mapped item by item through
        /// SourceRoleConverter.
        /// </summary>
        public virtual Task<IEnumerable<SourceRoleModel>> GetSourceRoles(SiteModel site)
        {
            return FromAsync(
                (client, callback) => client.BeginGetSourceRolesBySite(SiteConverter.Convert(site), callback, null),
                (client, asyncResult) => client.EndGetSourceRolesBySite(asyncResult).Select(item => SourceRoleConverter.Convert(item)));
        }

        /// <summary>
        /// Uses ConvertToSourceEventModel rather than a plain Convert overload for each item.
        /// </summary>
        public virtual Task<IEnumerable<SourceEventModel>> GetSourceEvents(SiteModel site)
        {
            return FromAsync(
               (client, callback) => client.BeginGetSourceEvents(SiteConverter.Convert(site), callback, null),
               (client, asyncResult) => client.EndGetSourceEvents(asyncResult).Select(item => SourceEventConverter.ConvertToSourceEventModel(item)));
        }

        /// <summary>
        /// Shares its Begin and End calls with the broadcast lookup below; this method converts
        /// every category.
        /// </summary>
        public virtual Task<IEnumerable<CategoryModel>> GetCategoriesBySite(SiteModel site)
        {
            return FromAsync(
                (client, callback) => client.BeginGetCategoriesBySite(SiteConverter.Convert(site), 0, int.MaxValue, callback, null),
                (client, asyncResult) => client.EndGetCategoriesBySite(asyncResult).Result.Select(item => CategoryConverter.Convert(item)));
        }

        /// <summary>
        /// Sends the same request as the site category lookup. Only categories whose Broadcast flag
        /// is true are kept. Each one is converted together with messagingGroup, so every result
        /// refers to that group. Filtering and conversion both run lazily when the result is
        /// enumerated.
        /// </summary>
        public virtual Task<IEnumerable<MessagingGroupBroadcastMemberOrCandidateModel>> GetBroadcastCategoriesForMessagingGroup(MessagingGroupModel messagingGroup, SiteModel site)
        {
            return FromAsync(
                (client, callback) => client.BeginGetCategoriesBySite(SiteConverter.Convert(site), 0, int.MaxValue, callback, null),
                (client, asyncResult) => client.EndGetCategoriesBySite(asyncResult).Result.Where(category => category.Broadcast).Select(item => CategoryConverter.ConvertToMessagingGroupBroadcastMemberOrCandidateModel(item, messagingGroup)));
        }

        /// <summary>
        /// Fetches one category by id. The reply contract is converted by CategoryConverter, the
        /// same converter the category lists use.
        /// </summary>
        public virtual Task<CategoryModel> GetCategory(int categoryId, SiteModel site)
        {
            return FromAsync(
                (client, callback) => client.BeginGetCategory(categoryId, SiteConverter.Convert(site), callback, null),
                (client, asyncResult) => CategoryConverter.Convert(client.EndGetCategory(asyncResult)));
        }

        #endregion

        #region LocationOperator

        /// <summary>
        /// The plain and extended location lookups send the same id and converted site, but call
        /// different service operations and use different converters.
        /// </summary>
        public virtual Task<LocationModel> GetLocation(int locationId, SiteModel site)
        {
            return FromAsync(
                (client, callback) => client.BeginGetLocation(locationId, SiteConverter.Convert(site), callback, null),
                (client, asyncResult) => LocationConverter.Convert(client.EndGetLocation(asyncResult)));
        }

        /// <summary>
        /// The reply is converted with LocationExConverter, so the result is a LocationExModel
        /// rather than a LocationModel.
        /// </summary>
        public virtual Task<LocationExModel> GetLocationEx(int locationId, SiteModel site)
        {
            return FromAsync(
                (client, callback) => client.BeginGetLocationEx(locationId, SiteConverter.Convert(site), callback, null),
                (client, asyncResult) => LocationExConverter.Convert(client.EndGetLocationEx(asyncResult)));
        }

        /// <summary>
        /// Passes 0 and int.MaxValue like the other list calls in this file, then converts each
        /// item in the wrapper's Result lazily.
        /// </summary>
        public virtual Task<IEnumerable<LocationModel>> GetLocations(SiteModel site)
        {
            return FromAsync(
                (client, callback) => client.BeginGetLocations(SiteConverter.Convert(site), 0, int.MaxValue, callback, null),
                (client, asyncResult) => client.EndGetLocations(asyncResult).Result.Select(item => LocationConverter.Convert(item)));
        }

        /// <summary>
        /// Mirrors the plain location list, but uses the extended operations and
        /// LocationExConverter for each item.
        /// </summary>
        public virtual Task<IEnumerable<LocationExModel>> GetLocationsEx(SiteModel site)
        {
            return FromAsync(
                (client, callback) => client.BeginGetLocationsEx(SiteConverter.Convert(site), 0, int.MaxValue, callback, null),
                (client, asyncResult) => client.EndGetLocationsEx(asyncResult).Result.Select(item => LocationExConverter.Convert(item)));
        }

        #endregion
    }
}
