using System.Collections.Generic;
using System.ServiceModel;
using Ascom.Unite.Services.Authorization;
using Ascom.Unite.Services.DataContracts.ServiceFaults;

namespace Ascom.Unite.Services.DataContracts
{
    /// <summary>
    /// The synchronization service.
    /// </summary>
    [ServiceContract(Namespace = "http://ascom.com/Unite")]
    public interface ISynchronizationService : IServiceMetadata, IServiceBase, IServiceSupervision
    {
        /// <summary>
        /// Retrieves the synchronization broadcast messaging group by the specified group id.
        /// </summary>
        /// <param name="id">The broadcast group id.</param>
        /// <returns>The synchronization broadcast messaging group.</returns>
        [OperationContract]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim("urn:claim:unite/service", "MessagingGroupRead", false)]
        SyncBroadcastMessagingGroupDataContract GetSyncBroadcastMessagingGroup(int id);

        /// <summary>
        /// Gets a synchronization user.
        /// </summary>
        /// <param name="id">The user id.</param>
        /// <returns>A synchronization user</returns>
        [OperationContract]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim("urn:claim:unite/service", "UserRead", false)]
        SyncUserDataContract GetSyncUser(int id);

        /// <summary>
        /// Gets the sync status for all synchronized objects.
        /// </summary>
        /// <param name="moduleId">Restricts the returned status to handled by the specified module.</param>
        /// <returns>The sync status for all synchronized objects.</returns>
        [OperationContract]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim("urn:claim:unite/service", "SearchUserExecute", false)]
        SyncStatusDataContract GetSyncStatusByModule(int moduleId);

        /// <summary>
        /// Query, search and list users.
        /// </summary>
        /// <param name="moduleId">The module id, only get users from its source</param>
        /// <param name="pattern">The actual search pattern.</param>
        /// <param name="index">The index, zero based probably.</param>
        /// <param name="batchCount">The total number users to return.</param>
        /// <param name="moduleCategoryId">Collect users for Nth module category.</param>
        /// <returns>A search result.</returns>
        [OperationContract]
        [FaultContract(typeof(InvalidPagingServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim("urn:claim:unite/service", "SearchUserExecute", false)]
        SyncUserSearchResultDataContract SearchSyncUsersByModule(int moduleId, string pattern, int index, int batchCount, int moduleCategoryId);

        /// <summary>
        /// Query, search and list users with already added additional device.
        /// </summary>
        /// <param name="moduleId">The module id, only get users from its source</param>
        /// <param name="pattern">The actual search pattern.</param>
        /// <param name="index">The index, zero based probably.</param>
        /// <param name="batchCount">The total number users to return.</param>
        /// <param name="moduleCategoryId">Collect users for Nth module category.</param>
        /// <returns>A search result.</returns>
        [OperationContract]
        [FaultContract(typeof(InvalidPagingServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim("urn:claim:unite/service", "SearchUserExecute", false)]
        SyncUserSearchResultDataContract SearchSyncUsersWithAdditionalDeviceByModule(int moduleId, string pattern, int index, int batchCount, int moduleCategoryId);

        /// <summary>
        /// Gets the remaining device module category ids for a module.
        /// </summary>
        /// <param name="moduleId">The module id.</param>
        /// <returns>The remaining device module category ids.</returns>
        [OperationContract]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim("urn:claim:unite/service", "SearchUserExecute", false)]
        int[] GetRemainingDeviceModuleCategoryIdsByModule(int moduleId);

        /// <summary>
        /// Gets the remaining additional device module category ids for a module.
        /// </summary>
        /// <param name="moduleId">The module id.</param>
        /// <returns>The remaining additional device module category ids.</returns>
        [OperationContract]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim("urn:claim:unite/service", "SearchUserExecute", false)]
        int[] GetRemainingAdditionalDeviceModuleCategoryIdsByModule(int moduleId);

        /// <summary>
        /// Gets number of sync users without device for the specified module.
        /// </summary>
        /// <param name="moduleId">The module id to get number of sync users without device for.</param>
        /// <returns>Number of sync users without device.</returns>
        [OperationContract]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim("urn:claim:unite/service", "SearchUserExecute", false)]
        int GetNumberOfSyncUsersWithoutDeviceByModule(int moduleId);

        /// <summary>
        /// Query, search and list synchronization broadcast messaging groups.
        /// </summary>
        /// <param name="moduleId">The module id, only get broadcast messaging groups from its source</param>
        /// <param name="pattern">The actual search pattern.</param>
        /// <param name="index">The index, zero based probably.</param>
        /// <param name="batchCount">The total number broadcast groups to return.</param>
        /// <returns>A search result.</returns>
        [OperationContract]
        [FaultContract(typeof(InvalidPagingServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim("urn:claim:unite/service", "SearchMessagingGroupExecute", false)]
        SyncBroadcastMessagingGroupSearchResultDataContract SearchSyncBroadcastMessagingGroupsByModule(int moduleId, string pattern, int index, int batchCount);

        /// <summary>
        /// Query, search and list synchronization multicast messaging groups.
        /// </summary>
        /// <param name="moduleId">The module id, only get multicast messaging groups from its source</param>
        /// <param name="pattern">The actual search pattern.</param>
        /// <param name="index">The index, zero based probably.</param>
        /// <param name="batchCount">The total number multicast groups to return.</param>
        /// <param name="excludeImportedGroups">True to exclude groups already imported, otherwise false.</param>
        /// <returns>A search result.</returns>
        [OperationContract]
        [FaultContract(typeof(InvalidPagingServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim("urn:claim:unite/service", "SearchMessagingGroupExecute", false)]
        SyncMulticastMessagingGroupSearchResultDataContract SearchSyncMulticastMessagingGroupsByModule(int moduleId, string pattern, int index, int batchCount, bool excludeImportedGroups);

        /// <summary>
        /// Query, search and list synchronization sequential messaging groups.
        /// </summary>
        /// <param name="moduleId">The module id, only get sequential messaging groups from its source</param>
        /// <param name="pattern">The actual search pattern.</param>
        /// <param name="index">The index, zero based probably.</param>
        /// <param name="batchCount">The total number sequential groups to return.</param>
        /// <param name="excludeImportedGroups">True to exclude groups already imported, otherwise false.</param>
        /// <returns>A search result.</returns>
        [OperationContract]
        [FaultContract(typeof(InvalidPagingServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim("urn:claim:unite/service", "SearchMessagingGroupExecute", false)]
        SyncSequentialMessagingGroupSearchResultDataContract SearchSyncSequentialMessagingGroupsByModule(int moduleId, string pattern, int index, int batchCount, bool excludeImportedGroups);

        /// <summary>
        /// Gets synchronization Active Directory users.
        /// </summary>
        /// <param name="groupIds">The group ids to get users from.</param>
        /// <returns>A collection of synchronization Active Directory users.</returns>
        [OperationContract]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim("urn:claim:unite/service", "UserRead", false)]
        IEnumerable<SyncActiveDirectoryUserDataContract> GetSyncActiveDirectoryUsers(List<int> groupIds);

        /// <summary>
        /// Gets synchronization Active Directory users including orphans.
        /// The orphans are the UniteUsers that are "up for removal", but has not been removed yet.
        /// </summary>
        /// <param name="groupIds">The group ids to get users from.</param>
        /// <returns>A collection of synchronization Active Directory users.</returns>
        [OperationContract]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim("urn:claim:unite/service", "UserRead", false)]
        IEnumerable<SyncActiveDirectoryUserDataContract> GetSyncActiveDirectoryUsersIncludingOrphans(List<int> groupIds);

        /// <summary>
        /// Adds or updates synchronization Active Directory users.
        /// </summary>
        /// <param name="activeDirectorySyncUsers">The users to be updated.</param>
        /// <param name="lastPartOfBatchImport">Indicator if this is the last call if the import is done in multiple calls</param>
        [OperationContract]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim("urn:claim:unite/service", "UserCreate", false)]
        void AddOrUpdateSyncActiveDirectoryUsers(List<SyncActiveDirectoryUserDataContract> activeDirectorySyncUsers, bool lastPartOfBatchImport);

        /// <summary>
        /// Imports the synchronization Active Directory users.
        /// </summary>
        /// <param name="activeDirectorySyncUsers">The Active Directory users.</param>
        /// <param name="siteId">The site to add users at, use 0 for not site specific</param>
        [OperationContract]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim("urn:claim:unite/service", "UserCreate", false)]
        void ImportSyncActiveDirectoryUsers(List<SyncActiveDirectoryUserDataContract> activeDirectorySyncUsers, SiteDataContract siteId);

        /// <summary>
        /// Delete synchronization Active Directory users.
        /// </summary>
        /// <param name="usersToDelete">The Active Directory users to be deleted.</param>
        /// <param name="siteId">The site to delete users at, use 0 for not site specific</param>
        [OperationContract]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim("urn:claim:unite/service", "UserCreate", false)]
        void DeleteSyncActiveDirectoryUsers(List<SyncActiveDirectoryUserDataContract> usersToDelete, SiteDataContract siteId);

        /// <summary>
        /// Deletes synchronization file import users.
        /// </summary>
        /// <param name="usersToDelete">The users to be deleted.</param>
        /// <param name="siteId">The site to delete users at, use 0 for not site specific</param>
        [OperationContract]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim("urn:claim:unite/service", "UserCreate", false)]
        void DeleteSyncFileImportUsers(List<SyncActiveDirectoryUserDataContract> usersToDelete, SiteDataContract siteId);

        /// <summary>
        /// Notifies that synchronization has completed.
        /// </summary>
        [OperationContract]
        [RequireClaim("urn:claim:unite/service", "UserCreate, DeviceAddressCreate, UserNumberCreate", false)]
        void NotifySyncDone();

        /// <summary>
        /// Imports a synchronization user.
        /// </summary>
        /// <param name="syncUserId">The sync user id.</param>
        [OperationContract]
        [FaultContract(typeof(UserNameNotUniqueServiceFault))]
        [FaultContract(typeof(NumericalUserIdNotUniqueServiceFault))]
        [FaultContract(typeof(NumericalUserIdArgumentServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(ModuleFaultedServiceFault))]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [RequireClaim("urn:claim:unite/service", "UserCreate", false)]
        void ImportUser(int syncUserId);

        /// <summary>
        /// Imports a synchronization user with a personal device.
        /// </summary>
        /// <param name="syncUserId">The sync user id.</param>
        /// <param name="deviceTypeWithCategoryId">Device type with category.</param>
        [OperationContract]
        [FaultContract(typeof(UserNameNotUniqueServiceFault))]
        [FaultContract(typeof(NumericalUserIdNotUniqueServiceFault))]
        [FaultContract(typeof(NumericalUserIdArgumentServiceFault))]
        [FaultContract(typeof(CallIdIsWhitespaceOrEmptyServiceFault))]
        [FaultContract(typeof(CallIdOccupiedByDeviceAddressServiceFault))]
        [FaultContract(typeof(CallIdOccupiedByMessagingGroupServiceFault))]
        [FaultContract(typeof(CallIdOccupiedByUserServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(ModuleFaultedServiceFault))]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [RequireClaim("urn:claim:unite/service", "UserCreate, DeviceAddressCreate, UserNumberCreate", false)]
        void ImportUserWithDeviceAddressPersonal(int syncUserId, int deviceTypeWithCategoryId);

        /// <summary>
        /// Imports a synchronization user with a shared device.
        /// </summary>
        /// <param name="syncUserId">The sync user id.</param>
        /// <param name="deviceTypeWithCategoryId">Device type with category.</param>
        /// <param name="pin">The PIN to be used for this device.</param>
        [OperationContract]
        [FaultContract(typeof(UserNameNotUniqueServiceFault))]
        [FaultContract(typeof(NumericalUserIdNotUniqueServiceFault))]
        [FaultContract(typeof(NumericalUserIdArgumentServiceFault))]
        [FaultContract(typeof(CallIdIsWhitespaceOrEmptyServiceFault))]
        [FaultContract(typeof(CallIdOccupiedByDeviceAddressServiceFault))]
        [FaultContract(typeof(CallIdOccupiedByMessagingGroupServiceFault))]
        [FaultContract(typeof(CallIdOccupiedByUserServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(ModuleFaultedServiceFault))]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [RequireClaim("urn:claim:unite/service", "UserCreate, DeviceAddressCreate, UserNumberCreate", false)]
        void ImportUserWithDeviceAddressSharedWithPin(int syncUserId, int deviceTypeWithCategoryId, string pin);

        /// <summary>
        /// Imports a synchronization user with a shared device.
        /// </summary>
        /// <param name="syncUserId">The sync user id.</param>
        /// <param name="deviceTypeWithCategoryId">Device type with category.</param>
        [OperationContract]
        [FaultContract(typeof(UserNameNotUniqueServiceFault))]
        [FaultContract(typeof(NumericalUserIdNotUniqueServiceFault))]
        [FaultContract(typeof(NumericalUserIdArgumentServiceFault))]
        [FaultContract(typeof(CallIdIsWhitespaceOrEmptyServiceFault))]
        [FaultContract(typeof(CallIdOccupiedByDeviceAddressServiceFault))]
        [FaultContract(typeof(CallIdOccupiedByMessagingGroupServiceFault))]
        [FaultContract(typeof(CallIdOccupiedByUserServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(ModuleFaultedServiceFault))]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [RequireClaim("urn:claim:unite/service", "UserCreate, DeviceAddressCreate, UserNumberCreate", false)]
        void ImportUserWithDeviceAddressShared(int syncUserId, int deviceTypeWithCategoryId);

        /// <summary>
        /// Imports a synchronization user with a functional device.
        /// </summary>
        /// <param name="syncUserId">The sync user id.</param>
        /// <param name="deviceTypeWithCategoryId">Device type with category.</param>
        /// <param name="organizationId">Organization Id from synchronization</param>
        [OperationContract]
        [FaultContract(typeof(UserNameNotUniqueServiceFault))]
        [FaultContract(typeof(NumericalUserIdNotUniqueServiceFault))]
        [FaultContract(typeof(NumericalUserIdArgumentServiceFault))]
        [FaultContract(typeof(CallIdIsWhitespaceOrEmptyServiceFault))]
        [FaultContract(typeof(CallIdOccupiedByDeviceAddressServiceFault))]
        [FaultContract(typeof(CallIdOccupiedByMessagingGroupServiceFault))]
        [FaultContract(typeof(CallIdOccupiedByUserServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(ModuleFaultedServiceFault))]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [RequireClaim("urn:claim:unite/service", "DeviceAddressCreate", false)]
        void ImportUserWithDeviceAddressFunctional(int syncUserId, int deviceTypeWithCategoryId, int organizationId);

        /// <summary>
        /// Imports a synchronization user with a fixed device.
        /// </summary>
        /// <param name="syncUserId">The sync user id.</param>
        /// <param name="deviceTypeWithCategoryId">Device type with category.</param>
        /// <param name="organizationId">Organization Id from synchronization</param>
        [OperationContract]
        [FaultContract(typeof(UserNameNotUniqueServiceFault))]
        [FaultContract(typeof(NumericalUserIdNotUniqueServiceFault))]
        [FaultContract(typeof(NumericalUserIdArgumentServiceFault))]
        [FaultContract(typeof(CallIdIsWhitespaceOrEmptyServiceFault))]
        [FaultContract(typeof(CallIdOccupiedByDeviceAddressServiceFault))]
        [FaultContract(typeof(CallIdOccupiedByMessagingGroupServiceFault))]
        [FaultContract(typeof(CallIdOccupiedByUserServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(ModuleFaultedServiceFault))]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [RequireClaim("urn:claim:unite/service", "DeviceAddressCreate", false)]
        void ImportUserWithDeviceAddressFixed(int syncUserId, int deviceTypeWithCategoryId, int organizationId);

        /// <summary>
        /// Imports a synchronization user with a shared number device.
        /// </summary>
        /// <param name="syncUserId">The sync user id.</param>
        /// <param name="deviceTypeWithCategoryId">Device type with category.</param>
        /// <param name="organizationId">Organization Id from synchronization</param>
        [OperationContract]
        [FaultContract(typeof(UserNameNotUniqueServiceFault))]
        [FaultContract(typeof(NumericalUserIdNotUniqueServiceFault))]
        [FaultContract(typeof(NumericalUserIdArgumentServiceFault))]
        [FaultContract(typeof(CallIdIsWhitespaceOrEmptyServiceFault))]
        [FaultContract(typeof(CallIdOccupiedByDeviceAddressServiceFault))]
        [FaultContract(typeof(CallIdOccupiedByMessagingGroupServiceFault))]
        [FaultContract(typeof(CallIdOccupiedByUserServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(ModuleFaultedServiceFault))]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [RequireClaim("urn:claim:unite/service", "DeviceAddressCreate", false)]
        void ImportUserWithDeviceAddressSharedNumber(int syncUserId, int deviceTypeWithCategoryId, int organizationId);

        /// <summary>
        /// Imports a synchronization additional device with a personal device.
        /// </summary>
        /// <param name="syncUserId">The sync user id.</param>
        /// <param name="syncDeviceId">The sync device id</param>
        /// <param name="deviceTypeWithCategoryId">Device type with category.</param>
        [OperationContract]
        [FaultContract(typeof(CallIdIsWhitespaceOrEmptyServiceFault))]
        [FaultContract(typeof(CallIdOccupiedByDeviceAddressServiceFault))]
        [FaultContract(typeof(CallIdOccupiedByMessagingGroupServiceFault))]
        [FaultContract(typeof(CallIdOccupiedByUserServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(ModuleFaultedServiceFault))]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [RequireClaim("urn:claim:unite/service", "UserCreate, DeviceAddressCreate, UserNumberCreate", false)]
        void ImportAdditionalDevicePersonal(int syncUserId, int syncDeviceId, int deviceTypeWithCategoryId);

        /// <summary>
        /// Imports a synchronization additional device with a shared device.
        /// </summary>
        /// <param name="syncUserId">The sync user id.</param>
        /// <param name="syncDeviceId">The sync device id</param>
        /// <param name="deviceTypeWithCategoryId">Device type with category.</param>
        [OperationContract]
        [FaultContract(typeof(CallIdIsWhitespaceOrEmptyServiceFault))]
        [FaultContract(typeof(CallIdOccupiedByDeviceAddressServiceFault))]
        [FaultContract(typeof(CallIdOccupiedByMessagingGroupServiceFault))]
        [FaultContract(typeof(CallIdOccupiedByUserServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(ModuleFaultedServiceFault))]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [RequireClaim("urn:claim:unite/service", "UserCreate, DeviceAddressCreate, UserNumberCreate", false)]
        void ImportAdditionalDeviceShared(int syncUserId, int syncDeviceId, int deviceTypeWithCategoryId);

        /// <summary>
        /// Imports a synchronization broadcast messaging group.
        /// </summary>
        /// <param name="syncBroadcastMessagingGroupId">The sync broadcast messaging group id.</param>
        [OperationContract]
        [FaultContract(typeof(CallIdIsWhitespaceOrEmptyServiceFault))]
        [FaultContract(typeof(CallIdOccupiedByDeviceAddressServiceFault))]
        [FaultContract(typeof(CallIdOccupiedByMessagingGroupServiceFault))]
        [FaultContract(typeof(CallIdOccupiedByUserServiceFault))]
        [FaultContract(typeof(ModuleFaultedServiceFault))]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [RequireClaim("urn:claim:unite/service", "MessagingGroupCreate", false)]
        void ImportBroadcastMessagingGroup(int syncBroadcastMessagingGroupId);

        /// <summary>
        /// Imports a synchronization broadcast messaging group with the name set manually.
        /// </summary>
        /// <param name="syncBroadcastMessagingGroupId">The sync broadcast messaging group id.</param>
        /// <param name="name">The group name.</param>
        [OperationContract]
        [FaultContract(typeof(CallIdIsWhitespaceOrEmptyServiceFault))]
        [FaultContract(typeof(CallIdOccupiedByDeviceAddressServiceFault))]
        [FaultContract(typeof(CallIdOccupiedByMessagingGroupServiceFault))]
        [FaultContract(typeof(CallIdOccupiedByUserServiceFault))]
        [FaultContract(typeof(ModuleFaultedServiceFault))]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [RequireClaim("urn:claim:unite/service", "MessagingGroupCreate", false)]
        void ImportBroadcastMessagingGroupWithGivenName(int syncBroadcastMessagingGroupId, string name);

        /// <summary>
        /// Imports a synchronization multicast messaging group.
        /// </summary>
        /// <param name="syncMulticastMessagingGroupId">The sync multicast messaging group id.</param>
        [OperationContract]
        [FaultContract(typeof(CallIdIsWhitespaceOrEmptyServiceFault))]
        [FaultContract(typeof(CallIdOccupiedByDeviceAddressServiceFault))]
        [FaultContract(typeof(CallIdOccupiedByMessagingGroupServiceFault))]
        [FaultContract(typeof(CallIdOccupiedByUserServiceFault))]
        [FaultContract(typeof(ModuleFaultedServiceFault))]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [RequireClaim("urn:claim:unite/service", "MessagingGroupCreate", false)]
        void ImportMulticastMessagingGroup(int syncMulticastMessagingGroupId);

        /// <summary>
        /// Imports a synchronization multicast messaging group with the name set manually.
        /// </summary>
        /// <param name="syncMulticastMessagingGroupId">The sync multicast messaging group id.</param>
        /// <param name="name">The group name.</param>
        [OperationContract]
        [FaultContract(typeof(CallIdIsWhitespaceOrEmptyServiceFault))]
        [FaultContract(typeof(CallIdOccupiedByDeviceAddressServiceFault))]
        [FaultContract(typeof(CallIdOccupiedByMessagingGroupServiceFault))]
        [FaultContract(typeof(CallIdOccupiedByUserServiceFault))]
        [FaultContract(typeof(ModuleFaultedServiceFault))]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [RequireClaim("urn:claim:unite/service", "MessagingGroupCreate, MessagingGroupUpdate", false)]
        void ImportMulticastMessagingGroupWithGivenName(int syncMulticastMessagingGroupId, string name);

        /// <summary>
        /// Imports a synchronization multicast messaging group with its members.
        /// The members can be receiver only.
        /// </summary>
        /// <param name="syncMulticastMessagingGroupId">The sync multicast messaging group id.</param>
        /// <param name="userIds">The user ids.</param>
        [OperationContract]
        [FaultContract(typeof(CallIdIsWhitespaceOrEmptyServiceFault))]
        [FaultContract(typeof(CallIdOccupiedByDeviceAddressServiceFault))]
        [FaultContract(typeof(CallIdOccupiedByMessagingGroupServiceFault))]
        [FaultContract(typeof(CallIdOccupiedByUserServiceFault))]
        [FaultContract(typeof(ModuleFaultedServiceFault))]
        [FaultContract(typeof(UserExistsOnMessagingGroupServiceFault))]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [RequireClaim("urn:claim:unite/service", "MessagingGroupCreate, MessagingGroupUpdate", false)]
        void ImportMulticastMessagingGroupWithPagingUsers(int syncMulticastMessagingGroupId, IEnumerable<int> userIds);

        /// <summary>
        /// Imports a synchronization multicast messaging group with its members and the name set manually.
        /// The members can be receiver only.
        /// </summary>
        /// <param name="syncMulticastMessagingGroupId">The sync multicast messaging group id.</param>
        /// <param name="userIds">The user ids.</param>
        /// <param name="name">The group name.</param>
        [OperationContract]
        [FaultContract(typeof(CallIdIsWhitespaceOrEmptyServiceFault))]
        [FaultContract(typeof(CallIdOccupiedByDeviceAddressServiceFault))]
        [FaultContract(typeof(CallIdOccupiedByMessagingGroupServiceFault))]
        [FaultContract(typeof(CallIdOccupiedByUserServiceFault))]
        [FaultContract(typeof(ModuleFaultedServiceFault))]
        [FaultContract(typeof(UserExistsOnMessagingGroupServiceFault))]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [RequireClaim("urn:claim:unite/service", "MessagingGroupCreate, MessagingGroupUpdate", false)]
        void ImportMulticastMessagingGroupWithPagingUsersAndGivenName(int syncMulticastMessagingGroupId, IEnumerable<int> userIds, string name);

        /// <summary>
        /// Imports a synchronization multicast messaging group member.
        /// The members can be receiver only.
        /// </summary>
        /// <param name="syncMulticastMessagingGroupMemberId">The sync multicast messaging group member id.</param>
        [OperationContract]
        [FaultContract(typeof(ModuleFaultedServiceFault))]
        [FaultContract(typeof(MessagingGroupNotFoundServiceFault))]
        [FaultContract(typeof(MessagingGroupMemberNotFoundServiceFault))]
        [FaultContract(typeof(MessagingGroupMaxNoOfMulticastMembershipsForDeviceServiceFault))]
        [FaultContract(typeof(MessagingGroupMaxNoOfMembersServiceFault))]
        [FaultContract(typeof(CategoryNotMulticastEnabledServiceFault))]
        [FaultContract(typeof(InvalidMemberCategoryForMulticastGroupServiceFault))]
        [FaultContract(typeof(UserExistsOnMessagingGroupServiceFault))]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [RequireClaim("urn:claim:unite/service", "MessagingGroupUpdate", false)]
        void ImportMulticastMessagingGroupMember(int syncMulticastMessagingGroupMemberId);

        /// <summary>
        /// Deletes a synchronization multicast messaging group member
        /// </summary>
        /// <param name="syncMulticastMessagingGroupMemberId">The sync multicast messaging group member id.</param>
        [OperationContract]
        [FaultContract(typeof(ModuleFaultedServiceFault))]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [RequireClaim("urn:claim:unite/service", "MessagingGroupUpdate", false)]
        void DeleteMulticastMessagingGroupMember(int syncMulticastMessagingGroupMemberId);

        /// <summary>
        /// Imports a synchronization sequential messaging group.
        /// </summary>
        /// <param name="syncSequentialMessagingGroupId">The sync sequential messaging group id.</param>
        [OperationContract]
        [FaultContract(typeof(CallIdIsWhitespaceOrEmptyServiceFault))]
        [FaultContract(typeof(CallIdOccupiedByDeviceAddressServiceFault))]
        [FaultContract(typeof(CallIdOccupiedByMessagingGroupServiceFault))]
        [FaultContract(typeof(CallIdOccupiedByUserServiceFault))]
        [FaultContract(typeof(ModuleFaultedServiceFault))]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [RequireClaim("urn:claim:unite/service", "MessagingGroupCreate", false)]
        void ImportSequentialMessagingGroup(int syncSequentialMessagingGroupId);

        /// <summary>
        /// Imports a synchronization sequential messaging group with the name set manually.
        /// </summary>
        /// <param name="syncSequentialMessagingGroupId">The sync sequential messaging group id.</param>
        /// <param name="name">The group name.</param>
        [OperationContract]
        [FaultContract(typeof(CallIdIsWhitespaceOrEmptyServiceFault))]
        [FaultContract(typeof(CallIdOccupiedByDeviceAddressServiceFault))]
        [FaultContract(typeof(CallIdOccupiedByMessagingGroupServiceFault))]
        [FaultContract(typeof(CallIdOccupiedByUserServiceFault))]
        [FaultContract(typeof(ModuleFaultedServiceFault))]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [RequireClaim("urn:claim:unite/service", "MessagingGroupCreate", false)]
        void ImportSequentialMessagingGroupWithGivenName(int syncSequentialMessagingGroupId, string name);

        /// <summary>
        /// Imports a synchronization sequential messaging group member.
        /// The members can be receiver only.
        /// </summary>
        /// <param name="syncMulticastMessagingGroupMemberId">The sync sequential messaging group member id.</param>
        [OperationContract]
        [FaultContract(typeof(MessagingGroupNotFoundServiceFault))]
        [FaultContract(typeof(MessagingGroupMemberNotFoundServiceFault))]
        [FaultContract(typeof(MessagingGroupMaxNoOfMembersServiceFault))]
        [FaultContract(typeof(ModuleFaultedServiceFault))]
        [FaultContract(typeof(UserExistsOnMessagingGroupServiceFault))]
        [RequireClaim("urn:claim:unite/service", "MessagingGroupUpdate", false)]
        void ImportSequentialMessagingGroupMember(int syncMulticastMessagingGroupMemberId);

        /// <summary>
        /// Deletes a synchronization sequential messaging group member.
        /// </summary>
        /// <param name="syncMulticastMessagingGroupMemberId">The sync sequential messaging group member id.</param>
        [OperationContract]
        [FaultContract(typeof(ModuleFaultedServiceFault))]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [RequireClaim("urn:claim:unite/service", "MessagingGroupUpdate", false)]
        void DeleteSequentialMessagingGroupMember(int syncMulticastMessagingGroupMemberId);

        /// <summary>
        /// Runs a file import.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim("urn:claim:unite/service", "ModuleUpdate", false)]
        void RunFileImport();

        /// <summary>
        /// Runs a module synchronization.
        /// </summary>
        /// <param name="module">The module</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim("urn:claim:unite/service", "ModuleUpdate", false)]
        void RunModuleSynchronization(ModuleDataContract module);

        /// <summary>
        /// Imports a synchronization file imports.
        /// </summary>
        /// <param name="fileBytes">A byte array containing the file</param>
        /// <param name="fileName">The file name</param>
        /// <param name="siteId">The site to add users at, use 0 for not site specific</param>
        /// <param name="fileImport">Indicates if file should be imported directly or only save as pending file import</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim("urn:claim:unite/service", "UserCreate, DeviceAddressCreate, UserNumberCreate", false)]
        void ImportFile(byte[] fileBytes, string fileName, int siteId, bool fileImport);

        /// <summary>
        /// Generates a template file to be used for file import
        /// </summary>
        /// <param name="fileName">The file name</param>
        /// <param name="siteId">The site where the file will be imported, use 0 for not site specific</param>
        /// <param name="fileType">Indicator if type of template file to be generated</param>
        /// <param name="includeUsers">Indicator if existing users should be included in the generated file</param>
        /// <returns>A byte array containing the file</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [RequireClaim("urn:claim:unite/service", "UserCreate, DeviceAddressCreate, UserNumberCreate", false)]
        byte[] GenerateTemplateFile(string fileName, int siteId, FileTemplateTypeDataContract fileType, bool includeUsers);

        /// <summary>
        /// Deletes a synchronization user.
        /// </summary>
        /// <param name="syncUserId">The sync user id.</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [RequireClaim("urn:claim:unite/service", "UserCreate", false)]
        void DeleteSyncUser(int syncUserId);

        /// <summary>
        /// Deletes a synchronization broadcast/multicast/sequential messaging group.
        /// </summary>
        /// <param name="syncGroupId">The groups id.</param>
        /// <param name="messagingGroupKind">The type of messaging group to delete</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(DeleteProhibitedServiceFault))]
        [RequireClaim("urn:claim:unite/service", "MessagingGroupDelete", false)]
        void DeleteSyncMessagingGroup(int syncGroupId, MessagingGroupSendKindDataContract messagingGroupKind);
    }
}
