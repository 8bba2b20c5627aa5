/*
 * Declares the asynchronous Begin/End form of a WCF service contract for synchronization work. It
 * covers reading and searching sync users and messaging groups per module, importing them with
 * different device-address kinds, maintaining Active Directory and file-import user lists, running
 * synchronization or file imports, and deleting sync entries. Each operation is a pair: the Begin
 * method takes the request arguments plus an AsyncCallback and caller state and returns an
 * IAsyncResult, and the matching End method takes that IAsyncResult and yields the reply or
 * throws. Per operation, the FaultContract attributes list the typed fault details the service may
 * send back. On the client, these surface from the End call as FaultException<T>.
 */
using System.Collections.Generic;
using System.ServiceModel;
using Ascom.Unite.Services.DataContracts.ServiceFaults;

namespace Ascom.Unite.Services.DataContracts
{
    /// <summary>
    /// The Name setting replaces the interface's own name on the wire, so this contract is
    /// identified as ISynchronizationService in the given namespace. Default SOAP actions are built
    /// from this namespace, this name and each operation name. Changing either string therefore
    /// changes every action and stops this interface from matching a peer that uses the current
    /// values.
    /// </summary>
    [ServiceContract(Namespace = "http://ascom.com/Unite", Name = "ISynchronizationService")]
    public interface ISynchronizationServiceAsync : IServiceMetadataAsync, IServiceBase
    {

        /// <summary>
        /// With AsyncPattern set, WCF pairs this Begin method with the End method of the same
        /// suffix into one operation named GetSyncBroadcastMessagingGroup. Only id goes into the
        /// request. The callback and asyncState stay with the caller, and the state comes back
        /// through IAsyncResult.AsyncState.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        System.IAsyncResult BeginGetSyncBroadcastMessagingGroup(int id, System.AsyncCallback callback, object asyncState);
        /// <summary>
        /// End methods carry no attribute because WCF finds them by name, so renaming one half of a
        /// pair without the other makes contract validation fail when the channel or host is built.
        /// Called before completion, End waits for the reply. A LicenseValidationServiceFault reply
        /// is rethrown here as FaultException&lt;LicenseValidationServiceFault&gt;.
        /// </summary>
        SyncBroadcastMessagingGroupDataContract EndGetSyncBroadcastMessagingGroup(System.IAsyncResult result);
        /// <summary>
        /// Sends a request with no arguments at all and declares no fault contracts, unlike most
        /// operations here. Callers therefore have no declared detail type to catch from
        /// EndNotifySyncDone.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginNotifySyncDone(System.AsyncCallback callback, object asyncState);
        /// <summary>
        /// Returns a SyncUserDataContract even though the request names no user, so which user
        /// comes back is decided entirely by the service.
        /// </summary>
        SyncUserDataContract EndNotifySyncDone(System.IAsyncResult result);
        /// <summary>
        /// Looks up a single sync user by numeric id, with only the license fault declared as a
        /// typed failure.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        System.IAsyncResult BeginGetSyncUser(int id, System.AsyncCallback callback, object asyncState);
        SyncUserDataContract EndGetSyncUser(System.IAsyncResult result);
        /// <summary>
        /// Each operation that takes index and batchCount is also one that declares
        /// InvalidPagingServiceFault, so a bad page request is reported as that typed fault from
        /// the End call. Besides the paging pair, this search takes the module id, a text pattern
        /// and a module category id, all sent as one request.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(InvalidPagingServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        System.IAsyncResult BeginSearchSyncUsersWithAdditionalDeviceByModule(int moduleId, string pattern, int index, int batchCount, int moduleCategoryId, System.AsyncCallback callback, object asyncState);
        /// <summary>
        /// Returns one page wrapped in SyncUserSearchResultDataContract rather than a bare
        /// collection. SearchSyncUsersByModule returns the same type, so a change to that data
        /// contract affects both searches.
        /// </summary>
        SyncUserSearchResultDataContract EndSearchSyncUsersWithAdditionalDeviceByModule(System.IAsyncResult result);
        /// <summary>
        /// Has exactly the same parameter list and result type as the additional-device search
        /// above. The two are separate wire operations told apart only by name, so calling the
        /// wrong one still compiles.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(InvalidPagingServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        System.IAsyncResult BeginSearchSyncUsersByModule(int moduleId, string pattern, int index, int batchCount, int moduleCategoryId, System.AsyncCallback callback, object asyncState);
        SyncUserSearchResultDataContract EndSearchSyncUsersByModule(System.IAsyncResult result);
        /// <summary>
        /// Returns the remaining device module category ids for one module as an int array. Only
        /// the license fault is declared.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        System.IAsyncResult BeginGetRemainingDeviceModuleCategoryIdsByModule(int moduleId, System.AsyncCallback callback, object asyncState);
        int[] EndGetRemainingDeviceModuleCategoryIdsByModule(System.IAsyncResult result);
        /// <summary>
        /// Same shape as the previous operation, but for additional devices. The two differ only in
        /// operation name, which selects the server-side query.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        System.IAsyncResult BeginGetRemainingAdditionalDeviceModuleCategoryIdsByModule(int moduleId, System.AsyncCallback callback, object asyncState);
        int[] EndGetRemainingAdditionalDeviceModuleCategoryIdsByModule(System.IAsyncResult result);
        /// <summary>
        /// Returns a plain count for the module instead of a list, so callers get no ids from this
        /// operation.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        System.IAsyncResult BeginGetNumberOfSyncUsersWithoutDeviceByModule(int moduleId, System.AsyncCallback callback, object asyncState);
        int EndGetNumberOfSyncUsersWithoutDeviceByModule(System.IAsyncResult result);
        /// <summary>
        /// The broadcast group search takes neither a module category id nor an
        /// excludeImportedGroups flag, unlike the user and other group searches. Argument order
        /// must stay moduleId, pattern, index, batchCount.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(InvalidPagingServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        System.IAsyncResult BeginSearchSyncBroadcastMessagingGroupsByModule(int moduleId, string pattern, int index, int batchCount, System.AsyncCallback callback, object asyncState);
        SyncBroadcastMessagingGroupSearchResultDataContract EndSearchSyncBroadcastMessagingGroupsByModule(System.IAsyncResult result);
        /// <summary>
        /// Adds excludeImportedGroups to the paged search, so one call can either include or omit
        /// groups that have already been imported, as the service decides.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(InvalidPagingServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        System.IAsyncResult BeginSearchSyncMulticastMessagingGroupsByModule(int moduleId, string pattern, int index, int batchCount, bool excludeImportedGroups, System.AsyncCallback callback, object asyncState);
        SyncMulticastMessagingGroupSearchResultDataContract EndSearchSyncMulticastMessagingGroupsByModule(System.IAsyncResult result);
        /// <summary>
        /// Mirrors the multicast search parameter for parameter, with its own result type,
        /// SyncSequentialMessagingGroupSearchResultDataContract.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(InvalidPagingServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        System.IAsyncResult BeginSearchSyncSequentialMessagingGroupsByModule(int moduleId, string pattern, int index, int batchCount, bool excludeImportedGroups, System.AsyncCallback callback, object asyncState);
        SyncSequentialMessagingGroupSearchResultDataContract EndSearchSyncSequentialMessagingGroupsByModule(System.IAsyncResult result);
        /// <summary>
        /// Fetches the sync status for one module as a SyncStatusDataContract, with only the
        /// license fault declared.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        System.IAsyncResult BeginGetSyncStatusByModule(int moduleId, System.AsyncCallback callback, object asyncState);
        SyncStatusDataContract EndGetSyncStatusByModule(System.IAsyncResult result);
        /// <summary>
        /// The whole user list travels in one request message, so its size is bounded by the
        /// binding's message-size quotas. The second argument is a full SiteDataContract even
        /// though the parameter is named siteId.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        System.IAsyncResult BeginImportSyncActiveDirectoryUsers(List<SyncActiveDirectoryUserDataContract> activeDirectorySyncUsers, SiteDataContract siteId, System.AsyncCallback callback, object asyncState);
        /// <summary>
        /// Even with a void result, End must be called with the IAsyncResult from this Begin. It is
        /// the only place a fault or communication error for the call is observed.
        /// </summary>
        void EndImportSyncActiveDirectoryUsers(System.IAsyncResult result);
        /// <summary>
        /// Takes the same arguments as the import above, a list of
        /// SyncActiveDirectoryUserDataContract plus a SiteDataContract. Import and delete are
        /// therefore distinguished only by the operation name.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        System.IAsyncResult BeginDeleteSyncActiveDirectoryUsers(List<SyncActiveDirectoryUserDataContract> usersToDelete, SiteDataContract siteId, System.AsyncCallback callback, object asyncState);
        void EndDeleteSyncActiveDirectoryUsers(System.IAsyncResult result);
        /// <summary>
        /// Uses the Active Directory user type for file-import users as well. Its signature matches
        /// DeleteSyncActiveDirectoryUsers exactly, so choosing the operation is what decides which
        /// set is deleted.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        System.IAsyncResult BeginDeleteSyncFileImportUsers(List<SyncActiveDirectoryUserDataContract> usersToDelete, SiteDataContract siteId, System.AsyncCallback callback, object asyncState);
        void EndDeleteSyncFileImportUsers(System.IAsyncResult result);
        /// <summary>
        /// Filters by a list of group ids sent in the request. How an empty list is treated is up
        /// to the service.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        System.IAsyncResult BeginGetSyncActiveDirectoryUsers(List<int> groupIds, System.AsyncCallback callback, object asyncState);
        /// <summary>
        /// The reply is fully deserialized before End returns, so enumerating the IEnumerable
        /// result makes no further service calls.
        /// </summary>
        IEnumerable<SyncActiveDirectoryUserDataContract> EndGetSyncActiveDirectoryUsers(System.IAsyncResult result);
        /// <summary>
        /// Same request shape as GetSyncActiveDirectoryUsers. The separate operation name is what
        /// asks the service to include orphans in the result.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        System.IAsyncResult BeginGetSyncActiveDirectoryUsersIncludingOrphans(List<int> groupIds, System.AsyncCallback callback, object asyncState);
        IEnumerable<SyncActiveDirectoryUserDataContract> EndGetSyncActiveDirectoryUsersIncludingOrphans(System.IAsyncResult result);
        /// <summary>
        /// Carries a lastPartOfBatchImport flag next to the user list, so a large set can be sent
        /// over several calls with the flag set on the final one. The contract has no batch
        /// identifier, so the calls of one batch are linked only by their order and by whatever the
        /// service keeps between them.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        System.IAsyncResult BeginAddOrUpdateSyncActiveDirectoryUsers(List<SyncActiveDirectoryUserDataContract> activeDirectorySyncUsers, bool lastPartOfBatchImport, System.AsyncCallback callback, object asyncState);
        void EndAddOrUpdateSyncActiveDirectoryUsers(System.IAsyncResult result);
        /// <summary>
        /// Imports a sync user by id with no device address. It declares seven faults: user-name
        /// and numerical-id uniqueness, a numerical-id argument fault, license validation, and
        /// three module faults. It has none of the CallId faults, because no call id is assigned
        /// here.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(UserNameNotUniqueServiceFault))]
        [FaultContract(typeof(NumericalUserIdNotUniqueServiceFault))]
        [FaultContract(typeof(NumericalUserIdArgumentServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(ModuleFaultedServiceFault))]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        System.IAsyncResult BeginImportUser(int syncUserId, System.AsyncCallback callback, object asyncState);
        void EndImportUser(System.IAsyncResult result);
        /// <summary>
        /// Adds a device of the given type-with-category to the user import. Its fault list grows
        /// to eleven with four CallId faults, for an empty call id or one already used by a device
        /// address, messaging group or user.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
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
        System.IAsyncResult BeginImportUserWithDeviceAddressPersonal(int syncUserId, int deviceTypeWithCategoryId, System.AsyncCallback callback, object asyncState);
        void EndImportUserWithDeviceAddressPersonal(System.IAsyncResult result);
        /// <summary>
        /// Same faults as the personal variant, plus a string pin argument. The pin is sent as part
        /// of the request message like every other argument.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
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
        System.IAsyncResult BeginImportUserWithDeviceAddressSharedWithPin(int syncUserId, int deviceTypeWithCategoryId, string pin, System.AsyncCallback callback, object asyncState);
        void EndImportUserWithDeviceAddressSharedWithPin(System.IAsyncResult result);
        /// <summary>
        /// Identical in arguments and faults to the personal-address import. Only the operation
        /// name selects the shared kind on the service side.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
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
        System.IAsyncResult BeginImportUserWithDeviceAddressShared(int syncUserId, int deviceTypeWithCategoryId, System.AsyncCallback callback, object asyncState);
        void EndImportUserWithDeviceAddressShared(System.IAsyncResult result);
        /// <summary>
        /// Takes an organizationId in addition to the user and device type. Functional, Fixed and
        /// SharedNumber share this exact signature, so passing arguments to the wrong one is not
        /// caught by the compiler.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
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
        System.IAsyncResult BeginImportUserWithDeviceAddressFunctional(int syncUserId, int deviceTypeWithCategoryId, int organizationId, System.AsyncCallback callback, object asyncState);
        void EndImportUserWithDeviceAddressFunctional(System.IAsyncResult result);
        /// <summary>
        /// Same three ids and eleven faults as the functional variant, but a distinct wire
        /// operation for the fixed address kind.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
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
        System.IAsyncResult BeginImportUserWithDeviceAddressFixed(int syncUserId, int deviceTypeWithCategoryId, int organizationId, System.AsyncCallback callback, object asyncState);
        void EndImportUserWithDeviceAddressFixed(System.IAsyncResult result);
        /// <summary>
        /// Third operation with the syncUserId, deviceTypeWithCategoryId and organizationId shape.
        /// It differs from the functional and fixed imports only by name.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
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
        System.IAsyncResult BeginImportUserWithDeviceAddressSharedNumber(int syncUserId, int deviceTypeWithCategoryId, int organizationId, System.AsyncCallback callback, object asyncState);
        void EndImportUserWithDeviceAddressSharedNumber(System.IAsyncResult result);
        /// <summary>
        /// Adds a further device, identified by syncDeviceId, to an already imported user. It
        /// declares eight faults: the four CallId faults, license validation and three module
        /// faults. None of the user-name or numerical-id faults apply here.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(CallIdIsWhitespaceOrEmptyServiceFault))]
        [FaultContract(typeof(CallIdOccupiedByDeviceAddressServiceFault))]
        [FaultContract(typeof(CallIdOccupiedByMessagingGroupServiceFault))]
        [FaultContract(typeof(CallIdOccupiedByUserServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(ModuleFaultedServiceFault))]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        System.IAsyncResult BeginImportAdditionalDevicePersonal(int syncUserId, int syncDeviceId, int deviceTypeWithCategoryId, System.AsyncCallback callback, object asyncState);
        void EndImportAdditionalDevicePersonal(System.IAsyncResult result);
        /// <summary>
        /// Same arguments and faults as the personal additional-device import, separated only by
        /// operation name.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(CallIdIsWhitespaceOrEmptyServiceFault))]
        [FaultContract(typeof(CallIdOccupiedByDeviceAddressServiceFault))]
        [FaultContract(typeof(CallIdOccupiedByMessagingGroupServiceFault))]
        [FaultContract(typeof(CallIdOccupiedByUserServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(ModuleFaultedServiceFault))]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        System.IAsyncResult BeginImportAdditionalDeviceShared(int syncUserId, int syncDeviceId, int deviceTypeWithCategoryId, System.AsyncCallback callback, object asyncState);
        void EndImportAdditionalDeviceShared(System.IAsyncResult result);
        /// <summary>
        /// None of the messaging-group import or member operations declare the license fault. A
        /// broadcast group import can fail with one of the four CallId faults or one of the three
        /// module faults.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(CallIdIsWhitespaceOrEmptyServiceFault))]
        [FaultContract(typeof(CallIdOccupiedByDeviceAddressServiceFault))]
        [FaultContract(typeof(CallIdOccupiedByMessagingGroupServiceFault))]
        [FaultContract(typeof(CallIdOccupiedByUserServiceFault))]
        [FaultContract(typeof(ModuleFaultedServiceFault))]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        System.IAsyncResult BeginImportBroadcastMessagingGroup(int syncBroadcastMessagingGroupId, System.AsyncCallback callback, object asyncState);
        void EndImportBroadcastMessagingGroup(System.IAsyncResult result);
        /// <summary>
        /// Same as the plain broadcast import, plus a caller-supplied name sent alongside the sync
        /// group id.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(CallIdIsWhitespaceOrEmptyServiceFault))]
        [FaultContract(typeof(CallIdOccupiedByDeviceAddressServiceFault))]
        [FaultContract(typeof(CallIdOccupiedByMessagingGroupServiceFault))]
        [FaultContract(typeof(CallIdOccupiedByUserServiceFault))]
        [FaultContract(typeof(ModuleFaultedServiceFault))]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        System.IAsyncResult BeginImportBroadcastMessagingGroupWithGivenName(int syncBroadcastMessagingGroupId, string name, System.AsyncCallback callback, object asyncState);
        void EndImportBroadcastMessagingGroupWithGivenName(System.IAsyncResult result);
        /// <summary>
        /// Multicast counterpart of the broadcast group import, with the same seven declared
        /// faults.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(CallIdIsWhitespaceOrEmptyServiceFault))]
        [FaultContract(typeof(CallIdOccupiedByDeviceAddressServiceFault))]
        [FaultContract(typeof(CallIdOccupiedByMessagingGroupServiceFault))]
        [FaultContract(typeof(CallIdOccupiedByUserServiceFault))]
        [FaultContract(typeof(ModuleFaultedServiceFault))]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        System.IAsyncResult BeginImportMulticastMessagingGroup(int syncMulticastMessagingGroupId, System.AsyncCallback callback, object asyncState);
        void EndImportMulticastMessagingGroup(System.IAsyncResult result);
        /// <summary>
        /// Also sends a sequence of user ids with the group. This adds
        /// UserExistsOnMessagingGroupServiceFault to the seven faults of the plain multicast
        /// import.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(CallIdIsWhitespaceOrEmptyServiceFault))]
        [FaultContract(typeof(CallIdOccupiedByDeviceAddressServiceFault))]
        [FaultContract(typeof(CallIdOccupiedByMessagingGroupServiceFault))]
        [FaultContract(typeof(CallIdOccupiedByUserServiceFault))]
        [FaultContract(typeof(ModuleFaultedServiceFault))]
        [FaultContract(typeof(UserExistsOnMessagingGroupServiceFault))]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        System.IAsyncResult BeginImportMulticastMessagingGroupWithPagingUsers(int syncMulticastMessagingGroupId, IEnumerable<int> userIds, System.AsyncCallback callback, object asyncState);
        void EndImportMulticastMessagingGroupWithPagingUsers(System.IAsyncResult result);
        /// <summary>
        /// Multicast import with a given name but no user ids, so it does not declare the
        /// user-exists fault.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(CallIdIsWhitespaceOrEmptyServiceFault))]
        [FaultContract(typeof(CallIdOccupiedByDeviceAddressServiceFault))]
        [FaultContract(typeof(CallIdOccupiedByMessagingGroupServiceFault))]
        [FaultContract(typeof(CallIdOccupiedByUserServiceFault))]
        [FaultContract(typeof(ModuleFaultedServiceFault))]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        System.IAsyncResult BeginImportMulticastMessagingGroupWithGivenName(int syncMulticastMessagingGroupId, string name, System.AsyncCallback callback, object asyncState);
        void EndImportMulticastMessagingGroupWithGivenName(System.IAsyncResult result);
        /// <summary>
        /// Combines user ids and a given name in one request, and declares the union of faults of
        /// the two variants above.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(CallIdIsWhitespaceOrEmptyServiceFault))]
        [FaultContract(typeof(CallIdOccupiedByDeviceAddressServiceFault))]
        [FaultContract(typeof(CallIdOccupiedByMessagingGroupServiceFault))]
        [FaultContract(typeof(CallIdOccupiedByUserServiceFault))]
        [FaultContract(typeof(ModuleFaultedServiceFault))]
        [FaultContract(typeof(UserExistsOnMessagingGroupServiceFault))]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        System.IAsyncResult BeginImportMulticastMessagingGroupWithPagingUsersAndGivenName(int syncMulticastMessagingGroupId, IEnumerable<int> userIds, string name, System.AsyncCallback callback, object asyncState);
        void EndImportMulticastMessagingGroupWithPagingUsersAndGivenName(System.IAsyncResult result);
        /// <summary>
        /// Imports one multicast member by its sync id and declares ten faults, the largest set
        /// among the member operations. These include group or member not found, member-count and
        /// per-device membership limits, category checks, user already in the group, and three
        /// module faults. No CallId fault is declared, since a member import assigns no call id.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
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
        System.IAsyncResult BeginImportMulticastMessagingGroupMember(int syncMulticastMessagingGroupMemberId, System.AsyncCallback callback, object asyncState);
        void EndImportMulticastMessagingGroupMember(System.IAsyncResult result);
        /// <summary>
        /// Deleting a multicast member declares only the three module faults, so not-found
        /// conditions have no typed fault here.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ModuleFaultedServiceFault))]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        System.IAsyncResult BeginDeleteMulticastMessagingGroupMember(int syncMulticastMessagingGroupMemberId, System.AsyncCallback callback, object asyncState);
        void EndDeleteMulticastMessagingGroupMember(System.IAsyncResult result);
        /// <summary>
        /// Sequential group import, with the same seven faults as the broadcast and plain multicast
        /// imports.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(CallIdIsWhitespaceOrEmptyServiceFault))]
        [FaultContract(typeof(CallIdOccupiedByDeviceAddressServiceFault))]
        [FaultContract(typeof(CallIdOccupiedByMessagingGroupServiceFault))]
        [FaultContract(typeof(CallIdOccupiedByUserServiceFault))]
        [FaultContract(typeof(ModuleFaultedServiceFault))]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        System.IAsyncResult BeginImportSequentialMessagingGroup(int syncSequentialMessagingGroupId, System.AsyncCallback callback, object asyncState);
        void EndImportSequentialMessagingGroup(System.IAsyncResult result);
        /// <summary>
        /// Sequential import with a caller-supplied name, matching the broadcast and multicast
        /// given-name variants.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(CallIdIsWhitespaceOrEmptyServiceFault))]
        [FaultContract(typeof(CallIdOccupiedByDeviceAddressServiceFault))]
        [FaultContract(typeof(CallIdOccupiedByMessagingGroupServiceFault))]
        [FaultContract(typeof(CallIdOccupiedByUserServiceFault))]
        [FaultContract(typeof(ModuleFaultedServiceFault))]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        System.IAsyncResult BeginImportSequentialMessagingGroupWithGivenName(int syncSequentialMessagingGroupId, string name, System.AsyncCallback callback, object asyncState);
        void EndImportSequentialMessagingGroupWithGivenName(System.IAsyncResult result);
        /// <summary>
        /// The parameter keeps the name syncMulticastMessagingGroupMemberId even though this is the
        /// sequential member import. Its five declared faults leave out the module operation and
        /// communication faults that the multicast member import lists.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(MessagingGroupNotFoundServiceFault))]
        [FaultContract(typeof(MessagingGroupMemberNotFoundServiceFault))]
        [FaultContract(typeof(MessagingGroupMaxNoOfMembersServiceFault))]
        [FaultContract(typeof(ModuleFaultedServiceFault))]
        [FaultContract(typeof(UserExistsOnMessagingGroupServiceFault))]
        System.IAsyncResult BeginImportSequentialMessagingGroupMember(int syncMulticastMessagingGroupMemberId, System.AsyncCallback callback, object asyncState);
        void EndImportSequentialMessagingGroupMember(System.IAsyncResult result);
        /// <summary>
        /// Removes a sequential member by id, declaring only the three module faults, like its
        /// multicast counterpart.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ModuleFaultedServiceFault))]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        System.IAsyncResult BeginDeleteSequentialMessagingGroupMember(int syncMulticastMessagingGroupMemberId, System.AsyncCallback callback, object asyncState);
        void EndDeleteSequentialMessagingGroupMember(System.IAsyncResult result);
        /// <summary>
        /// Takes a whole ModuleDataContract rather than a module id, so the entire object is
        /// serialized into the request. Besides license validation, it declares the general
        /// ServiceFault and EndpointNotFoundServiceFault.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        System.IAsyncResult BeginRunModuleSynchronization(ModuleDataContract module, System.AsyncCallback callback, object asyncState);
        void EndRunModuleSynchronization(System.IAsyncResult result);
        /// <summary>
        /// Starts a file import with no arguments at all. It has the same three declared faults as
        /// the module synchronization run.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        System.IAsyncResult BeginRunFileImport(System.AsyncCallback callback, object asyncState);
        void EndRunFileImport(System.IAsyncResult result);
        /// <summary>
        /// The file contents travel as one byte array in a single message, so a large file is
        /// limited by the binding's message-size quotas. The name, site id and fileImport flag are
        /// sent alongside it.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        System.IAsyncResult BeginImportFile(byte[] fileBytes, string fileName, int siteId, bool fileImport, System.AsyncCallback callback, object asyncState);
        void EndImportFile(System.IAsyncResult result);
        /// <summary>
        /// Builds a template of the requested FileTemplateTypeDataContract kind and returns it as
        /// bytes, optionally including users. Unlike the import operations, it declares no license
        /// fault.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        System.IAsyncResult BeginGenerateTemplateFile(string fileName, int siteId, FileTemplateTypeDataContract fileType, bool includeUsers, System.AsyncCallback callback, object asyncState);
        byte[] EndGenerateTemplateFile(System.IAsyncResult result);
        /// <summary>
        /// Deletes a sync user by id, declaring only the general service fault and the
        /// endpoint-not-found fault.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        System.IAsyncResult BeginDeleteSyncUser(int syncUserId, System.AsyncCallback callback, object asyncState);
        byte[] EndDeleteSyncUser(System.IAsyncResult result);
        /// <summary>
        /// The messaging group kind is sent with the group id, so the service can tell which group
        /// kind the id refers to. It also declares security-negotiation, license and
        /// delete-prohibited faults.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(DeleteProhibitedServiceFault))]
        System.IAsyncResult BeginDeleteSyncMessagingGroup(int syncGroupId, MessagingGroupSendKindDataContract messagingGroupKind, System.AsyncCallback callback, object asyncState);
        byte[] EndDeleteSyncMessagingGroup(System.IAsyncResult result);
    }
}
