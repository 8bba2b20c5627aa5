using System;
using System.Collections.Generic;
using Ascom.Unite.Presentation.Facades.Converters;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.DataContracts;
using System.Linq;
using System.Threading.Tasks;

namespace Ascom.Unite.Presentation.Facades
{
    /// <summary>
    /// Wcf/.net 4.5 facade.
    /// </summary>
    public class SynchronizationFacadeWeb : FacadeWeb<ISynchronizationServiceAsync>, ISynchronizationFacade
    {
        #region [ Singleton ]

        /// <summary>
        /// The singleton.
        /// </summary>
        private static readonly SynchronizationFacadeWeb Facade = new SynchronizationFacadeWeb();

        /// <summary>
        /// Constructor.
        /// </summary>
        public SynchronizationFacadeWeb()
            : base(new Uri("Services/SynchronizationServiceHost.svc", UriKind.Relative))
        {
        }

        /// <summary>
        /// Singleton instance.
        /// </summary>
        public static SynchronizationFacadeWeb Instance
        {
            // The facade is built once when the type is first used, and every caller of Instance
            // shares that one object. The constructor stays public, so other code can still create
            // separate instances.
            get { return Facade; }
        }

        #endregion

        #region [ Public Functions ]

        #region [ Sync User ]

        /// <summary>
        /// Gets sync user by id.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns>The sync user.</returns>
        public virtual Task<SyncUserModel> GetSyncUser(int id)
        {
            // Every call follows the same begin and end pattern. The begin delegate starts the WCF
            // request with a null state object, and the end delegate collects and converts the
            // result.
            return FromAsync((client, callback) => client.BeginGetSyncUser(id, callback, null), (client, asyncResult) => SyncUserConverter.Convert(client.EndGetSyncUser(asyncResult)));
        }

        /// <summary>
        /// Notifies the server that the sync is done.
        /// </summary>
        /// <returns></returns>
        public virtual Task NotifySyncDone()
        {
            // The service operation takes no arguments. Only the completion is awaited.
            return FromAsync((client, callback) => client.BeginNotifySyncDone(callback, null), (client, asyncResult) => client.EndNotifySyncDone(asyncResult));
        }

        /// <summary>
        /// Gets sync active directory users.
        /// </summary>
        /// <param name="groupIds"></param>
        /// <returns>A collection of sync users.</returns>
        public virtual Task<IEnumerable<SyncActiveDirectoryUserModel>> GetSyncActiveDirectoryUsers(List<int> groupIds)
        {
            // The query expression is deferred. Each enumeration converts the data contracts
            // again, and no list is built here.
            return FromAsync((client, callback) => client.BeginGetSyncActiveDirectoryUsers(groupIds, callback, null), (client, asyncResult) => (from item in (client.EndGetSyncActiveDirectoryUsers(asyncResult)) select SyncActiveDirectoryUserConverter.Convert(item)));
        }

        /// <summary>
        /// Gets sync active directory users including the orphans (users without active directory groups).
        /// </summary>
        /// <param name="groupIds"></param>
        /// <returns>A collection of sync users.</returns>
        public virtual Task<IEnumerable<SyncActiveDirectoryUserModel>> GetSyncActiveDirectoryUsersIncludingOrphans(List<int> groupIds)
        {
            // This is the same as GetSyncActiveDirectoryUsers but calls the service operation that
            // also returns users without directory groups. The conversion is deferred in the same
            // way.
            return FromAsync((client, callback) => client.BeginGetSyncActiveDirectoryUsersIncludingOrphans(groupIds, callback, null), (client, asyncResult) => (from item in (client.EndGetSyncActiveDirectoryUsersIncludingOrphans(asyncResult)) select SyncActiveDirectoryUserConverter.Convert(item)));
        }

        /// <summary>
        /// Adds or update sync active directory users.
        /// </summary>
        /// <param name="syncUsersFromFile"></param>
        /// <param name="lastPartOfBatchImport"></param>
        /// <returns></returns>
        public virtual Task AddOrUpdateSyncActiveDirectoryUsers(List<SyncActiveDirectoryUserDataContract> syncUsersFromFile, bool lastPartOfBatchImport)
        {
            // The list goes to the service unchanged. The flag tells the service whether this call
            // carries the final part of a batched import. Callers that split a file into parts
            // send false for every part but the last.
            return FromAsync((client, callback) => client.BeginAddOrUpdateSyncActiveDirectoryUsers(syncUsersFromFile, lastPartOfBatchImport, callback, null), (client, asyncResult) => client.EndAddOrUpdateSyncActiveDirectoryUsers(asyncResult));
        }

        /// <summary>
        /// Top-Level import routine for sync active directory users
        /// </summary>
        /// <param name="activeDirectorySyncUsers">All users which will be (re)assigned to the given site</param>
        /// <param name="site">the site which should become assignee for all given users</param>
        /// <returns></returns>
        public virtual Task ImportSyncActiveDirectoryUsers(List<SyncActiveDirectoryUserModel> activeDirectorySyncUsers, SiteModel site)
        {
            // The users and the site are converted inside the begin delegate, so the conversion
            // runs when FromAsync starts the call, not when this method is entered. A null list
            // throws at that point and no request is sent.
            return FromAsync((client, callback) => client.BeginImportSyncActiveDirectoryUsers(
                activeDirectorySyncUsers
                    .Select(u => SyncActiveDirectoryUserConverter.Convert(u)).ToList(),
                    SiteConverter.Convert(site),
                    callback, null),
                (client, asyncResult) => client.EndImportSyncActiveDirectoryUsers(asyncResult));
        }

        /// <summary>
        /// Top security level delete of given users
        /// </summary>
        /// <param name="usersToDelete">sync user ids which should be removed</param>
        /// <param name="site">the sites where the to delete users live in (ensuring to only delete in this site)</param>
        /// <returns></returns>
        public virtual Task DeleteSyncActiveDirectoryUsers(List<SyncActiveDirectoryUserModel> usersToDelete, SiteModel site)
        {
            // Every user is converted to its data contract and copied into a new list before
            // sending. The site travels with it, so the service can limit the delete to that site.
            return FromAsync((client, callback) => client.BeginDeleteSyncActiveDirectoryUsers(usersToDelete.Select(u => SyncActiveDirectoryUserConverter.Convert(u)).ToList(), SiteConverter.Convert(site), callback, null),
                (client, asyncResult) => client.EndDeleteSyncActiveDirectoryUsers(asyncResult));
        }

        /// <summary>
        /// Top security level delete of given users
        /// </summary>
        /// <param name="usersToDelete">sync user ids which should be removed</param>
        /// <param name="site">the sites where the to delete users live in (ensuring to only delete in this site)</param>
        /// <returns></returns>
        public Task DeleteSyncFileImportUsers(List<SyncActiveDirectoryUserModel> usersToDelete, SiteModel site)
        {
            // This is the same shape as the directory delete but calls the file-import operation.
            // Users from file imports and users from directories are removed through separate
            // service calls.
            return FromAsync((client, callback) => client.BeginDeleteSyncFileImportUsers(usersToDelete.Select(u => SyncActiveDirectoryUserConverter.Convert(u)).ToList(), SiteConverter.Convert(site), callback, null),
                (client, asyncResult) => client.EndDeleteSyncFileImportUsers(asyncResult));
        }

        /// <summary>
        /// Searches sync users by module.
        /// </summary>
        /// <param name="moduleId">The module id.</param>
        /// <param name="pattern">The pattern.</param>
        /// <param name="state">The search state.</param>
        /// <param name="moduleCategoryIdFilter">Category (e.g. school class) which should be included when searching for users. If null, no restriction is done.</param>
        /// <returns>The sync users.</returns>
        public virtual Task<Tuple<IEnumerable<SyncUserModel>, SearchStateModel>> SearchSyncUsersByModule(int moduleId, string pattern, SearchStateModel state, int moduleCategoryIdFilter)
        {
            // Paging is passed as the state's Index and BatchCount. The returned search state is
            // rebuilt from the service result, so the caller should use the returned state for the
            // next page, not the one passed in.
            return FromAsync((client, callback) => client.BeginSearchSyncUsersByModule(moduleId, pattern, state.Index, state.BatchCount, moduleCategoryIdFilter, callback, null), (client, asyncResult) =>
                {
                    var result = client.EndSearchSyncUsersByModule(asyncResult);

                    // Each user is converted lazily through Select when the caller enumerates the
                    // first tuple item. The search state in the second item is converted right
                    // away.
                    return new Tuple<IEnumerable<SyncUserModel>, SearchStateModel>(result.Result.Select(syncUser => SyncUserConverter.Convert(syncUser)), SearchStateConverter.Convert(result));
                });
        }


        /// <summary>
        /// Searches sync users by module and checks if the first type of additional device has been added.
        /// </summary>
        /// <param name="moduleId">The module id.</param>
        /// <param name="pattern">The pattern.</param>
        /// <param name="state">The search state.</param>
        /// <param name="moduleCategoryIdFilter">Category (e.g. school class) which should be included when searching for users. If null, no restriction is done.</param>
        /// <returns>
        /// The sync users.
        /// </returns>
        public virtual Task<Tuple<IEnumerable<SyncUserModel>, SearchStateModel>> SearchSyncUsersWithAdditionalDeviceByModule(int moduleId, string pattern, SearchStateModel state, int moduleCategoryIdFilter)
        {
            // This matches SearchSyncUsersByModule, but calls the service search that also checks
            // for an additional device. Paging and conversion work the same way.
            return FromAsync((client, callback) => client.BeginSearchSyncUsersWithAdditionalDeviceByModule(moduleId, pattern, state.Index, state.BatchCount, moduleCategoryIdFilter, callback, null), (client, asyncResult) =>
            {
                var result = client.EndSearchSyncUsersWithAdditionalDeviceByModule(asyncResult);

                // The user conversion is deferred here too. Enumerating the sequence twice
                // converts the users twice.
                return new Tuple<IEnumerable<SyncUserModel>, SearchStateModel>(result.Result.Select(syncUser => SyncUserConverter.Convert(syncUser)), SearchStateConverter.Convert(result));
            });
        }

        /// <summary>
        /// Gets all remaining generic device module category ids of a given module (pending sync users which are not imported yet).
        /// </summary>
        /// <param name="moduleId">The module id.</param>
        /// <returns>The module category ids.</returns>
        public virtual Task<int[]> GetRemainingDeviceModuleCategoryIdsByModule(int moduleId)
        {
            // The raw id array from the service is returned unchanged, and no conversion runs.
            return FromAsync((client, callback) => client.BeginGetRemainingDeviceModuleCategoryIdsByModule(moduleId, callback, null), (client, asyncResult) => client.EndGetRemainingDeviceModuleCategoryIdsByModule(asyncResult));
        }

        /// <summary>
        /// Gets all remaining additional device module category ids of a given module (pending sync users which are not imported yet).
        /// </summary>
        /// <param name="moduleId">The module id.</param>
        /// <returns>The module category ids.</returns>
        public virtual Task<int[]> GetRemainingAdditionalDeviceModuleCategoryIdsByModule(int moduleId)
        {
            // The raw id array is returned unchanged here too.
            return FromAsync((client, callback) => client.BeginGetRemainingAdditionalDeviceModuleCategoryIdsByModule(moduleId, callback, null), (client, asyncResult) => client.EndGetRemainingAdditionalDeviceModuleCategoryIdsByModule(asyncResult));
        }

        /// <summary>
        /// Gets the number of sync users without device of a given module.
        /// </summary>
        /// <param name="moduleId">The module id.</param>
        /// <returns>The number.</returns>
        public virtual Task<int> GetNumberOfSyncUsersWithoutDeviceByModule(int moduleId)
        {
            // The count comes straight from the service.
            return FromAsync((client, callback) => client.BeginGetNumberOfSyncUsersWithoutDeviceByModule(moduleId, callback, null), (client, asyncResult) => client.EndGetNumberOfSyncUsersWithoutDeviceByModule(asyncResult));
        }

        /// <summary>
        /// Gets the synchronization status for the given module.
        /// </summary>
        /// <param name="moduleId">The module id.</param>
        /// <returns>The synchronization status.</returns>
        public virtual Task<SyncStatusDataContract> GetSyncStatusByModule(int moduleId)
        {
            // The status data contract is returned without conversion, unlike most results in this
            // facade.
            return FromAsync((client, callback) => client.BeginGetSyncStatusByModule(moduleId, callback, null), (client, asyncResult) => client.EndGetSyncStatusByModule(asyncResult));
        }

        /// <summary>
        /// Imports the sync user.
        /// </summary>
        /// <param name="syncUserId">The sync user id.</param>
        /// <param name="error">The error callback.</param>
        public virtual Task ImportUser(int syncUserId, Func<Exception, bool> error)
        {
            // The error callback is handed to FromAsync unchanged. Methods without an error
            // parameter use the FromAsync overload that takes none.
            return FromAsync((client, callback) => client.BeginImportUser(syncUserId, callback, null), (client, asyncResult) => client.EndImportUser(asyncResult), error);
        }

        /// <summary>
        /// Imports the user with device address personal.
        /// </summary>
        /// <param name="syncUserId">The id of the sync user.</param>
        /// <param name="deviceTypeWithCategoryId">The device type which should be injected.</param>
        /// <param name="error">The error callback.</param>
        public virtual Task ImportUserWithDeviceAddressPersonal(int syncUserId, int deviceTypeWithCategoryId, Func<Exception, bool> error)
        {
            // The personal variant sends no organization id. Only the fixed, functional and
            // shared-number variants send one.
            return FromAsync((client, callback) => client.BeginImportUserWithDeviceAddressPersonal(syncUserId, deviceTypeWithCategoryId, callback, null), (client, asyncResult) => client.EndImportUserWithDeviceAddressPersonal(asyncResult), error);
        }

        /// <summary>
        /// Imports the user with device address organiziation related.
        /// </summary>
        /// <param name="syncUserId">The id of the sync user.</param>
        /// <param name="deviceTypeWithCategoryId">The device type which should be injected.</param>
        /// <param name="organizationId">Specifies an organization which must be region or site.</param>
        /// <param name="error">The error callback.</param>
        /// <returns></returns>
        public virtual Task ImportUserWithDeviceAddressFixed(int syncUserId, int deviceTypeWithCategoryId, int organizationId, Func<Exception, bool> error)
        {
            // The organization id goes to the service unchanged. This facade does not check that
            // it is a region or a site.
            return FromAsync((client, callback) => client.BeginImportUserWithDeviceAddressFixed(syncUserId, deviceTypeWithCategoryId, organizationId, callback, null), (client, asyncResult) => client.EndImportUserWithDeviceAddressFixed(asyncResult), error);
        }

        /// <summary>
        /// Imports the user with device address shared.
        /// </summary>
        /// <param name="syncUserId">The id of the sync user.</param>
        /// <param name="deviceTypeWithCategoryId">The device type which should be injected.</param>
        /// <param name="error">The error callback.</param>
        public virtual Task ImportUserWithDeviceAddressShared(int syncUserId, int deviceTypeWithCategoryId, Func<Exception, bool> error)
        {
            return FromAsync((client, callback) => client.BeginImportUserWithDeviceAddressShared(syncUserId, deviceTypeWithCategoryId, callback, null), (client, asyncResult) => client.EndImportUserWithDeviceAddressShared(asyncResult), error);
        }

        /// <summary>
        /// Imports the user with device address shared.
        /// </summary>
        /// <param name="syncUserId">The id of the sync user.</param>
        /// <param name="deviceTypeWithCategoryId">The device type which should be injected.</param>
        /// <param name="pin">The pin.</param>
        /// <param name="error">The error callback.</param>
        public virtual Task ImportUserWithDeviceAddressSharedWithPin(int syncUserId, int deviceTypeWithCategoryId, string pin, Func<Exception, bool> error)
        {
            return FromAsync((client, callback) => client.BeginImportUserWithDeviceAddressSharedWithPin(syncUserId, deviceTypeWithCategoryId, pin, callback, null), (client, asyncResult) => client.EndImportUserWithDeviceAddressSharedWithPin(asyncResult), error);
        }

        /// <summary>
        /// Imports the user with device address functional.
        /// </summary>
        /// <param name="syncUserId">The id of the sync user.</param>
        /// <param name="deviceTypeWithCategoryId">The device type which should be injected.</param>
        /// <param name="organizationId">Specifies and organization which must be functional.</param>
        /// <param name="error">The error callback.</param>
        /// <returns></returns>
        public virtual Task ImportUserWithDeviceAddressFunctional(int syncUserId, int deviceTypeWithCategoryId, int organizationId, Func<Exception, bool> error)
        {
            // The organization id goes to the service unchanged. This facade does not check that
            // it is functional.
            return FromAsync((client, callback) => client.BeginImportUserWithDeviceAddressFunctional(syncUserId, deviceTypeWithCategoryId, organizationId, callback, null), (client, asyncResult) => client.EndImportUserWithDeviceAddressFunctional(asyncResult), error);
        }

        /// <summary>
        /// Imports the user with device address with number.
        /// </summary>
        /// <param name="syncUserId">The id of the sync user.</param>
        /// <param name="deviceTypeWithCategoryId">The device type which should be injected.</param>
        /// <param name="organizationId">The organization id.</param>
        /// <param name="error">The error callback.</param>
        /// <returns></returns>
        public virtual Task ImportUserWithDeviceAddressSharedNumber(int syncUserId, int deviceTypeWithCategoryId, int organizationId, Func<Exception, bool> error)
        {
            // The organization id is sent together with the device type for the shared-number
            // variant.
            return FromAsync((client, callback) => client.BeginImportUserWithDeviceAddressSharedNumber(syncUserId, deviceTypeWithCategoryId, organizationId, callback, null), (client, asyncResult) => client.EndImportUserWithDeviceAddressSharedNumber(asyncResult), error);
        }

        /// <summary>
        /// Imports additional device with device address personal.
        /// </summary>
        /// <param name="syncUserId">The id of the sync user.</param>
        /// <param name="syncDeviceId">The id of the sync device.</param>
        /// <param name="deviceTypeWithCategoryId">The device type which should be injected.</param>
        /// <param name="error">The error callback.</param>
        public virtual Task ImportAdditionalDevicePersonal(int syncUserId, int syncDeviceId, int deviceTypeWithCategoryId, Func<Exception, bool> error)
        {
            // Both the sync user id and the sync device id are sent, so the additional device is
            // tied to that user.
            return FromAsync((client, callback) => client.BeginImportAdditionalDevicePersonal(syncUserId, syncDeviceId, deviceTypeWithCategoryId, callback, null), (client, asyncResult) => client.EndImportAdditionalDevicePersonal(asyncResult), error);
        }

        /// <summary>
        /// Imports additional device with device address shared.
        /// </summary>
        /// <param name="syncUserId">The id of the sync user.</param>
        /// <param name="syncDeviceId">The id of the sync device.</param>
        /// <param name="deviceTypeWithCategoryId">The device type which should be injected.</param>
        /// <param name="error">The error callback.</param>
        public virtual Task ImportAdditionalDeviceShared(int syncUserId, int syncDeviceId, int deviceTypeWithCategoryId, Func<Exception, bool> error)
        {
            // This takes the same arguments as the personal variant but calls the shared operation
            // on the service.
            return FromAsync((client, callback) => client.BeginImportAdditionalDeviceShared(syncUserId, syncDeviceId, deviceTypeWithCategoryId, callback, null), (client, asyncResult) => client.EndImportAdditionalDeviceShared(asyncResult), error);
        }
        #endregion


        #region [ Sync Broadcast Messaging Group ]

        /// <summary>
        /// Searches sync broadcast messaging groups by module.
        /// </summary>
        /// <param name="moduleId">The module id.</param>
        /// <param name="pattern">The pattern.</param>
        /// <param name="state">The search state.</param>
        /// <param name="categories">The module categories.</param>
        /// <returns>The sync broadcast messaging groups.</returns>
        public virtual Task<Tuple<IEnumerable<SyncBroadcastMessagingGroupModel>, SearchStateModel>> SearchSyncBroadcastMessagingGroupsByModule(int moduleId, string pattern, SearchStateModel state, IEnumerable<CategoryModel> categories)
        {
            // The categories are not sent to the service. The search only sends the module, the
            // pattern and the paging values. The categories are used on this side to build each
            // returned group model. A different category set changes only the models, not the rows
            // returned.
            return FromAsync((client, callback) => client.BeginSearchSyncBroadcastMessagingGroupsByModule(moduleId, pattern, state.Index, state.BatchCount, callback, null), (client, asyncResult) =>
            {
                var result = client.EndSearchSyncBroadcastMessagingGroupsByModule(asyncResult);

                // Select is lazy, so each group is converted only when the caller enumerates the
                // sequence. It is converted again on every enumeration, using the categories
                // captured in this closure.
                return new Tuple<IEnumerable<SyncBroadcastMessagingGroupModel>, SearchStateModel>(result.Result.Select(syncBroadcastMessagingGroup => SyncBroadcastMessagingGroupConverter.Convert(syncBroadcastMessagingGroup, categories)), SearchStateConverter.Convert(result));
            });
        }

        /// <summary>
        /// Searches sync sequential messaging groups by module.
        /// </summary>
        /// <param name="moduleId">The module id.</param>
        /// <param name="pattern">The pattern.</param>
        /// <param name="state">The search state.</param>
        /// <param name="excludeImportedGroups">Whether already imported groups are left out.</param>
        /// <returns>The sync sequential messaging groups.</returns>
        public virtual Task<Tuple<IEnumerable<SyncSequentialMessagingGroupModel>, SearchStateModel>> SearchSyncSequentialMessagingGroupsByModule(int moduleId, string pattern, SearchStateModel state, bool excludeImportedGroups)
        {
            // When excludeImportedGroups is true, it goes to the service unchanged, and the
            // service does the filtering.
            return FromAsync((client, callback) => client.BeginSearchSyncSequentialMessagingGroupsByModule(moduleId, pattern, state.Index, state.BatchCount, excludeImportedGroups, callback, null), (client, asyncResult) =>
            {
                var result = client.EndSearchSyncSequentialMessagingGroupsByModule(asyncResult);

                return new Tuple<IEnumerable<SyncSequentialMessagingGroupModel>, SearchStateModel>(result.Result.Select(syncSequentialMessagingGroup => SyncSequentialMessagingGroupConverter.Convert(syncSequentialMessagingGroup)), SearchStateConverter.Convert(result));
            });
        }

        /// <summary>
        /// Searches sync sequential messaging groups by module.
        /// </summary>
        /// <param name="moduleId">The module id.</param>
        /// <param name="pattern">The pattern.</param>
        /// <param name="state">The search state.</param>
        /// <returns>The sync sequential messaging groups.</returns>
        public virtual Task<Tuple<IEnumerable<SyncSequentialMessagingGroupModel>, SearchStateModel>> SearchSyncSequentialMessagingGroupsByModule(int moduleId, string pattern, SearchStateModel state)
        {
            // This overload keeps already imported groups in the results, because it always passes
            // false for excludeImportedGroups.
            return SearchSyncSequentialMessagingGroupsByModule(moduleId, pattern, state, excludeImportedGroups: false);
        }

        /// <summary>
        /// Imports the sequential messaging group.
        /// </summary>
        /// <param name="syncSequentialMessagingGroupId">The sync sequential messaging group id.</param>
        public virtual Task ImportSequentialMessagingGroup(int syncSequentialMessagingGroupId, Func<Exception, bool> error = null)
        {
            // The error callback defaults to null, so callers can leave it out. The broadcast and
            // multicast imports need the callback as an argument.
            return FromAsync((client, callback) => client.BeginImportSequentialMessagingGroup(syncSequentialMessagingGroupId, callback, null), (client, asyncResult) => client.EndImportSequentialMessagingGroup(asyncResult), error);
        }

        /// <summary>
        /// Imports the sequential messaging group with given name.
        /// </summary>
        /// <param name="syncSequentialMessagingGroupId">The sync sequential messaging group id.</param>
        /// <param name="name">The name.</param>
        public virtual Task ImportSequentialMessagingGroupWithGivenName(int syncSequentialMessagingGroupId, string name, Func<Exception, bool> error = null)
        {
            // The given name is sent with the id, and the service uses it for the imported group.
            return FromAsync((client, callback) => client.BeginImportSequentialMessagingGroupWithGivenName(syncSequentialMessagingGroupId, name, callback, null), (client, asyncResult) => client.EndImportSequentialMessagingGroupWithGivenName(asyncResult), error);
        }

        /// <summary>
        /// Imports the sequential messaging group member.
        /// </summary>
        /// <param name="syncSequentialMessagingGroupMemberId">The sync sequential messaging group member id.</param>
        public virtual Task ImportSequentialMessagingGroupMember(int syncSequentialMessagingGroupMemberId, Func<Exception, bool> error = null)
        {
            return FromAsync((client, callback) => client.BeginImportSequentialMessagingGroupMember(syncSequentialMessagingGroupMemberId, callback, null), (client, asyncResult) => client.EndImportSequentialMessagingGroupMember(asyncResult), error);
        }

        /// <summary>
        /// Deletes the sequential messaging group member.
        /// </summary>
        /// <param name="syncSequentialMessagingGroupMemberId">The sync sequential messaging group member id.</param>
        public virtual Task DeleteSequentialMessagingGroupMember(int syncSequentialMessagingGroupMemberId, Func<Exception, bool> error = null)
        {
            // This deletes a single member by its sync member id. The group is not named.
            return FromAsync((client, callback) => client.BeginDeleteSequentialMessagingGroupMember(syncSequentialMessagingGroupMemberId, callback, null), (client, asyncResult) => client.EndDeleteSequentialMessagingGroupMember(asyncResult), error);
        }

        /// <summary>
        /// Imports the broadcast messaging group.
        /// </summary>
        /// <param name="syncBroadcastMessagingGroupId">The sync broadcast messaging group id.</param>
        public virtual Task ImportBroadcastMessagingGroup(int syncBroadcastMessagingGroupId, Func<Exception, bool> error)
        {
            return FromAsync((client, callback) => client.BeginImportBroadcastMessagingGroup(syncBroadcastMessagingGroupId, callback, null), (client, asyncResult) => client.EndImportBroadcastMessagingGroup(asyncResult), error);
        }

        /// <summary>
        /// Imports the broadcast messaging group with given name.
        /// </summary>
        /// <param name="syncBroadcastMessagingGroupId">The sync broadcast messaging group id.</param>
        /// <param name="name">The name.</param>
        public virtual Task ImportBroadcastMessagingGroupWithGivenName(int syncBroadcastMessagingGroupId, string name, Func<Exception, bool> error)
        {
            return FromAsync((client, callback) => client.BeginImportBroadcastMessagingGroupWithGivenName(syncBroadcastMessagingGroupId, name, callback, null), (client, asyncResult) => client.EndImportBroadcastMessagingGroupWithGivenName(asyncResult), error);
        }
        #endregion

        #region [ Sync Multicast Messaging Group ]

        /// <summary>
        /// Searches sync multicast messaging groups by module.
        /// </summary>
        /// <param name="moduleId">The module id.</param>
        /// <param name="pattern">The pattern.</param>
        /// <param name="state">The search state.</param>
        /// <param name="excludeImportedGroups">Whether already imported groups are left out.</param>
        /// <returns>The sync multicast messaging groups.</returns>
        public virtual Task<Tuple<IEnumerable<SyncMulticastMessagingGroupModel>, SearchStateModel>> SearchSyncMulticastMessagingGroupsByModule(int moduleId, string pattern, SearchStateModel state, bool excludeImportedGroups)
        {
            // The filter flag and the paging values go straight to the service. Nothing is
            // filtered on this side.
            return FromAsync((client, callback) => client.BeginSearchSyncMulticastMessagingGroupsByModule(moduleId, pattern, state.Index, state.BatchCount, excludeImportedGroups, callback, null), (client, asyncResult) =>
            {
                var result = client.EndSearchSyncMulticastMessagingGroupsByModule(asyncResult);

                return new Tuple<IEnumerable<SyncMulticastMessagingGroupModel>, SearchStateModel>(result.Result.Select(syncMulticastMessagingGroup => SyncMulticastMessagingGroupConverter.Convert(syncMulticastMessagingGroup)), SearchStateConverter.Convert(result));
            });
        }

        /// <summary>
        /// Searches sync multicast messaging groups by module.
        /// </summary>
        /// <param name="moduleId">The module id.</param>
        /// <param name="pattern">The pattern.</param>
        /// <param name="state">The search state.</param>
        /// <returns>The sync multicast messaging groups.</returns>
        public virtual Task<Tuple<IEnumerable<SyncMulticastMessagingGroupModel>, SearchStateModel>> SearchSyncMulticastMessagingGroupsByModule(int moduleId, string pattern, SearchStateModel state)
        {
            // This overload always passes false for excludeImportedGroups, so imported multicast
            // groups stay in the results.
            return SearchSyncMulticastMessagingGroupsByModule(moduleId, pattern, state, excludeImportedGroups: false);
        }

        /// <summary>
        /// Imports the multicast messaging group.
        /// </summary>
        /// <param name="syncMulticastMessagingGroupId">The sync multicast messaging group id.</param>
        public virtual Task ImportMulticastMessagingGroup(int syncMulticastMessagingGroupId, Func<Exception, bool> error)
        {
            return FromAsync((client, callback) => client.BeginImportMulticastMessagingGroup(syncMulticastMessagingGroupId, callback, null), (client, asyncResult) => client.EndImportMulticastMessagingGroup(asyncResult), error);
        }

        /// <summary>
        /// Imports the multicast messaging group with paging users.
        /// </summary>
        /// <param name="syncMulticastMessagingGroupId">The sync multicast messaging group id.</param>
        /// <param name="userIds">The user ids.</param>
        public virtual Task ImportMulticastMessagingGroupWithPagingUsers(int syncMulticastMessagingGroupId, IEnumerable<int> userIds, Func<Exception, bool> error)
        {
            // The user ids are passed as the same IEnumerable, with no copy. Each enumeration of
            // that sequence reads from the caller's source.
            return FromAsync((client, callback) => client.BeginImportMulticastMessagingGroupWithPagingUsers(syncMulticastMessagingGroupId, userIds, callback, null), (client, asyncResult) => client.EndImportMulticastMessagingGroupWithPagingUsers(asyncResult), error);
        }

        /// <summary>
        /// Imports the multicast messaging group with given name.
        /// </summary>
        /// <param name="syncMulticastMessagingGroupId">The sync multicast messaging group id.</param>
        /// <param name="name">The name.</param>
        public virtual Task ImportMulticastMessagingGroupWithGivenName(int syncMulticastMessagingGroupId, string name, Func<Exception, bool> error)
        {
            return FromAsync((client, callback) => client.BeginImportMulticastMessagingGroupWithGivenName(syncMulticastMessagingGroupId, name, callback, null), (client, asyncResult) => client.EndImportMulticastMessagingGroupWithGivenName(asyncResult), error);
        }

        /// <summary>
        /// Imports the multicast messaging group with paging users and given name.
        /// </summary>
        /// <param name="syncMulticastMessagingGroupId">The sync multicast messaging group id.</param>
        /// <param name="userIds">The user ids.</param>
        /// <param name="name">The name.</param>
        public virtual Task ImportMulticastMessagingGroupWithPagingUsersAndGivenName(int syncMulticastMessagingGroupId, IEnumerable<int> userIds, string name, Func<Exception, bool> error)
        {
            // The user ids and the name are sent together in one call, which combines the two
            // variants above.
            return FromAsync((client, callback) => client.BeginImportMulticastMessagingGroupWithPagingUsersAndGivenName(syncMulticastMessagingGroupId, userIds, name, callback, null), (client, asyncResult) => client.EndImportMulticastMessagingGroupWithPagingUsersAndGivenName(asyncResult), error);
        }

        /// <summary>
        /// Imports the multicast messaging group member.
        /// </summary>
        /// <param name="syncMulticastMessagingGroupMemberId">The sync multicast messaging group member id.</param>
        public virtual Task ImportMulticastMessagingGroupMember(int syncMulticastMessagingGroupMemberId, Func<Exception, bool> error)
        {
            return FromAsync((client, callback) => client.BeginImportMulticastMessagingGroupMember(syncMulticastMessagingGroupMemberId, callback, null), (client, asyncResult) => client.EndImportMulticastMessagingGroupMember(asyncResult), error);
        }

        /// <summary>
        /// Deletes the multicast messaging group member.
        /// </summary>
        /// <param name="syncMulticastMessagingGroupMemberId">The sync multicast messaging group member id.</param>
        public virtual Task DeleteMulticastMessagingGroupMember(int syncMulticastMessagingGroupMemberId, Func<Exception, bool> error)
        {
            // This deletes a single multicast member by its sync member id.
            return FromAsync((client, callback) => client.BeginDeleteMulticastMessagingGroupMember(syncMulticastMessagingGroupMemberId, callback, null), (client, asyncResult) => client.EndDeleteMulticastMessagingGroupMember(asyncResult), error);
        }
        #endregion

        #region [ File Management ]

        /// <summary>
        /// Runs the file import.
        /// </summary>
        public Task RunFileImport(Func<Exception, bool> error = null)
        {
            // This takes no arguments. The service decides which files are imported.
            return FromAsync((client, callback) => client.BeginRunFileImport(callback, null), (client, asyncResult) => client.EndRunFileImport(asyncResult), error);
        }

        #endregion

        #region [ Synchronization ]

        /// <summary>
        /// Runs the module synchronization.
        /// </summary>
        /// <param name="module">The module.</param>
        public virtual Task RunModuleSynchronization(ModuleModel module, Func<Exception, bool> error = null)
        {
            // The module is converted inside the begin delegate, so conversion errors show up when
            // the call starts.
            return FromAsync((client, callback) => client.BeginRunModuleSynchronization(ModuleConverter.Convert(module), callback, null), (client, asyncResult) => client.EndRunModuleSynchronization(asyncResult), error);
        }
        #endregion

        #region [ General Import Export ]

        /// <summary>
        /// Imports the file.
        /// </summary>
        /// <param name="fileBytes">File as byte[].</param>
        /// <param name="fileName">Full name of file.</param>
        /// <param name="siteId">SiteId where import should be started.</param>
        /// <param name="fileImport">True imports the file; False only checks for errors.</param>
        /// <param name="error">The error callback.</param>
        public virtual Task ImportFile(byte[] fileBytes, string fileName, int siteId, bool fileImport, Func<Exception, bool> error = null)
        {
            // The whole file is sent as one byte array. When fileImport is false, the service only
            // checks the file for errors and imports nothing.
            return FromAsync((client, callback) => client.BeginImportFile(fileBytes, fileName, siteId, fileImport, callback, null), (client, asyncResult) => client.EndImportFile(asyncResult), error);
        }

        #region [ Template ]

        /// <summary>
        /// Generates a template file.
        /// </summary>
        /// <param name="fileName">The file name.</param>
        /// <param name="siteId">The site id.</param>
        /// <param name="fileType">The template type.</param>
        /// <param name="includeUsers">Whether users are included.</param>
        /// <param name="error">The error callback.</param>
        /// <returns>The file content.</returns>
        public Task<byte[]> GenerateTemplateFile(string fileName, int siteId, FileTemplateTypeDataContract fileType, bool includeUsers, Func<Exception, bool> error = null)
        {
            // This is the only call here that passes its own timeout: ten minutes. When
            // includeUsers is set, the file can take a long time to build, and the call must not
            // be cut off at the default limit.
            return FromAsync((client, callback) => client.BeginGenerateTemplateFile(fileName, siteId, fileType, includeUsers, callback, null), (client, asyncResult) => client.EndGenerateTemplateFile(asyncResult), error, TimeSpan.FromMinutes(10));
        }

        /// <summary>
        /// Deletes the sync user
        /// </summary>
        /// <param name="syncUserId">sync user id which should be removed</param>
        /// <returns></returns>
        public virtual Task DeleteSyncUser(int syncUserId, Func<Exception, bool> error = null)
        {
            // This removes one sync user by id. Unlike the bulk deletes, it sends no site.
            return FromAsync((client, callback) => client.BeginDeleteSyncUser(syncUserId, callback, null), (client, asyncResult) => client.EndDeleteSyncUser(asyncResult), error);
        }

        /// <summary>
        /// Deletes a Sync Messaging Group.
        /// </summary>
        /// <param name="syncGroupId">sync messaging group id which should be removed</param>
        /// <param name="messagingGroupKind">kind of messaging group sendKind which should be removed</param>
        /// <returns></returns>
        public virtual Task DeleteSyncMessagingGroup(int syncGroupId, MessagingGroupSendKindDataContract messagingGroupKind, Func<Exception, bool> error = null)
        {
            // The send kind is sent with the id so that the service can tell which kind of group
            // the id belongs to.
            return FromAsync((client, callback) => client.BeginDeleteSyncMessagingGroup(syncGroupId, messagingGroupKind, callback, null), (client, asyncResult) => client.EndDeleteSyncMessagingGroup(asyncResult), error);
        }
        #endregion

        #endregion

        #endregion
    }
}
