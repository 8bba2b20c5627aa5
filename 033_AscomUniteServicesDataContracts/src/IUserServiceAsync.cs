using System;
using System.Collections.Generic;
using System.ServiceModel;
using Ascom.Unite.Services.DataContracts.ServiceFaults;

namespace Ascom.Unite.Services.DataContracts
{
    /// <summary>
    /// Defines user-related operations.
    /// </summary>
    [ServiceContract(Namespace = "http://ascom.com/Unite", Name = "IUserService")]
    public interface IUserServiceAsync : IServiceMetadataAsync, IServiceBase
    {
        /// <summary>
        /// Retrieves the user for the specified identifier.
        /// </summary>
        /// <param name="id">The identifier for a user.</param>
        /// <param name="endpoint">The Unite Host Agent address.</param>
        /// <returns>A <see cref="UserDataContract" /> which represents the user with requested identifier.</returns>
        [OperationContract(AsyncPattern = true),
         FaultContract(typeof(ModuleOperationServiceFault)),
         FaultContract(typeof(ModuleCommunicationServiceFault)),
         FaultContract(typeof(EndpointNotFoundServiceFault)),
         FaultContract(typeof(SecurityNegotiationServiceFault)),
         FaultContract(typeof(LicenseValidationServiceFault)),
         FaultContract(typeof(OrganizationScopeServiceFault)),
         FaultContract(typeof(ItemNotFoundServiceFault))]
        IAsyncResult BeginGetUser(int id, ServerEndpointDataContract endpoint, AsyncCallback callback, object asyncState);

        /// <summary>
        /// Do not use. Retrieves the user for the specified identifier.
        /// </summary>
        UserDataContract EndGetUser(IAsyncResult result);


        /// <summary>
        /// Retrieves the user for the specified identifier.
        /// </summary>
        /// <param name="id">The identifier for a user.</param>
        /// <param name="endpoint">The Unite Host Agent address.</param>
        /// <returns>A <see cref="UserDataContract" /> which represents the user with requested identifier.</returns>
        [OperationContract(AsyncPattern = true),
         FaultContract(typeof(ModuleOperationServiceFault)),
         FaultContract(typeof(ModuleCommunicationServiceFault)),
         FaultContract(typeof(EndpointNotFoundServiceFault)),
         FaultContract(typeof(SecurityNegotiationServiceFault)),
         FaultContract(typeof(LicenseValidationServiceFault)),
         FaultContract(typeof(OrganizationScopeServiceFault))]
        IAsyncResult BeginGetUserIfExists(int id, ServerEndpointDataContract endpoint, AsyncCallback callback, object asyncState);

        /// <summary>
        /// Do not use. Retrieves the user for the specified identifier.
        /// </summary>
        UserDataContract EndGetUserIfExists(IAsyncResult result);


        /// <summary>
        /// Retrieves the user for the specified uusId.
        /// </summary>
        /// <param name="uusId">The unique unite identifier for a user.</param>
        /// <param name="endpoint">The Unite Host Agent address.</param>
        /// <returns>A <see cref="UserDataContract" /> which represents the user with requested uusId.</returns>
        [OperationContract(AsyncPattern = true),
         FaultContract(typeof(ModuleOperationServiceFault)),
         FaultContract(typeof(ModuleCommunicationServiceFault)),
         FaultContract(typeof(EndpointNotFoundServiceFault)),
         FaultContract(typeof(SecurityNegotiationServiceFault)),
         FaultContract(typeof(LicenseValidationServiceFault)),
         FaultContract(typeof(ItemNotFoundServiceFault))]
        IAsyncResult BeginGetUserByuusId(int uusId, ServerEndpointDataContract endpoint, AsyncCallback callback, object asyncState);

        /// <summary>
        /// Do not use. Retrieves the user for the specified uusId.
        /// </summary>
        UserDataContract EndGetUserByuusId(IAsyncResult result);


        /// <summary>
        /// Retrieves all users which are associated with the specified Call Id's.
        /// </summary>
        /// <param name="callIds">The Call Id's.</param>
        /// <param name="endpoint">The Unite Host Agent address.</param>
        /// <returns>An enumerable of users.</returns>
        [OperationContract(AsyncPattern = true),
         FaultContract(typeof(ModuleOperationServiceFault)),
         FaultContract(typeof(ModuleCommunicationServiceFault)),
         FaultContract(typeof(EndpointNotFoundServiceFault)),
         FaultContract(typeof(SecurityNegotiationServiceFault)),
         FaultContract(typeof(LicenseValidationServiceFault)),
         FaultContract(typeof(ItemNotFoundServiceFault))]
        IAsyncResult BeginGetUsersByCallId(IEnumerable<string> callIds, ServerEndpointDataContract endpoint, AsyncCallback callback, object asyncState);

        /// <summary>
        /// Do not use. Retrieves all users which are associated with the specified Call Id's.
        /// </summary>
        IEnumerable<UserDataContract> EndGetUsersByCallId(IAsyncResult result);


        /// <summary>
        /// Searches for users which match the provided pattern.
        /// </summary>
        /// <param name="pattern">The pattern to match.</param>
        /// <param name="index">The index of the result set to retrieve from.</param>
        /// <param name="batchCount">The size of the result set.</param>
        /// <param name="filters">The collection of search filters to match against.</param>
        /// <returns>A <see cref="UserSearchResultDataContract" /> containing the results of the search.</returns>
        [OperationContract(AsyncPattern = true),
         FaultContract(typeof(ModuleOperationServiceFault)),
         FaultContract(typeof(ModuleCommunicationServiceFault)),
         FaultContract(typeof(InvalidPagingServiceFault)),
         FaultContract(typeof(EndpointNotFoundServiceFault)),
         FaultContract(typeof(SecurityNegotiationServiceFault)),
         FaultContract(typeof(LicenseValidationServiceFault))]
        IAsyncResult BeginSearchUsers(string pattern, int index, int batchCount,
            IEnumerable<UserSearchFilterDataContract> filters, AsyncCallback callback, object asyncState);

        /// <summary>
        /// Do not use. Searches for users which match the provided pattern.
        /// </summary>
        UserSearchResultDataContract EndSearchUsers(IAsyncResult result);


        /// <summary>
        /// Adds a new user.
        /// </summary>
        /// <param name="user">User to add.</param>
        /// <param name="password">The user password.</param>
        /// <returns>The new user with assigned database Id.</returns>
        [OperationContract(AsyncPattern = true),
         FaultContract(typeof(ModuleOperationServiceFault)),
         FaultContract(typeof(ModuleCommunicationServiceFault)),
         FaultContract(typeof(PasswordValidationServiceFault)),
         FaultContract(typeof(EndpointNotFoundServiceFault)),
         FaultContract(typeof(SecurityNegotiationServiceFault)),
         FaultContract(typeof(LicenseValidationServiceFault)),
         FaultContract(typeof(UserNameNotUniqueServiceFault)),
         FaultContract(typeof(NumericalUserIdNotUniqueServiceFault)),
         FaultContract(typeof(NumericalUserIdArgumentServiceFault)),
         FaultContract(typeof(PinArgumentServiceFault))]
        IAsyncResult BeginAddUser(UserDataContract user, string password, AsyncCallback callback, object asyncState);

        /// <summary>
        /// Do not use. Adds a new user.
        /// </summary>
        UserDataContract EndAddUser(IAsyncResult result);


        /// <summary>
        /// Imports a list of user from an XML file.
        /// </summary>
        /// <param name="xml">The XML file to parse.</param>
        /// <param name="site">The site the created devices will belong to.</param>
        /// <returns>Number of users in xml file whose addition was attempted.</returns>
        [OperationContract(AsyncPattern = true),
         FaultContract(typeof(ModuleOperationServiceFault)),
         FaultContract(typeof(ModuleCommunicationServiceFault)),
         FaultContract(typeof(PasswordValidationServiceFault)),
         FaultContract(typeof(EndpointNotFoundServiceFault)),
         FaultContract(typeof(SecurityNegotiationServiceFault)),
         FaultContract(typeof(LicenseValidationServiceFault))]
        IAsyncResult BeginImportUsersFromXml(string xml, SiteDataContract site, AsyncCallback callback, object asyncState);

        /// <summary>
        /// Do not use. Imports a list of user from an XML file.
        /// </summary>
        IEnumerable<int> EndImportUsersFromXml(IAsyncResult result);


        /// <summary>
        /// Updates an existing user.
        /// </summary>
        /// <param name="user">User's new values.</param>
        /// <returns>The updated user.</returns>
        [OperationContract(AsyncPattern = true),
         FaultContract(typeof(ModuleOperationServiceFault)),
         FaultContract(typeof(ModuleCommunicationServiceFault)),
         FaultContract(typeof(PasswordValidationServiceFault)),
         FaultContract(typeof(UpdateConflictServiceFault)),
         FaultContract(typeof(EndpointNotFoundServiceFault)),
         FaultContract(typeof(SecurityNegotiationServiceFault)),
         FaultContract(typeof(DeviceAddressInUseServiceFault)),
         FaultContract(typeof(UserNameNotUniqueServiceFault)),
         FaultContract(typeof(UserDoesNotExistOnModuleServiceFault)),
         FaultContract(typeof(NumericalUserIdNotUniqueServiceFault)),
         FaultContract(typeof(NumericalUserIdArgumentServiceFault)),
         FaultContract(typeof(PinArgumentServiceFault)),
         FaultContract(typeof(PrefixCallIdCollisionServiceFault)),
         FaultContract(typeof(LicenseValidationServiceFault))]
        IAsyncResult BeginUpdateUser(UserDataContract user, AsyncCallback callback, object asyncState);

        /// <summary>
        /// Do not use. Updates an existing user.
        /// </summary>
        UserDataContract EndUpdateUser(IAsyncResult result);


        /// <summary>
        /// Resets the password for a specified user.
        /// </summary>
        /// <param name="user">User whose password will be reset.</param>
        /// <param name="password">New password for this user.</param>
        [OperationContract(AsyncPattern = true),
         FaultContract(typeof(ModuleOperationServiceFault)),
         FaultContract(typeof(ModuleCommunicationServiceFault)),
         FaultContract(typeof(EndpointNotFoundServiceFault)),
         FaultContract(typeof(SecurityNegotiationServiceFault)),
         FaultContract(typeof(LicenseValidationServiceFault))]
        IAsyncResult BeginResetPassword(UserDataContract user, string password, AsyncCallback callback, object asyncState);

        /// <summary>
        /// Do not use. Resets the password for a specified user.
        /// </summary>
        void EndResetPassword(IAsyncResult result);


        /// <summary>
        /// Change password for a specified user.
        /// </summary>
        /// <param name="user">User whose password will be changed.</param>
        /// <param name="oldPassword">Current password for this user.</param>
        /// <param name="newPassword">New password for this user.</param>
        [OperationContract(AsyncPattern = true),
         FaultContract(typeof(ModuleOperationServiceFault)),
         FaultContract(typeof(ModuleCommunicationServiceFault)),
         FaultContract(typeof(PasswordValidationServiceFault)),
         FaultContract(typeof(EndpointNotFoundServiceFault)),
         FaultContract(typeof(SecurityNegotiationServiceFault)),
         FaultContract(typeof(LicenseValidationServiceFault))]
        IAsyncResult BeginChangePassword(UserDataContract user, string oldPassword, string newPassword, AsyncCallback callback, object asyncState);

        /// <summary>
        /// Do not use. Change password for a specified user.
        /// </summary>
        void EndChangePassword(IAsyncResult result);


        /// <summary>
        /// Check user dependency for a specified user.
        /// </summary>
        /// <param name="userId">User whose dependency is to be checked.</param>
        /// <param name="site">The site on which to check the user.</param>
        [OperationContract(AsyncPattern = true),
         FaultContract(typeof(EndpointNotFoundServiceFault)),
         FaultContract(typeof(SecurityNegotiationServiceFault)),
         FaultContract(typeof(LicenseValidationServiceFault))]
        IAsyncResult BeginCheckUserDependencies(int userId, SiteDataContract site, AsyncCallback callback, object asyncState);

        /// <summary>
        /// Do not use. Check user dependency for a specified user.
        /// </summary>
        CheckUserDependenciesDataContract EndCheckUserDependencies(IAsyncResult result);


        /// <summary>
        /// Delete a specified user by ignoring any system checks.
        /// </summary>
        /// <param name="userId">User to delete.</param>
        /// <param name="deleteDevices">Indicator whether to delete Assigned Devices belonging to the User.</param>
        /// <param name="site">The site from which to delete the user.</param>
        [OperationContract(AsyncPattern = true),
         FaultContract(typeof(ModuleOperationServiceFault)),
         FaultContract(typeof(ModuleCommunicationServiceFault)),
         FaultContract(typeof(EndpointNotFoundServiceFault)),
         FaultContract(typeof(SecurityNegotiationServiceFault)),
         FaultContract(typeof(LicenseValidationServiceFault)),
         FaultContract(typeof(UserInUseServiceFault)),
         FaultContract(typeof(DeleteProhibitedServiceFault))]
        IAsyncResult BeginForceDeleteUser(int userId, bool deleteDevices, SiteDataContract site, AsyncCallback callback, object asyncState);

        /// <summary>
        /// Do not use. Delete a specified user by ignoring any system checks.
        /// </summary>
        void EndForceDeleteUser(IAsyncResult result);


        /// <summary>
        /// Delete a specified user.
        /// </summary>
        /// <param name="userId">User to delete.</param>
        /// <param name="site">The site from which to delete the user.</param>
        [OperationContract(AsyncPattern = true),
         FaultContract(typeof(ModuleOperationServiceFault)),
         FaultContract(typeof(ModuleCommunicationServiceFault)),
         FaultContract(typeof(EndpointNotFoundServiceFault)),
         FaultContract(typeof(SecurityNegotiationServiceFault)),
         FaultContract(typeof(UserExistsOnModuleServiceFault)),
         FaultContract(typeof(UsersExistsOnModuleServiceFault)),
         FaultContract(typeof(LicenseValidationServiceFault)),
         FaultContract(typeof(UserInUseServiceFault)),
         FaultContract(typeof(DeleteProhibitedServiceFault))]
        IAsyncResult BeginDeleteUser(int userId, SiteDataContract site, AsyncCallback callback, object asyncState);

        /// <summary>
        /// Do not use. Delete a specified user.
        /// </summary>
        void EndDeleteUser(IAsyncResult result);


        /// <summary>
        /// Delete a collection of users.
        /// </summary>
        /// <param name="userIds">Id's of users to delete.</param>
        /// <param name="site">The site from which to delete the user.</param>
        [OperationContract(AsyncPattern = true),
         FaultContract(typeof(ModuleOperationServiceFault)),
         FaultContract(typeof(ModuleCommunicationServiceFault)),
         FaultContract(typeof(EndpointNotFoundServiceFault)),
         FaultContract(typeof(SecurityNegotiationServiceFault)),
         FaultContract(typeof(LicenseValidationServiceFault)),
         FaultContract(typeof(UserInUseServiceFault)),
         FaultContract(typeof(DeleteProhibitedServiceFault)),
         FaultContract(typeof(UserExistsOnModuleServiceFault)),
         FaultContract(typeof(UsersExistsOnModuleServiceFault))]
        IAsyncResult BeginDeleteUsers(IEnumerable<int> userIds, SiteDataContract site, AsyncCallback callback, object asyncState);

        /// <summary>
        /// Do not use. Delete a collection of users.
        /// </summary>
        void EndDeleteUsers(IAsyncResult result);


        /// <summary>
        /// Adds the specified user to the specified access right group.
        /// </summary>
        /// <param name="userId">The user id to add.</param>
        /// <param name="accessRightGroupId">The access right group id to add the user to.</param>
        /// <param name="endpoint">The Unite Host Agent address.</param>
        [OperationContract(AsyncPattern = true),
         FaultContract(typeof(EndpointNotFoundServiceFault)),
         FaultContract(typeof(SecurityNegotiationServiceFault)),
         FaultContract(typeof(LicenseValidationServiceFault)),
         FaultContract(typeof(ClaimElevationServiceFault))]
        IAsyncResult BeginAddUserToAccessRightGroup(int userId, Guid accessRightGroupId, ServerEndpointDataContract endpoint, AsyncCallback callback, object asyncState);

        /// <summary>
        /// Do not use. Adds the specified user to the specified access right group.
        /// </summary>
        void EndAddUserToAccessRightGroup(IAsyncResult result);


        /// <summary>
        /// Adds the specified user to the specified access right groups.
        /// </summary>
        /// <param name="userId">The user id to add.</param>
        /// <param name="accessRightGroupIds">The access right group ids to add the user to.</param>
        /// <param name="endpoint">The Unite Host Agent address.</param>
        [OperationContract(AsyncPattern = true),
         FaultContract(typeof(EndpointNotFoundServiceFault)),
         FaultContract(typeof(SecurityNegotiationServiceFault)),
         FaultContract(typeof(LicenseValidationServiceFault)),
         FaultContract(typeof(ClaimElevationServiceFault))]
        IAsyncResult BeginAddUserToAccessRightGroups(int userId, IEnumerable<Guid> accessRightGroupIds, ServerEndpointDataContract endpoint, AsyncCallback callback, object asyncState);

        /// <summary>
        /// Do not use. Adds the specified user to the specified access right groups.
        /// </summary>
        void EndAddUserToAccessRightGroups(IAsyncResult result);


        /// <summary>
        /// Removes the specified user from the specified access right group.
        /// </summary>
        /// <param name="userId">The user id to remove.</param>
        /// <param name="accessRightGroupId">The access right group id to remove the user from.</param>
        /// <param name="endpoint">The Unite Host Agent address.</param>
        [OperationContract(AsyncPattern = true),
         FaultContract(typeof(EndpointNotFoundServiceFault)),
         FaultContract(typeof(SecurityNegotiationServiceFault)),
         FaultContract(typeof(LicenseValidationServiceFault)),
         FaultContract(typeof(ClaimElevationServiceFault))]
        IAsyncResult BeginRemoveUserFromAccessRightGroup(int userId, Guid accessRightGroupId, ServerEndpointDataContract endpoint, AsyncCallback callback, object asyncState);

        /// <summary>
        /// Do not use. Removes the specified user from the specified access right group.
        /// </summary>
        void EndRemoveUserFromAccessRightGroup(IAsyncResult result);


        /// <summary>
        /// Removes the specified user from the specified access right groups.
        /// </summary>
        /// <param name="userId">The user id to remove.</param>
        /// <param name="accessRightGroupIds">The access right group ids to remove the user from.</param>
        /// <param name="endpoint">The Unite Host Agent address.</param>
        [OperationContract(AsyncPattern = true),
         FaultContract(typeof(EndpointNotFoundServiceFault)),
         FaultContract(typeof(SecurityNegotiationServiceFault)),
         FaultContract(typeof(LicenseValidationServiceFault)),
         FaultContract(typeof(ClaimElevationServiceFault))]
        IAsyncResult BeginRemoveUserFromAccessRightGroups(int userId, IEnumerable<Guid> accessRightGroupIds, ServerEndpointDataContract endpoint, AsyncCallback callback, object asyncState);

        /// <summary>
        /// Do not use. Removes the specified user from the specified access right groups.
        /// </summary>
        void EndRemoveUserFromAccessRightGroups(IAsyncResult result);


        /// <summary>
        /// Gets the access right groups from the specified user.
        /// </summary>
        /// <param name="userId">The user id to get access right groups from.</param>
        /// <param name="endpoint">The Unite Host Agent address.</param>
        /// <param name="index">The index of the result set to retrieve from.</param>
        /// <param name="batchCount">The size of the result set.</param>
        /// <remarks>
        ///     If index and batchCount are both 0 then the entire result set is returned.
        /// </remarks>
        /// <returns>Guid result object including the retrieved guids and count of all results.</returns>
        [OperationContract(AsyncPattern = true),
         FaultContract(typeof(EndpointNotFoundServiceFault)),
         FaultContract(typeof(SecurityNegotiationServiceFault)),
         FaultContract(typeof(LicenseValidationServiceFault))]
        IAsyncResult BeginGetAccessRightGroupsFromUser(int userId, ServerEndpointDataContract endpoint, int index, int batchCount, AsyncCallback callback, object asyncState);

        /// <summary>
        /// Do not use. Gets the access right groups from the specified user.
        /// </summary>
        GuidResultDataContract EndGetAccessRightGroupsFromUser(IAsyncResult result);

  
        /// <summary>
        /// Adds a specified access right guid as child to a parent access right guid in the SL server.
        /// </summary>
        /// <param name="parentId">Parent AccessRightId.</param>
        /// <param name="childId">Child AccessRightId.</param>
        /// <param name="endpoint">The Unite Host Agent address.</param>
        [OperationContract(AsyncPattern = true),
         FaultContract(typeof(EndpointNotFoundServiceFault)),
         FaultContract(typeof(SecurityNegotiationServiceFault)),
         FaultContract(typeof(LicenseValidationServiceFault)),
         FaultContract(typeof(ClaimElevationServiceFault))]
        IAsyncResult BeginAddAccessRightCustomChild(Guid parentId, Guid childId, ServerEndpointDataContract endpoint, AsyncCallback callback, object asyncState);

        /// <summary>
        /// Do not use. Adds a specified access right guid as child to a parent access right guid in the SL server.
        /// </summary>
        void EndAddAccessRightCustomChild(IAsyncResult result);


        /// <summary>
        /// Removes an access right child from the SL server database.
        /// </summary>
        /// <param name="parentId">Parent AccessRightId.</param>
        /// <param name="childId">Child AccessRightId.</param>
        /// <param name="endpoint">The Unite Host Agent address.</param>
        [OperationContract(AsyncPattern = true),
         FaultContract(typeof(EndpointNotFoundServiceFault)),
         FaultContract(typeof(SecurityNegotiationServiceFault)),
         FaultContract(typeof(LicenseValidationServiceFault)),
         FaultContract(typeof(ClaimElevationServiceFault))]
        IAsyncResult BeginRemoveAccessRightCustomChild(Guid parentId, Guid childId, ServerEndpointDataContract endpoint, AsyncCallback callback, object asyncState);

        /// <summary>
        /// Do not use. Removes an access right child from the SL server database.
        /// </summary>
        void EndRemoveAccessRightCustomChild(IAsyncResult result);


        /// <summary>
        /// Adds the specified user to the specified organization.
        /// </summary>
        /// <param name="userId">The user id to add.</param>
        /// <param name="organizationId">The organization id to add the user to.</param>
        /// <param name="endpoint">The Unite Host Agent address.</param>
        [OperationContract(AsyncPattern = true),
         FaultContract(typeof(EndpointNotFoundServiceFault)),
         FaultContract(typeof(SecurityNegotiationServiceFault)),
         FaultContract(typeof(LicenseValidationServiceFault)),
         FaultContract(typeof(OrganizationScopeServiceFault))]
        IAsyncResult BeginAddUserToOrganization(int userId, int organizationId, ServerEndpointDataContract endpoint, AsyncCallback callback, object asyncState);

        /// <summary>
        /// Do not use. Adds the specified user to the specified organization.
        /// </summary>
        void EndAddUserToOrganization(IAsyncResult result);


        /// <summary>
        /// Adds the specified organization to the specified user.
        /// </summary>
        /// <param name="userId">The user id to add.</param>
        /// <param name="organizationId">The organization id to add the user to.</param>
        /// <param name="endpoint">The Unite Host Agent address.</param>
        [OperationContract(AsyncPattern = true),
         FaultContract(typeof(EndpointNotFoundServiceFault)),
         FaultContract(typeof(SecurityNegotiationServiceFault)),
         FaultContract(typeof(LicenseValidationServiceFault)),
         FaultContract(typeof(OrganizationScopeServiceFault))]
        IAsyncResult BeginAddOrganizationsToUser(int userId, int organizationId, ServerEndpointDataContract endpoint, AsyncCallback callback, object asyncState);

        /// <summary>
        /// Do not use. Adds the specified organization to the specified user.
        /// </summary>
        void EndAddOrganizationsToUser(IAsyncResult result);


        /// <summary>
        /// Removes the specified user from the specified organization.
        /// </summary>
        /// <param name="userId">The user id to remove.</param>
        /// <param name="organizationId">The organization id to remove the user from.</param>
        /// <param name="endpoint">The Unite Host Agent address.</param>
        [OperationContract(AsyncPattern = true),
         FaultContract(typeof(EndpointNotFoundServiceFault)),
         FaultContract(typeof(SecurityNegotiationServiceFault)),
         FaultContract(typeof(LicenseValidationServiceFault)),
         FaultContract(typeof(OrganizationScopeServiceFault))]
        IAsyncResult BeginRemoveUserFromOrganization(int userId, int organizationId, ServerEndpointDataContract endpoint, AsyncCallback callback, object asyncState);

        /// <summary>
        /// Do not use. Removes the specified user from the specified organization.
        /// </summary>
        void EndRemoveUserFromOrganization(IAsyncResult result);


        /// <summary>
        /// Verifies that the Username is unique.
        /// </summary>
        /// <param name="userName">Username to check.</param>
        /// <param name="endpoint">The Unite Host Agent address.</param>
        /// <returns>Status of whether Username is unique</returns>
        [OperationContract(AsyncPattern = true),
         FaultContract(typeof(EndpointNotFoundServiceFault)),
         FaultContract(typeof(SecurityNegotiationServiceFault)),
         FaultContract(typeof(LicenseValidationServiceFault))]
        IAsyncResult BeginIsUserNameUnique(string userName, ServerEndpointDataContract endpoint, AsyncCallback callback, object asyncState);

        /// <summary>
        /// Do not use. Verifies that the Username is unique.
        /// </summary>
        bool EndIsUserNameUnique(IAsyncResult result);


        /// <summary>
        /// Checks whether a specific password matches the specification in the password policy.
        /// </summary>
        /// <param name="password">Password to audit.</param>
        /// <param name="site">The site on which to check the password.</param>
        /// <returns>Status of whether password is valid</returns>
        [OperationContract(AsyncPattern = true),
         FaultContract(typeof(EndpointNotFoundServiceFault)),
         FaultContract(typeof(SecurityNegotiationServiceFault)),
         FaultContract(typeof(LicenseValidationServiceFault))]
        IAsyncResult BeginIsPasswordValid(string password, SiteDataContract site, AsyncCallback callback, object asyncState);

        /// <summary>
        /// Completes BeginIsPasswordValid and must be passed the IAsyncResult that call returned;
        /// under the WCF AsyncPattern the Begin/End pair forms a single IsPasswordValid operation,
        /// so renaming either half or changing the return type changes the contract clients bind
        /// to. A password that breaks the site's policy comes back as false rather than as a
        /// PasswordValidationServiceFault, since that fault is not declared for this operation. The
        /// faults that are declared (endpoint not found, security negotiation, license validation)
        /// are thrown from this End call, not from the Begin call.
        /// </summary>
        bool EndIsPasswordValid(IAsyncResult result);


        /// <summary>
        /// Adds a new messaging group.
        /// </summary>
        /// <param name="messagingGroup">Messaging group to add.</param>
        /// <returns>The newly created messaging group with assigned database Id.</returns>
        [OperationContract(AsyncPattern = true),
         FaultContract(typeof(MessagingGroupMaxNoOfGroupsServiceFault)),
         FaultContract(typeof(ModuleOperationServiceFault)),
         FaultContract(typeof(ModuleCommunicationServiceFault)),
         FaultContract(typeof(EndpointNotFoundServiceFault)),
         FaultContract(typeof(SecurityNegotiationServiceFault)),
         FaultContract(typeof(CallIdOccupiedByMessagingGroupServiceFault)),
         FaultContract(typeof(CallIdOccupiedByUserServiceFault)),
         FaultContract(typeof(PrefixCallIdCollisionServiceFault))]
        IAsyncResult BeginAddMessagingGroup(MessagingGroupDataContract messagingGroup, AsyncCallback callback, object asyncState);

        /// <summary>
        /// Do not use. Add messaging group operation.
        /// </summary>
        MessagingGroupDataContract EndAddMessagingGroup(IAsyncResult result);


        /// <summary>
        /// Updates the specified messaging group.
        /// </summary>
        /// <param name="messagingGroup">Messaging group to update.</param>
        /// <returns>The updated messaging group.</returns>
        [OperationContract(AsyncPattern = true),
         FaultContract(typeof(MessagingGroupDoesNotExistsOnModuleServiceFault)),
         FaultContract(typeof(ModuleOperationServiceFault)),
         FaultContract(typeof(ModuleCommunicationServiceFault)),
         FaultContract(typeof(EndpointNotFoundServiceFault)),
         FaultContract(typeof(SecurityNegotiationServiceFault)),
         FaultContract(typeof(CallIdOccupiedByMessagingGroupServiceFault)),
         FaultContract(typeof(CallIdOccupiedByUserServiceFault)),
         FaultContract(typeof(PrefixCallIdCollisionServiceFault))]
        IAsyncResult BeginUpdateMessagingGroup(MessagingGroupDataContract messagingGroup, AsyncCallback callback, object asyncState);

        /// <summary>
        /// Do not use. Update messaging group operation.
        /// </summary>
        MessagingGroupDataContract EndUpdateMessagingGroup(IAsyncResult result);


        /// <summary>
        /// Adds a messaging group to a messaging group.
        /// </summary>
        /// <param name="messagingGroupMember">Messaging group to add as a member.</param>
        /// <param name="messagingGroup">Messaging group to add the member to.</param>
        [OperationContract(AsyncPattern = true),
         FaultContract(typeof(MessagingGroupMaxNoOfMembersServiceFault)),
         FaultContract(typeof(MessagingGroupUnsupportedMemberTypeServiceFault)),
         FaultContract(typeof(MessagingGroupDoesNotExistsOnModuleServiceFault)),
         FaultContract(typeof(CircularReferenceServiceFault)),
         FaultContract(typeof(ModuleOperationServiceFault)),
         FaultContract(typeof(ModuleCommunicationServiceFault)),
         FaultContract(typeof(EndpointNotFoundServiceFault)),
         FaultContract(typeof(SecurityNegotiationServiceFault))]
        IAsyncResult BeginAddMessagingGroupToMessagingGroup(MessagingGroupDataContract messagingGroupMember, MessagingGroupDataContract messagingGroup, AsyncCallback callback, object asyncState);

        /// <summary>
        /// Do not use. Add messaging group to messaging group operation.
        /// </summary>
        void EndAddMessagingGroupToMessagingGroup(IAsyncResult result);


        /// <summary>
        /// Adds a assignment role to a messaging group.
        /// </summary>
        /// <param name="assignmentRoleMember">Assignment role to add.</param>
        /// <param name="messagingGroup">Messaging group to add the assignment role to.</param>
        [OperationContract(AsyncPattern = true),
         FaultContract(typeof(MessagingGroupMaxNoOfMembersServiceFault)),
         FaultContract(typeof(MessagingGroupUnsupportedMemberTypeServiceFault)),
         FaultContract(typeof(MessagingGroupDoesNotExistsOnModuleServiceFault)),
         FaultContract(typeof(ModuleOperationServiceFault)),
         FaultContract(typeof(ModuleCommunicationServiceFault)),
         FaultContract(typeof(EndpointNotFoundServiceFault)),
         FaultContract(typeof(SecurityNegotiationServiceFault))]
        IAsyncResult BeginAddAssignmentRoleToMessagingGroup(AssignmentRoleInGroupDataContract assignmentRoleMember, MessagingGroupDataContract messagingGroup, AsyncCallback callback, object asyncState);

        /// <summary>
        /// Do not use. Add assignment role to messaging group operation.
        /// </summary>
        void EndAddAssignmentRoleToMessagingGroup(IAsyncResult result);


        /// <summary>
        /// Adds a specific user to a messaging group.
        /// </summary>
        /// <param name="user">User to add.</param>
        /// <param name="messagingGroup">Messaging group to add the user to.</param>
        [OperationContract(AsyncPattern = true),
         FaultContract(typeof(MessagingGroupMaxNoOfMulticastMembershipsForDeviceServiceFault)),
         FaultContract(typeof(MessagingGroupMaxNoOfMembersServiceFault)),
         FaultContract(typeof(MessagingGroupUnsupportedMemberTypeServiceFault)),
         FaultContract(typeof(UserDoesNotExistsOnModuleMessagingGroupServiceFault)),
         FaultContract(typeof(UserHasNoCompatibleMessagingDeviceServiceFault)),
         FaultContract(typeof(ModuleOperationServiceFault)),
         FaultContract(typeof(ModuleCommunicationServiceFault)),
         FaultContract(typeof(EndpointNotFoundServiceFault)),
         FaultContract(typeof(SecurityNegotiationServiceFault)),
         FaultContract(typeof(UserExistsOnMessagingGroupServiceFault)),
         FaultContract(typeof(LicenseValidationServiceFault))]
        IAsyncResult BeginAddUserToMessagingGroup(UserDataContract user, MessagingGroupDataContract messagingGroup, AsyncCallback callback, object asyncState);

        /// <summary>
        /// Do not use. Add user to messaging group operation.
        /// </summary>
        void EndAddUserToMessagingGroup(IAsyncResult result);


        /// <summary>
        /// Removes a messaging group from a messaging group.
        /// </summary>
        /// <param name="messagingGroupMember">Messaging group to remove.</param>
        /// <param name="messagingGroup">Messaging group to remove the messaging group from.</param>
        [OperationContract(AsyncPattern = true),
         FaultContract(typeof(MessagingGroupUnsupportedMemberTypeServiceFault)),
         FaultContract(typeof(ModuleOperationServiceFault)),
         FaultContract(typeof(ModuleCommunicationServiceFault)),
         FaultContract(typeof(EndpointNotFoundServiceFault)),
         FaultContract(typeof(SecurityNegotiationServiceFault))]
        IAsyncResult BeginRemoveMessagingGroupFromMessagingGroup(MessagingGroupDataContract messagingGroupMember, MessagingGroupDataContract messagingGroup, AsyncCallback callback, object asyncState);

        /// <summary>
        /// Do not use. Remove a messaging group from a messaging group operation.
        /// </summary>
        void EndRemoveMessagingGroupFromMessagingGroup(IAsyncResult result);


        /// <summary>
        /// Removes a assignment role from a messaging group.
        /// </summary>
        /// <param name="assignmentRoleMember">Assignment role to remove.</param>
        /// <param name="messagingGroup">Messaging group to remove the assignment role from.</param>
        [OperationContract(AsyncPattern = true),
         FaultContract(typeof(MessagingGroupUnsupportedMemberTypeServiceFault)),
         FaultContract(typeof(ModuleOperationServiceFault)),
         FaultContract(typeof(ModuleCommunicationServiceFault)),
         FaultContract(typeof(EndpointNotFoundServiceFault)),
         FaultContract(typeof(SecurityNegotiationServiceFault))]
        IAsyncResult BeginRemoveAssignmentRoleFromMessagingGroup(AssignmentRoleInGroupDataContract assignmentRoleMember, MessagingGroupDataContract messagingGroup, AsyncCallback callback, object asyncState);

        /// <summary>
        /// Do not use. Remove assignment role from messaging group operation.
        /// </summary>
        void EndRemoveAssignmentRoleFromMessagingGroup(IAsyncResult result);


        /// <summary>
        /// Removes a user from a messaging group.
        /// </summary>
        /// <param name="user">User to remove.</param>
        /// <param name="messagingGroup">Messaging group to remove the user from.</param>
        [OperationContract(AsyncPattern = true),
         FaultContract(typeof(MessagingGroupUnsupportedMemberTypeServiceFault)),
         FaultContract(typeof(ModuleOperationServiceFault)),
         FaultContract(typeof(ModuleCommunicationServiceFault)),
         FaultContract(typeof(EndpointNotFoundServiceFault)),
         FaultContract(typeof(SecurityNegotiationServiceFault))]
        IAsyncResult BeginRemoveUserFromMessagingGroup(UserDataContract user, MessagingGroupDataContract messagingGroup, AsyncCallback callback, object asyncState);

        /// <summary>
        /// Do not use. Removes a user from messaging group operation.
        /// </summary>
        void EndRemoveUserFromMessagingGroup(IAsyncResult result);


        /// <summary>
        /// Gets a messaging group.
        /// </summary>
        /// <param name="messagingGroupId">Id of the messaging group you are searching for.</param>
        /// <param name="site">The site from which to get the messaging group.</param>
        [OperationContract(AsyncPattern = true),
         FaultContract(typeof(MessagingGroupRecursionTooComplexServiceFault)),
         FaultContract(typeof(ModuleOperationServiceFault)),
         FaultContract(typeof(ModuleCommunicationServiceFault)),
         FaultContract(typeof(EndpointNotFoundServiceFault)),
         FaultContract(typeof(SecurityNegotiationServiceFault))]
        IAsyncResult BeginGetMessagingGroup(int messagingGroupId, SiteDataContract site, AsyncCallback callback, object asyncState);

        /// <summary>
        /// Do not use. Get messaging group operation.
        /// </summary>
        MessagingGroupDataContract EndGetMessagingGroup(IAsyncResult result);


        /// <summary>
        /// Gets a messaging group and checks multicast status.
        /// </summary>
        /// <param name="messagingGroupId">Id of the messaging group you are searching for.</param>
        /// <param name="site">The site from which to get the messaging group.</param>
        [OperationContract(AsyncPattern = true),
         FaultContract(typeof(MessagingGroupRecursionTooComplexServiceFault)),
         FaultContract(typeof(ModuleOperationServiceFault)),
         FaultContract(typeof(ModuleCommunicationServiceFault)),
         FaultContract(typeof(EndpointNotFoundServiceFault)),
         FaultContract(typeof(SecurityNegotiationServiceFault))]
        IAsyncResult BeginGetMessagingGroupAndCheckMulticastStatus(int messagingGroupId, SiteDataContract site, AsyncCallback callback, object asyncState);

        /// <summary>
        /// Do not use. Get messaging group operation.
        /// </summary>
        MessagingGroupDataContract EndGetMessagingGroupAndCheckMulticastStatus(IAsyncResult result);


        /// <summary>
        /// Deletes a messaging group.
        /// </summary>
        /// <param name="messagingGroupId">Id of the messaging group you are deleting.</param>
        /// <param name="site">The site from which to delete the messaging group.</param>
        [OperationContract(AsyncPattern = true),
         FaultContract(typeof(ModuleOperationServiceFault)),
         FaultContract(typeof(ModuleCommunicationServiceFault)),
         FaultContract(typeof(EndpointNotFoundServiceFault)),
         FaultContract(typeof(SecurityNegotiationServiceFault)),
         FaultContract(typeof(DeleteProhibitedServiceFault)),
         FaultContract(typeof(MessagingGroupDeleteUsedInAlertTemplateServiceFault))]
        IAsyncResult BeginDeleteMessagingGroup(int messagingGroupId, SiteDataContract site, AsyncCallback callback, object asyncState);

        /// <summary>
        /// Do not use. Delete messaging group operation.
        /// </summary>
        void EndDeleteMessagingGroup(IAsyncResult result);


        /// <summary>
        /// Deletes a collection of messaging groups.
        /// </summary>
        /// <param name="messagingGroupIds">Ids of the messaging group to delete.</param>
        /// <param name="site">The site from which to delete the Messaging Groups.</param>
        [OperationContract(AsyncPattern = true),
         FaultContract(typeof(ModuleOperationServiceFault)),
         FaultContract(typeof(ModuleCommunicationServiceFault)),
         FaultContract(typeof(EndpointNotFoundServiceFault)),
         FaultContract(typeof(SecurityNegotiationServiceFault)),
         FaultContract(typeof(DeleteProhibitedServiceFault)),
         FaultContract(typeof(MessagingGroupDeleteUsedInAlertTemplateServiceFault))]
        IAsyncResult BeginDeleteMessagingGroups(IEnumerable<int> messagingGroupIds, SiteDataContract site, AsyncCallback callback, object asyncState);

        /// <summary>
        /// Do not use. Delete a collection of messaging groups.
        /// </summary>
        void EndDeleteMessagingGroups(IAsyncResult result);


        /// <summary>
        /// Gets a collection of messaging groups.
        /// </summary>
        /// <param name="site">The site from which to get the Messaging Groups.</param>
        [OperationContract(AsyncPattern = true),
         FaultContract(typeof(EndpointNotFoundServiceFault)),
         FaultContract(typeof(SecurityNegotiationServiceFault))]
        IAsyncResult BeginGetMessagingGroupsFromSite(SiteDataContract site, AsyncCallback callback, object asyncState);

        /// <summary>
        /// Do not use. Retrieves all Messaging Groups from a specific Site.
        /// </summary>
        IEnumerable<MessagingGroupDataContract> EndGetMessagingGroupsFromSite(IAsyncResult result);


        /// <summary>
        /// Searches for messaging groups which match the provided pattern.
        /// </summary>
        /// <param name="pattern">The pattern to match.</param>
        /// <param name="index">The index of the result set to retrieve from.</param>
        /// <param name="batchCount">The size of the result set.</param>
        /// <param name="filters">The collection of search filters to match against.</param>
        /// <returns>A <see cref="MessagingGroupSearchResultDataContract" /> containing the results of the search.</returns>
        [OperationContract(AsyncPattern = true),
         FaultContract(typeof(InvalidPagingServiceFault)),
         FaultContract(typeof(EndpointNotFoundServiceFault)),
         FaultContract(typeof(SecurityNegotiationServiceFault))]
        IAsyncResult BeginSearchMessagingGroups(string pattern, int index, int batchCount,
            IEnumerable<MessagingGroupSearchFilterDataContract> filters, AsyncCallback callback, object asyncState);

        /// <summary>
        /// Do not use. Searches for messaging groups which match the provided pattern.
        /// </summary>
        MessagingGroupSearchResultDataContract EndSearchMessagingGroups(IAsyncResult result);


        /// <summary>
        /// Searches for messaging groups which match the provided pattern.
        /// </summary>
        /// <param name="pattern">The pattern to match.</param>
        /// <param name="index">The index of the result set to retrieve from.</param>
        /// <param name="batchCount">The size of the result set.</param>
        /// <param name="filters">The collection of search filters to match against.</param>
        /// <returns>A <see cref="MessagingGroupSearchResultDataContract" /> containing the results of the search.</returns>
        [OperationContract(AsyncPattern = true),
         FaultContract(typeof(InvalidPagingServiceFault)),
         FaultContract(typeof(EndpointNotFoundServiceFault)),
         FaultContract(typeof(SecurityNegotiationServiceFault))]
        IAsyncResult BeginGetMessagingGroups(string pattern, int index, int batchCount,
            IEnumerable<MessagingGroupSearchFilterDataContract> filters, AsyncCallback callback, object asyncState);

        /// <summary>
        /// Do not use. Searches for messaging groups which match the provided pattern.
        /// </summary>
        MessagingGroupSearchResultDataContract EndGetMessagingGroups(IAsyncResult result);


        /// <summary>
        /// Searches for messaging groups which match the provided pattern.
        /// </summary>
        /// <param name="messagingGroupIdToSkip">Messaging group id to skip.</param>
        /// <param name="pattern">The pattern to match.</param>
        /// <param name="index">The index of the result set to retrieve from.</param>
        /// <param name="batchCount">The size of the result set.</param>
        /// <param name="filters">The collection of search filters to match against.</param>
        /// <returns>A <see cref="MessagingGroupSearchResultDataContract" /> containing the results of the search.</returns>
        [OperationContract(AsyncPattern = true),
         FaultContract(typeof(InvalidPagingServiceFault)),
         FaultContract(typeof(EndpointNotFoundServiceFault)),
         FaultContract(typeof(SecurityNegotiationServiceFault))]
        IAsyncResult BeginSearchMessagingGroupsForMessagingGroup(int messagingGroupIdToSkip, string pattern, int index, int batchCount,
            IEnumerable<MessagingGroupSearchFilterDataContract> filters, AsyncCallback callback, object asyncState);

        /// <summary>
        /// Do not use. Searches for messaging groups which match the provided pattern.
        /// </summary>
        MessagingGroupSearchResultDataContract EndSearchMessagingGroupsForMessagingGroup(IAsyncResult result);


        /// <summary>
        /// Searches for assignment role which match the provided pattern.
        /// </summary>
        /// <param name="pattern">The pattern to match.</param>
        /// <param name="index">The index of the result set to retrieve from.</param>
        /// <param name="batchCount">The size of the result set.</param>
        /// <param name="filters">The collection of search filters to match against.</param>
        /// <returns>A <see cref="AssignmentRoleSearchResultDataContract" /> containing the results of the search.</returns>
        [OperationContract(AsyncPattern = true),
         FaultContract(typeof(InvalidPagingServiceFault)),
         FaultContract(typeof(EndpointNotFoundServiceFault)),
         FaultContract(typeof(SecurityNegotiationServiceFault))]
        IAsyncResult BeginSearchAssignmentRolesForMessagingGroup(string pattern, int index, int batchCount,
            IEnumerable<AssignmentRoleSearchFilterDataContract> filters, AsyncCallback callback, object asyncState);

        /// <summary>
        /// Do not use. Searches for assignment role which match the provided pattern.
        /// </summary>
        AssignmentRoleSearchResultDataContract EndSearchAssignmentRolesForMessagingGroup(IAsyncResult result);


        /// <summary>
        /// Gets user by Username.
        /// </summary>
        /// <param name="userName">The Username to search by.</param>
        /// <param name="endpoint">The Unite Host Agent address.</param>
        /// <returns>A <see cref="UserDataContract" /> which represents the user with requested Username.</returns>
        [OperationContract(AsyncPattern = true),
         FaultContract(typeof(ModuleOperationServiceFault)),
         FaultContract(typeof(ModuleCommunicationServiceFault)),
         FaultContract(typeof(EndpointNotFoundServiceFault)),
         FaultContract(typeof(SecurityNegotiationServiceFault)),
         FaultContract(typeof(LicenseValidationServiceFault)),
         FaultContract(typeof(ItemNotFoundServiceFault))]
        IAsyncResult BeginGetUserByUserName(string userName, ServerEndpointDataContract endpoint, AsyncCallback callback, object asyncState);

        /// <summary>
        /// Do not use. Gets user by Username.
        /// </summary>
        UserDataContract EndGetUserByUserName(IAsyncResult result);


        /// <summary>
        /// Adds a new Unite Message.
        /// </summary>
        /// <param name="uniteMessage">Unite Message to add.</param>
        /// <returns>The newly created Unite Message with assigned database Id.</returns>
        [OperationContract(AsyncPattern = true),
         FaultContract(typeof(EndpointNotFoundServiceFault)),
         FaultContract(typeof(SecurityNegotiationServiceFault))]
        IAsyncResult BeginAddUniteMessage(UniteMessageDataContract uniteMessage, AsyncCallback callback, object asyncState);

        /// <summary>
        /// Do not use. Add uniteMessage operation.
        /// </summary>
        UniteMessageDataContract EndAddUniteMessage(IAsyncResult result);


        /// <summary>
        /// Add update Unite Message operation from an existing Unite Message.
        /// </summary>
        /// <param name="uniteMessage">Unite Message to update.</param>
        /// <returns>The the updated Unite Message.</returns>
        [OperationContract(AsyncPattern = true),
         FaultContract(typeof(EndpointNotFoundServiceFault)),
         FaultContract(typeof(SecurityNegotiationServiceFault))]
        IAsyncResult BeginAddUpdateUniteMessageFromUniteMessage(UniteMessageDataContract uniteMessage, AsyncCallback callback, object asyncState);

        /// <summary>
        /// Do not use. Update Unite Message operation.
        /// </summary>
        UniteMessageDataContract EndAddUpdateUniteMessageFromUniteMessage(IAsyncResult result);


        /// <summary>
        /// Updates a Unite Message operation from an existing Unite Message Archive Item.
        /// </summary>
        /// <param name="uniteMessage">Unite Message to update.</param>
        /// <returns>The the updated Unite Message.</returns>
        [OperationContract(AsyncPattern = true),
         FaultContract(typeof(EndpointNotFoundServiceFault)),
         FaultContract(typeof(SecurityNegotiationServiceFault))]
        IAsyncResult BeginAddUpdateUniteMessageFromUniteMessageArchiveItem(UniteMessageDataContract uniteMessage, AsyncCallback callback, object asyncState);

        /// <summary>
        /// Do not use. Update Unite Message operation.
        /// </summary>
        UniteMessageDataContract EndAddUpdateUniteMessageFromUniteMessageArchiveItem(IAsyncResult result);


        /// <summary>
        /// Deletes an existing Unite Message.
        /// </summary>
        /// <param name="uniteMessageId">Id of the Unite Message to delete.</param>
        /// <param name="site">The site from which to delete the Unite Message.</param>
        /// <returns>A UniteMessageResultDataContract indicating the result.</returns>
        [OperationContract(AsyncPattern = true),
         FaultContract(typeof(EndpointNotFoundServiceFault)),
         FaultContract(typeof(SecurityNegotiationServiceFault))]
        IAsyncResult BeginAddDeleteUniteMessageFromUniteMessage(int uniteMessageId, SiteDataContract site, AsyncCallback callback, object asyncState);

        /// <summary>
        /// Do not use. Deletes an existing Unite Message.
        /// </summary>
        UniteMessageDataContract EndAddDeleteUniteMessageFromUniteMessage(IAsyncResult result);


        /// <summary>
        /// Deletes an existing Unite Message Archive Item from an existing Unite Message.
        /// </summary>
        /// <param name="uniteMessageId">Id of the Unite Message to delete.</param>
        /// <param name="site">The site from which to delete the Unite Message.</param>
        /// <returns>A UniteMessageResultDataContract indicating the result.</returns>
        [OperationContract(AsyncPattern = true),
         FaultContract(typeof(EndpointNotFoundServiceFault)),
         FaultContract(typeof(SecurityNegotiationServiceFault))]
        IAsyncResult BeginAddDeleteUniteMessageFromUniteMessageArchiveItem(int uniteMessageId, SiteDataContract site, AsyncCallback callback, object asyncState);

        /// <summary>
        /// Do not use. Deletes an existing Unite Message Archive Item from an existing Unite Message.
        /// </summary>
        UniteMessageDataContract EndAddDeleteUniteMessageFromUniteMessageArchiveItem(IAsyncResult result);


        /// <summary>
        /// Gets an Unite Message with given Id.
        /// </summary>
        /// <param name="uniteMessageId">Id of the Unite Message you are searching for.</param>
        /// <param name="site">The site from which to get the Unite Message.</param>
        /// <returns>An Unite Message with success state.</returns>
        [OperationContract(AsyncPattern = true),
         FaultContract(typeof(EndpointNotFoundServiceFault)),
         FaultContract(typeof(SecurityNegotiationServiceFault))]
        IAsyncResult BeginGetUniteMessage(int uniteMessageId, SiteDataContract site, AsyncCallback callback, object asyncState);

        /// <summary>
        /// Do not use. Gets an Unite Message with given Id.
        /// </summary>
        UniteMessageDataContract EndGetUniteMessage(IAsyncResult result);


        /// <summary>
        /// Gets all Unite Messages from a specific User.
        /// </summary>
        /// <param name="user">Users to get Unite Messages from.</param>
        /// <param name="index">The index of the result set to retrieve from.</param>
        /// <param name="batchCount">The size of the result set.</param>
        /// <returns>An Unite Message with success state.</returns>
        [OperationContract(AsyncPattern = true),
         FaultContract(typeof(InvalidPagingServiceFault)),
         FaultContract(typeof(EndpointNotFoundServiceFault)),
         FaultContract(typeof(SecurityNegotiationServiceFault))]
        IAsyncResult BeginGetUniteMessagesByUser(UserDataContract user, int index, int batchCount, AsyncCallback callback, object asyncState);

        /// <summary>
        /// Do not use. Retrieves all Unite Messages from a specific User.
        /// </summary>
        UniteMessageResultDataContract EndGetUniteMessagesByUser(IAsyncResult result);


        /// <summary>
        /// Gets all Unite Message Archive Items from a specific User.
        /// </summary>
        /// <param name="user">Users to get Unite Messages from.</param>
        /// <param name="index">The index of the result set to retrieve from.</param>
        /// <param name="batchCount">The size of the result set.</param>
        /// <returns>An Unite Message with success state.</returns>
        [OperationContract(AsyncPattern = true),
         FaultContract(typeof(InvalidPagingServiceFault)),
         FaultContract(typeof(EndpointNotFoundServiceFault)),
         FaultContract(typeof(SecurityNegotiationServiceFault))]
        IAsyncResult BeginGetUniteMessageArchiveItemsBySenderUser(UserDataContract user, int index, int batchCount, AsyncCallback callback, object asyncState);

        /// <summary>
        /// Do not use. Retrieves all Unite Message Archive Items from a specific User.
        /// </summary>
        UniteMessageArchiveItemResultDataContract EndGetUniteMessageArchiveItemsBySenderUser(IAsyncResult result);


        /// <summary>
        /// Searches for Unite Message Archive Items which match the provided pattern.
        /// </summary>
        /// <param name="pattern">The pattern to match.</param>
        /// <param name="index">The index of the result set to retrieve from.</param>
        /// <param name="batchCount">The size of the result set.</param>
        /// <param name="filters">The collection of search filters to match against.</param>
        /// <returns>A <see cref="UniteMessageArchiveItemResultDataContract" /> containing the results of the search.</returns>
        [OperationContract(AsyncPattern = true),
         FaultContract(typeof(InvalidPagingServiceFault)),
         FaultContract(typeof(EndpointNotFoundServiceFault)),
         FaultContract(typeof(SecurityNegotiationServiceFault))]
        IAsyncResult BeginSearchUniteMessageArchiveItems(string pattern, int index, int batchCount,
            IEnumerable<UniteMessageArchiveSearchFilterDataContract> filters, AsyncCallback callback, object asyncState);

        /// <summary>
        /// Do not use. Searches for Unite Message Archive Items which match the provided pattern.
        /// </summary>
        UniteMessageArchiveItemResultDataContract EndSearchUniteMessageArchiveItems(IAsyncResult result);


        /// <summary>
        /// Gets a competence title.
        /// </summary>
        /// <param name="competenceTitleId">Id of the competence title you are searching for.</param>
        /// <param name="endpoint">The Unite Host Agent address.</param>
        [OperationContract(AsyncPattern = true),
         FaultContract(typeof(EndpointNotFoundServiceFault)),
         FaultContract(typeof(SecurityNegotiationServiceFault))]
        IAsyncResult BeginGetCompetenceTitle(int competenceTitleId, ServerEndpointDataContract endpoint, AsyncCallback callback, object asyncState);

        /// <summary>
        /// Do not use. Gets a competence title.
        /// </summary>
        CompetenceTitleDataContract EndGetCompetenceTitle(IAsyncResult result);


        /// <summary>
        /// Searches for competence titles which match the provided pattern.
        /// </summary>
        /// <param name="pattern">The pattern to match.</param>
        /// <param name="index">The index of the result set to retrieve from.</param>
        /// <param name="batchCount">The size of the result set.</param>
        /// <param name="filters">The collection of search filters to match against.</param>
        /// <returns>A <see cref="TitleSearchResultDataContract" /> containing the results of the search.</returns>
        [OperationContract(AsyncPattern = true),
         FaultContract(typeof(ModuleOperationServiceFault)),
         FaultContract(typeof(ModuleCommunicationServiceFault)),
         FaultContract(typeof(InvalidPagingServiceFault)),
         FaultContract(typeof(EndpointNotFoundServiceFault)),
         FaultContract(typeof(SecurityNegotiationServiceFault)),
         FaultContract(typeof(LicenseValidationServiceFault))]
        IAsyncResult BeginSearchCompetenceTitles(string pattern, int index, int batchCount,
            IEnumerable<CompetenceTitleSearchFilterDataContract> filters, AsyncCallback callback, object asyncState);

        /// <summary>
        /// Do not use. Searches for competence titles which match the provided pattern.
        /// </summary>
        TitleSearchResultDataContract EndSearchCompetenceTitles(IAsyncResult result);


        /// <summary>
        /// Adds a new Competence title.
        /// </summary>
        /// <param name="title">New competence title to add.</param>
        /// <returns>The newly created title.</returns>
        [OperationContract(AsyncPattern = true),
         FaultContract(typeof(EndpointNotFoundServiceFault)),
         FaultContract(typeof(SecurityNegotiationServiceFault)),
         FaultContract(typeof(LicenseValidationServiceFault)),
         FaultContract(typeof(CompetenceTitleNameNotUniqueServiceFault))]
        IAsyncResult BeginAddCompetenceTitle(CompetenceTitleDataContract title, AsyncCallback callback, object asyncState);

        /// <summary>
        /// Do not use. Add competence title operation.
        /// </summary>
        CompetenceTitleDataContract EndAddCompetenceTitle(IAsyncResult result);


        /// <summary>
        /// Updates an existing Competence title.
        /// </summary>
        /// <param name="title">Modified title to update.</param>
        /// <returns>The updated title.</returns>
        [OperationContract(AsyncPattern = true),
         FaultContract(typeof(ModuleOperationServiceFault)),
         FaultContract(typeof(ModuleCommunicationServiceFault)),
         FaultContract(typeof(UpdateConflictServiceFault)),
         FaultContract(typeof(EndpointNotFoundServiceFault)),
         FaultContract(typeof(SecurityNegotiationServiceFault)),
         FaultContract(typeof(LicenseValidationServiceFault)),
         FaultContract(typeof(CompetenceTitleNameNotUniqueServiceFault))]
        IAsyncResult BeginUpdateCompetenceTitle(CompetenceTitleDataContract title, AsyncCallback callback, object asyncState);

        /// <summary>
        /// Do not use. Update competence title operation.
        /// </summary>
        CompetenceTitleDataContract EndUpdateCompetenceTitle(IAsyncResult result);


        /// <summary>
        /// Delete a specified competence title.
        /// </summary>
        /// <param name="competenceTitleId">Competence title to delete.</param>
        /// <param name="site">The site from which to delete the title.</param>
        [OperationContract(AsyncPattern = true),
         FaultContract(typeof(ModuleOperationServiceFault)),
         FaultContract(typeof(ModuleCommunicationServiceFault)),
         FaultContract(typeof(EndpointNotFoundServiceFault)),
         FaultContract(typeof(SecurityNegotiationServiceFault)),
         FaultContract(typeof(UserExistsOnModuleServiceFault)),
         FaultContract(typeof(UsersExistsOnModuleServiceFault)),
         FaultContract(typeof(LicenseValidationServiceFault)),
         FaultContract(typeof(UserInUseServiceFault))]
        IAsyncResult BeginDeleteCompetenceTitle(int competenceTitleId, SiteDataContract site, AsyncCallback callback, object asyncState);

        /// <summary>
        /// Do not use. Delete a specified competence title.
        /// </summary>
        void EndDeleteCompetenceTitle(IAsyncResult result);


        /// <summary>
        /// Adds a competence title to a specified user.
        /// </summary>
        /// <param name="userId">Id of the user to Add competence title to.</param>
        /// <param name="titleId">Id of the competence title being added.</param>
        /// <param name="endpoint">The Unite Host Agent address.</param>
        [OperationContract(AsyncPattern = true),
         FaultContract(typeof(ModuleOperationServiceFault)),
         FaultContract(typeof(ModuleCommunicationServiceFault)),
         FaultContract(typeof(EndpointNotFoundServiceFault)),
         FaultContract(typeof(SecurityNegotiationServiceFault))]
        IAsyncResult BeginAddCompetenceTitleToUser(int userId, int? titleId, ServerEndpointDataContract endpoint, AsyncCallback callback, object asyncState);

        /// <summary>
        /// Do not use. Adds a competence title to a specified user.
        /// </summary>
        void EndAddCompetenceTitleToUser(IAsyncResult result);


        /// <summary>
        /// Gets a value indicating whether titleId is used.
        /// </summary>
        /// <param name="competenceTitleId">Id of the competence title to check.</param>
        /// <returns>A value indicating whether titleId is used.</returns>
        [OperationContract(AsyncPattern = true),
         FaultContract(typeof(ModuleOperationServiceFault)),
         FaultContract(typeof(ModuleCommunicationServiceFault)),
         FaultContract(typeof(EndpointNotFoundServiceFault)),
         FaultContract(typeof(SecurityNegotiationServiceFault))]
        IAsyncResult BeginGetCompetenceTitleIdsInUse(int competenceTitleId, AsyncCallback callback, object asyncState);

        /// <summary>
        /// Do not use. Gets a value indicating whether titleId is used.
        /// </summary>
        bool EndGetCompetenceTitleIdsInUse(IAsyncResult result);


        /// <summary>
        /// Check if a given user exist in the AD.
        /// </summary>
        /// <param name="userId">The user's identifier.</param>
        /// <param name="site">The site from which to check if the user exist in AD.</param>
        [OperationContract(AsyncPattern = true),
         FaultContract(typeof(ModuleOperationServiceFault)),
         FaultContract(typeof(ModuleCommunicationServiceFault)),
         FaultContract(typeof(EndpointNotFoundServiceFault)),
         FaultContract(typeof(SecurityNegotiationServiceFault))]
        IAsyncResult BeginCheckIfUsernameExistInAd(int userId, SiteDataContract site, AsyncCallback callback, object asyncState);

        /// <summary>
        /// Do not use. Check if a given user exist in the AD.
        /// </summary>
        bool EndCheckIfUsernameExistInAd(IAsyncResult result);


        /// <summary>
        /// Retrieves the SID from the Active Directory (AD) of the specified user.
        /// </summary>
        /// <param name="userId">The user's identifier.</param>
        /// <param name="site">The site from which to get the Active Directory SID.</param>
        [OperationContract(AsyncPattern = true),
         FaultContract(typeof(EndpointNotFoundServiceFault)),
         FaultContract(typeof(SecurityNegotiationServiceFault))]
        IAsyncResult BeginGetSidAd(int userId, SiteDataContract site, AsyncCallback callback, object asyncState);

        /// <summary>
        /// Do not use. Gets the SID from the Active Directory (AD) of the specified user.
        /// </summary>
        string EndGetSidAd(IAsyncResult result);


        /// <summary>
        /// Gets the applicable password policy for a site.
        /// </summary>
        /// <param name="site">The site from which to get password policy.</param>
        [OperationContract(AsyncPattern = true),
         FaultContract(typeof(SecurityNegotiationServiceFault)),
         FaultContract(typeof(EndpointNotFoundServiceFault))]
        IAsyncResult BeginGetPasswordPolicy(SiteDataContract site, AsyncCallback callback, object asyncState);

        /// <summary>
        /// Do not use. Gets the applicable password policy for a site.
        /// </summary>
        PasswordPolicyDataContract EndGetPasswordPolicy(IAsyncResult result);


        /// <summary>
        /// Adds or updates the password policy to the Service Layer database.
        /// </summary>
        /// <param name="passwordPolicy">The password policy to add or update.</param>
        /// <param name="site">The site on which to add or update password policy.</param>
        [OperationContract(AsyncPattern = true),
         FaultContract(typeof(SecurityNegotiationServiceFault)),
         FaultContract(typeof(EndpointNotFoundServiceFault))]
        IAsyncResult BeginAddOrUpdatePasswordPolicy(PasswordPolicyDataContract passwordPolicy, SiteDataContract site, AsyncCallback callback, object asyncState);

        /// <summary>
        /// Do not use. Adds or updates the password policy to the Service Layer database.
        /// </summary>
        PasswordPolicyDataContract EndAddOrUpdatePasswordPolicy(IAsyncResult result);
    }
}
