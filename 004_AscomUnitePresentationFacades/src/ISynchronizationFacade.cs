/*
 * Declares the asynchronous contract for synchronization data: reading and searching sync users
 * and messaging groups per module, importing them with a chosen device address kind, deleting
 * them, and starting file imports or module synchronization. Every member returns a Task, so each
 * operation must be awaited. Many members take a Func<Exception, bool> callback instead of
 * reporting failures through a return value. The contract does not say when that callback runs or
 * what its bool result means. Search members take a SearchStateModel and return one paired with
 * their results.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Presentation.Facades
{
    public interface ISynchronizationFacade
    {
        Task<SyncUserModel> GetSyncUser(int id);

        Task NotifySyncDone();

        /// <summary>
        /// Both this member and the next take the same list of group ids and return the same model
        /// type. Only their names tell them apart in this contract.
        /// </summary>
        Task<IEnumerable<SyncActiveDirectoryUserModel>> GetSyncActiveDirectoryUsers(List<int> groupIds);

        Task<IEnumerable<SyncActiveDirectoryUserModel>> GetSyncActiveDirectoryUsersIncludingOrphans(List<int> groupIds);

        /// <summary>
        /// Unlike the neighbouring members, this one takes service data contracts rather than
        /// presentation models, plus a bool that the caller supplies on every call.
        /// </summary>
        Task AddOrUpdateSyncActiveDirectoryUsers(List<SyncActiveDirectoryUserDataContract> syncUsersFromFile, bool lastPartOfBatchImport);

        Task ImportSyncActiveDirectoryUsers(List<SyncActiveDirectoryUserModel> activeDirectorySyncUsers, SiteModel site);

        Task DeleteSyncActiveDirectoryUsers(List<SyncActiveDirectoryUserModel> usersToDelete, SiteModel site);

        Task DeleteSyncFileImportUsers(List<SyncActiveDirectoryUserModel> usersToDelete, SiteModel site);

        /// <summary>
        /// The search state goes in as an argument and comes back in the tuple's second item. A
        /// caller that continues a search can pass the returned state into the next call.
        /// </summary>
        Task<Tuple<IEnumerable<SyncUserModel>, SearchStateModel>> SearchSyncUsersByModule(int moduleId, string pattern, SearchStateModel state, int moduleCategoryIdFilter);

        Task<Tuple<IEnumerable<SyncUserModel>, SearchStateModel>> SearchSyncUsersWithAdditionalDeviceByModule(int moduleId, string pattern, SearchStateModel state, int moduleCategoryIdFilter);

        Task<int[]> GetRemainingDeviceModuleCategoryIdsByModule(int moduleId);

        Task<int[]> GetRemainingAdditionalDeviceModuleCategoryIdsByModule(int moduleId);

        Task<int> GetNumberOfSyncUsersWithoutDeviceByModule(int moduleId);

        Task<SyncStatusDataContract> GetSyncStatusByModule(int moduleId);

        /// <summary>
        /// These import members all take a sync user id. The variants that follow add a device
        /// type-with-category id, and some also need a pin or an organization id.
        /// </summary>
        Task ImportUser(int syncUserId, Func<Exception, bool> error);

        Task ImportUserWithDeviceAddressPersonal(int syncUserId, int deviceTypeWithCategoryId, Func<Exception, bool> error);

        Task ImportUserWithDeviceAddressShared(int syncUserId, int deviceTypeWithCategoryId, Func<Exception, bool> error);

        Task ImportUserWithDeviceAddressSharedWithPin(int syncUserId, int deviceTypeWithCategoryId, string pin, Func<Exception, bool> error);

        Task ImportUserWithDeviceAddressFunctional(int syncUserId, int deviceTypeWithCategoryId, int organizationId, Func<Exception, bool> error);

        Task ImportUserWithDeviceAddressFixed(int syncUserId, int deviceTypeWithCategoryId, int organizationId, Func<Exception, bool> error);

        Task ImportUserWithDeviceAddressSharedNumber(int syncUserId, int deviceTypeWithCategoryId, int organizationId, Func<Exception, bool> error);

        /// <summary>
        /// Additional-device imports need the sync device id as well as the sync user id.
        /// </summary>
        Task ImportAdditionalDevicePersonal(int syncUserId, int syncDeviceId, int deviceTypeWithCategoryId, Func<Exception, bool> error);

        Task ImportAdditionalDeviceShared(int syncUserId, int syncDeviceId, int deviceTypeWithCategoryId, Func<Exception, bool> error);

        Task<Tuple<IEnumerable<SyncBroadcastMessagingGroupModel>, SearchStateModel>> SearchSyncBroadcastMessagingGroupsByModule(int moduleId, string pattern, SearchStateModel state, IEnumerable<CategoryModel> categories);

        /// <summary>
        /// This overload and the next differ only by the excludeImportedGroups flag. The contract
        /// does not show which value the shorter overload uses.
        /// </summary>
        Task<Tuple<IEnumerable<SyncSequentialMessagingGroupModel>, SearchStateModel>> SearchSyncSequentialMessagingGroupsByModule(int moduleId, string pattern, SearchStateModel state, bool excludeImportedGroups);

        Task<Tuple<IEnumerable<SyncSequentialMessagingGroupModel>, SearchStateModel>> SearchSyncSequentialMessagingGroupsByModule(int moduleId, string pattern, SearchStateModel state);

        /// <summary>
        /// In the sequential group members, the error callback defaults to null, so callers may
        /// leave it out. The broadcast and multicast import members below have no default and must
        /// be passed a callback.
        /// </summary>
        Task ImportSequentialMessagingGroup(int syncSequentialMessagingGroupId, Func<Exception, bool> error = null);

        Task ImportSequentialMessagingGroupWithGivenName(int syncSequentialMessagingGroupId, string name, Func<Exception, bool> error = null);

        Task ImportSequentialMessagingGroupMember(int syncSequentialMessagingGroupMemberId, Func<Exception, bool> error = null);

        Task DeleteSequentialMessagingGroupMember(int syncSequentialMessagingGroupMemberId, Func<Exception, bool> error = null);

        Task ImportBroadcastMessagingGroup(int syncBroadcastMessagingGroupId, Func<Exception, bool> error);

        Task ImportBroadcastMessagingGroupWithGivenName(int syncBroadcastMessagingGroupId, string name, Func<Exception, bool> error);

        Task<Tuple<IEnumerable<SyncMulticastMessagingGroupModel>, SearchStateModel>> SearchSyncMulticastMessagingGroupsByModule(int moduleId, string pattern, SearchStateModel state, bool excludeImportedGroups);

        Task<Tuple<IEnumerable<SyncMulticastMessagingGroupModel>, SearchStateModel>> SearchSyncMulticastMessagingGroupsByModule(int moduleId, string pattern, SearchStateModel state);

        Task ImportMulticastMessagingGroup(int syncMulticastMessagingGroupId, Func<Exception, bool> error);

        /// <summary>
        /// The paging-user variants take the user ids to include as an IEnumerable&lt;int&gt;
        /// alongside the group id.
        /// </summary>
        Task ImportMulticastMessagingGroupWithPagingUsers(int syncMulticastMessagingGroupId, IEnumerable<int> userIds, Func<Exception, bool> error);

        Task ImportMulticastMessagingGroupWithGivenName(int syncMulticastMessagingGroupId, string name, Func<Exception, bool> error);

        Task ImportMulticastMessagingGroupWithPagingUsersAndGivenName(int syncMulticastMessagingGroupId, IEnumerable<int> userIds, string name, Func<Exception, bool> error);

        Task ImportMulticastMessagingGroupMember(int syncMulticastMessagingGroupMemberId, Func<Exception, bool> error);

        Task DeleteMulticastMessagingGroupMember(int syncMulticastMessagingGroupMemberId, Func<Exception, bool> error);

        Task RunFileImport(Func<Exception, bool> error = null);

        Task RunModuleSynchronization(ModuleModel module, Func<Exception, bool> error = null);

        /// <summary>
        /// The file arrives as raw bytes together with its name, a site id and a bool flag. The
        /// contract defines nothing about the file's format.
        /// </summary>
        Task ImportFile(byte[] fileBytes, string fileName, int siteId, bool fileImport, Func<Exception, bool> error = null);

        /// <summary>
        /// Returns the generated template as a byte array. The fileType value and the includeUsers
        /// flag shape its content.
        /// </summary>
        Task<byte[]> GenerateTemplateFile(string fileName, int siteId, FileTemplateTypeDataContract fileType, bool includeUsers, Func<Exception, bool> error = null);

        Task DeleteSyncUser(int syncUserId, Func<Exception, bool> error = null);

        /// <summary>
        /// One delete member serves every messaging group kind. The kind argument says which kind
        /// the given id belongs to.
        /// </summary>
        Task DeleteSyncMessagingGroup(int syncGroupId, MessagingGroupSendKindDataContract messagingGroupKind, Func<Exception, bool> error = null);
    }
}
