using System.Collections.Generic;
using System.ServiceModel;
using Ascom.Unite.Services.Authorization;
using Ascom.Unite.Services.DataContracts.ServiceFaults;

namespace Ascom.Unite.Services.DataContracts
{
    /// <summary>
    /// The user service.
    /// </summary>
    [ServiceContract(Namespace = "http://ascom.com/Unite")]
    public interface IUserService : IServiceMetadata, IServiceBase, IServiceSupervision
    {
        #region Standard

        /// <summary>
        /// Gets the user.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="endpoint">The endpoint.</param>
        /// <returns>A user.</returns>
        [OperationContract]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(OrganizationScopeServiceFault))]
        [FaultContract(typeof(ItemNotFoundServiceFault))]
        [RequireClaim("urn:claim:unite/service", "UserRead", false)]
        UserDataContract GetUser(int id, ServerEndpointDataContract endpoint);

        /// <summary>
        /// Gets the user but returns null, if the user was not found on the module.
        /// </summary>
        /// <param name="id">The id of the requested user.</param>
        /// <param name="endpoint">The endpoint.</param>
        /// <returns>A user or null.</returns>
        /// <exception cref="ItemNotFoundServiceFault">If the site does not exist.</exception>
        [OperationContract]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(OrganizationScopeServiceFault))]
        [RequireClaim("urn:claim:unite/service", "UserRead", false)]
        UserDataContract GetUserIfExists(int id, ServerEndpointDataContract endpoint);

        /// <summary>
        /// Gets the user.
        /// </summary>
        /// <param name="userId">The id.</param>
        /// <param name="endpoint">The endpoint.</param>
        /// <returns>A user.</returns>
        [OperationContract]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(OrganizationScopeServiceFault))]
        [FaultContract(typeof(ItemNotFoundServiceFault))]
        [RequireClaim("urn:claim:unite/service", "ActiveEventRead, UserRead", false)]
        UserDataContract GetUserWithoutGroupsAndDevices(int userId, ServerEndpointDataContract endpoint);

        /// <summary>
        /// Gets the users based on the pattern search.
        /// </summary>
        /// <param name="pattern">Queried term.</param>
        /// <param name="index">First item (skip).</param>
        /// <param name="batchCount">Item count (take).</param>
        /// <param name="filters">The selected filters.</param>
        /// <returns>The items.</returns>
        [OperationContract]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(InvalidPagingServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim("urn:claim:unite/service", "SearchUserExecute", false)]
        UserSearchResultDataContract SearchUsers(string pattern, int index, int batchCount, IEnumerable<UserSearchFilterDataContract> filters);

        /// <summary>
        /// Adds the user.
        /// </summary>
        /// <param name="user">The user container.</param>
        /// <param name="password">The password.</param>
        /// <returns>
        ///   <para>The added user.</para>
        /// </returns>
        /// <exception cref="PasswordValidationServiceFault">Invalid password.</exception>
        /// <exception cref="UserNameNotUniqueServiceFault">User name is not unique.</exception>
        /// <exception cref="NumericalUserIdNotUniqueServiceFault">Numerical user id is not unique.</exception>
        /// <exception cref="NumericalUserIdArgumentServiceFault">Invalid numerical user id.</exception>
        /// <exception cref="PinArgumentServiceFault">Invalid pin.</exception>
        [OperationContract]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(PasswordValidationServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(UserNameNotUniqueServiceFault))]
        [FaultContract(typeof(NumericalUserIdNotUniqueServiceFault))]
        [FaultContract(typeof(NumericalUserIdArgumentServiceFault))]
        [FaultContract(typeof(PinArgumentServiceFault))]
        [RequireClaim("urn:claim:unite/service", "UserCreate", false)]
        UserDataContract AddUser(UserDataContract user, string password);

        /// <summary>
        /// This method will import devices from xml string to the system. Import operation can produce some partly imported data (Devices or Users). This is acceptable since later on these things can be repaired.
        /// </summary>
        /// <param name="xml">XML string with the devices and users to import. Contains DCL_Devices tag</param>
        /// <param name="site">The data of which XmlBackupService answer to</param>
        /// <returns>
        ///   <para>The imported UUSIDS</para>
        /// </returns>
        /// <exception cref="PasswordValidationServiceFault">Invalid password.</exception>
        [OperationContract]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(PasswordValidationServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim("urn:claim:unite/service", "UserCreate", false)]
        IEnumerable<int> ImportUsersFromXml(string xml, SiteDataContract site);

        /// <summary>
        /// Updates the user.
        /// </summary>
        /// <param name="user">The user container.</param>
        /// <remarks>
        ///   <para>If the site is different from the ServerEndpointDataContract in the user, an initial verification is performed to ensure that the module being addressed has the given site. Afterwards the site is ignored and the ServerEndpointDataContract in the user is used to find the module that is updated.</para>
        /// </remarks>
        /// <returns>
        ///   <para>The added user.</para>
        /// </returns>
        /// <exception cref="PasswordValidationServiceFault">Invalid password.</exception>
        /// <exception cref="UpdateConflictServiceFault">The update version does not match the current version.</exception>
        /// <exception cref="UserNameNotUniqueServiceFault">The user name is not unique.</exception>
        /// <exception cref="UserDoesNotExistOnModuleServiceFault">User does not exist.</exception>
        /// <exception cref="NumericalUserIdNotUniqueServiceFault">Numerical user id is not unique.</exception>
        /// <exception cref="NumericalUserIdArgumentServiceFault">Invalid numerical user id.</exception>
        /// <exception cref="PinArgumentServiceFault">Invalid pin.</exception>
        /// <exception cref="PrefixCallIdCollisionServiceFault">Full call id (prefix+call id) is already in use.</exception>
        [OperationContract]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(PasswordValidationServiceFault))]
        [FaultContract(typeof(UpdateConflictServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(DeviceAddressInUseServiceFault))]
        [FaultContract(typeof(UserNameNotUniqueServiceFault))]
        [FaultContract(typeof(UserDoesNotExistOnModuleServiceFault))]
        [FaultContract(typeof(NumericalUserIdNotUniqueServiceFault))]
        [FaultContract(typeof(NumericalUserIdArgumentServiceFault))]
        [FaultContract(typeof(PinArgumentServiceFault))]
        [FaultContract(typeof(PrefixCallIdCollisionServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim("urn:claim:unite/service", "UserUpdate", false)]
        UserDataContract UpdateUser(UserDataContract user);

        /// <summary>
        /// Gets SID.
        /// </summary>
        /// <param name="userId">The user id.</param>
        /// <param name="site">The site.</param>
        /// <returns>A SID.</returns>
        [OperationContract]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [RequireClaim("urn:claim:unite/service", "UserUpdate", false)]
        string GetSidAd(int userId, SiteDataContract site);

        /// <summary>
        /// Resets the password.
        /// </summary>
        /// <param name="user">The user.</param>
        /// <param name="password">The password.</param>
        [OperationContract]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim("urn:claim:unite/service", "UserUpdate", false)]
        void ResetPassword(UserDataContract user, string password);

        /// <summary>
        /// Changes the password.
        /// </summary>
        /// <param name="user">The user.</param>
        /// <param name="oldPassword">The old password.</param>
        /// <param name="newPassword">The new password.</param>
        [OperationContract]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(PasswordValidationServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim("urn:claim:unite/service", "UserUpdate", false)]
        void ChangePassword(UserDataContract user, string oldPassword, string newPassword);

        /// <summary>
        /// Checks user dependencies.
        /// </summary>
        /// <param name="userId">The user id.</param>
        /// <param name="site">The site.</param>
        /// <returns>User dependencies.</returns>
        [OperationContract]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim("urn:claim:unite/service", "UserRead", false)]
        CheckUserDependenciesDataContract CheckUserDependencies(int userId, SiteDataContract site);

        /// <summary>
        /// Checks if the username exist in AD. This does *NOT* check if lab exist in AD
        /// </summary>
        /// <param name="userId">The id of the user containing the username</param>
        /// <param name="site">The site</param>
        /// <returns>True if username exist in AD, otherwise false</returns>
        [OperationContract]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [RequireClaim("urn:claim:unite/service", "UserRead", false)]
        bool CheckIfUsernameExistInAd(int userId, SiteDataContract site);

        /// <summary>
        /// Forces deleting the user.
        /// </summary>
        /// <param name="userId">The id.</param>
        /// <param name="deleteDevices">Flag indicating whether to delete devices also.</param>
        /// <param name="site">The site.</param>
        [OperationContract]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(UserInUseServiceFault))]
        [FaultContract(typeof(DeleteProhibitedServiceFault))]
        [RequireClaim("urn:claim:unite/service", "UserDelete", false)]
        void ForceDeleteUser(int userId, bool deleteDevices, SiteDataContract site);

        /// <summary>
        /// Deletes the user.
        /// </summary>
        /// <param name="userId">The id.</param>
        /// <param name="site">The site.</param>
        /// <exception cref="UsersExistsOnModuleServiceFault">If the device is performing exclusive that does not allow delete.</exception>
        [OperationContract]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(UserExistsOnModuleServiceFault))]
        [FaultContract(typeof(UsersExistsOnModuleServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(UserInUseServiceFault))]
        [FaultContract(typeof(DeleteProhibitedServiceFault))]
        [RequireClaim("urn:claim:unite/service", "UserDelete", false)]
        void DeleteUser(int userId, SiteDataContract site);

        /// <summary>
        /// Deletes the user with the given id.
        /// </summary>
        /// <param name="userIds">The id of the users to delete.</param>
        /// <param name="site">The site.</param>
        /// <exception cref="ModuleCommunicationServiceFault">The module could not be found.</exception>
        /// <exception cref="ModuleOperationServiceFault">The module could not be contacted.</exception>
        /// <exception cref="ItemNotFoundServiceFault">The module does not contain a user corresponding to the given id.</exception>
        /// <exception cref="UsersExistsOnModuleServiceFault">The user is performing exclusive that does not allow delete.</exception>
        [OperationContract]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(UserInUseServiceFault))]
        [FaultContract(typeof(DeleteProhibitedServiceFault))]
        [FaultContract(typeof(UserExistsOnModuleServiceFault))]
        [FaultContract(typeof(UsersExistsOnModuleServiceFault))]
        [RequireClaim("urn:claim:unite/service", "UserDelete", false)]
        void DeleteUsers(IEnumerable<int> userIds, SiteDataContract site);

        /// <summary>
        /// Adds a user to an access right group.
        /// </summary>
        /// <param name="userId"> The user id. </param>
        /// <param name="accessRightGroupId"> The access right group id. </param>
        /// <param name="endpoint"> The target endpoint. </param>
        [OperationContract]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(ClaimElevationServiceFault))]
        [RequireClaim("urn:claim:unite/service", "UserAccessRoleCreate", false)]
        void AddUserToAccessRightGroup(int userId, System.Guid accessRightGroupId, ServerEndpointDataContract endpoint);

        /// <summary>
        /// Adds a user to an access right group.
        /// </summary>
        /// <param name="userId"> The user id. </param>
        /// <param name="accessRightGroupIds"> The access right group id. </param>
        /// <param name="endpoint"> The target endpoint. </param>
        [OperationContract]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(ClaimElevationServiceFault))]
        [RequireClaim("urn:claim:unite/service", "UserAccessRoleCreate", false)]
        void AddUserToAccessRightGroups(int userId, IEnumerable<System.Guid> accessRightGroupIds, ServerEndpointDataContract endpoint);

        /// <summary>
        /// Removes user from an access right group.
        /// </summary>
        /// <param name="userId"> The user id. </param>
        /// <param name="accessRightGroupId"> The accessrightgroup id. </param>
        /// <param name="endpoint"> The target endpoint. </param>
        [OperationContract]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(ClaimElevationServiceFault))]
        [RequireClaim("urn:claim:unite/service", "UserAccessRoleRemove", false)]
        void RemoveUserFromAccessRightGroup(int userId, System.Guid accessRightGroupId, ServerEndpointDataContract endpoint);

        /// <summary>
        /// Removes user from an access right group.
        /// </summary>
        /// <param name="userId"> The user id. </param>
        /// <param name="accessRightGroupIds"> The accessrightgroup id. </param>
        /// <param name="endpoint"> The target endpoint. </param>
        [OperationContract]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(ClaimElevationServiceFault))]
        [RequireClaim("urn:claim:unite/service", "UserAccessRoleRemove", false)]
        void RemoveUserFromAccessRightGroups(int userId, IEnumerable<System.Guid> accessRightGroupIds, ServerEndpointDataContract endpoint);

        /// <summary>
        /// Gets the access right groups from the user.
        /// </summary>
        /// <param name="userId"> The user id. </param>
        /// <param name="endpoint"> The target endpoint. </param>
        /// <param name="index"> First item (skip). </param>
        /// <param name="batchCount"> Item count (take). </param>
        /// <returns> The items. </returns>
        [OperationContract]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim("urn:claim:unite/service", "UserAccessRoleRead", false)]
        GuidResultDataContract GetAccessRightGroupsFromUser(int userId, ServerEndpointDataContract endpoint, int index, int batchCount);

        /// <summary>
        /// Adds the access right custom child.
        /// </summary>
        /// <param name="parentId"> The custom access right group. Parent id (assigner). </param>
        /// <param name="childId"> The childID is the lab (assignee). </param>
        /// <param name="endpoint"> The endpoint. </param>
        [OperationContract]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(ClaimElevationServiceFault))]
        [RequireClaim("urn:claim:unite/service", "UserAccessRoleCreate", false)]
        void AddAccessRightCustomChild(System.Guid parentId, System.Guid childId, ServerEndpointDataContract endpoint);

        /// <summary>
        /// Removes the access right custom child.
        /// </summary>
        /// <param name="parentId"> The custom access right group. Parent id (assigner). </param>
        /// <param name="childId"> The childID is the lab (assignee). </param>
        /// <param name="endpoint"> The endpoint. </param>
        [OperationContract]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(ClaimElevationServiceFault))]
        [RequireClaim("urn:claim:unite/service", "UserAccessRoleRemove", false)]
        void RemoveAccessRightCustomChild(System.Guid parentId, System.Guid childId, ServerEndpointDataContract endpoint);

        /// <summary>
        /// Adds the user to an organization.
        /// </summary>
        /// <param name="userId"> The user Id. </param>
        /// <param name="organizationId"> The organization id. </param>
        /// <param name="endpoint"> The endpoint. </param>
        [OperationContract]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(OrganizationScopeServiceFault))]
        [RequireClaim("urn:claim:unite/service", "UserOrganizationCreate", false)]
        void AddUserToOrganization(int userId, int organizationId, ServerEndpointDataContract endpoint);

        /// <summary>
        /// Adds the to organizations to user.
        /// </summary>
        /// <param name="userId"> The user Id. </param>
        /// <param name="organizationIds"> The organization ids. </param>
        /// <param name="endpoint"> The endpoint. </param>
        [OperationContract]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(OrganizationScopeServiceFault))]
        [RequireClaim("urn:claim:unite/service", "UserOrganizationCreate", false)]
        void AddToOrganizationsToUser(int userId, IEnumerable<int> organizationIds, ServerEndpointDataContract endpoint);

        /// <summary>
        /// Removes the user from organization.
        /// </summary>
        /// <param name="userId"> The user id. </param>
        /// <param name="organizationId"> The organization id. </param>
        /// <param name="endpoint"> The endpoint. </param>
        [OperationContract]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(OrganizationScopeServiceFault))]
        [RequireClaim("urn:claim:unite/service", "UserOrganizationRemove", false)]
        void RemoveUserFromOrganization(int userId, int organizationId, ServerEndpointDataContract endpoint);

        /// <summary>
        /// Determines whether the UserName is Unique.
        /// </summary>
        /// <param name="userName">The user name.</param>
        /// <param name="endpoint">The endpoint.</param>
        /// <returns><c>true</c> if UserName is unique; <c>false</c> otherwise.</returns>
        [OperationContract]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim("urn:claim:unite/service", "UserRead", false)]
        bool IsUserNameUnique(string userName, ServerEndpointDataContract endpoint);

        /// <summary>
        /// Determines whether the password is valid.
        /// </summary>
        /// <param name="password">The password.</param>
        /// <param name="site">The site.</param>
        /// <returns><c>true</c> if the password is valid; <c>false</c> otherwise.</returns>
        [OperationContract]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim("urn:claim:unite/service", "UserRead", false)]
        bool IsPasswordValid(string password, SiteDataContract site);
        #endregion

        #region MessagingGroup

        /// <summary>
        /// Adds the messaging group.
        /// </summary>
        /// <param name="messagingGroup">The messaging group container.</param>
        /// <returns>
        ///   <para>The added messaging group.</para>
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(MessagingGroupMaxNoOfGroupsServiceFault))]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(CallIdOccupiedByMessagingGroupServiceFault))]
        [FaultContract(typeof(CallIdOccupiedByUserServiceFault))]
        [FaultContract(typeof(PrefixCallIdCollisionServiceFault))]
        [RequireClaim("urn:claim:unite/service", "MessagingGroupCreate", false)]
        MessagingGroupDataContract AddMessagingGroup(MessagingGroupDataContract messagingGroup);

        /// <summary>
        /// Updates the messaging group.
        /// </summary>
        /// <param name="messagingGroup">The messaging group.</param>
        /// <returns>
        ///   <para>The updated messaging group.</para>
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(MessagingGroupDoesNotExistsOnModuleServiceFault))]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(CallIdOccupiedByMessagingGroupServiceFault))]
        [FaultContract(typeof(CallIdOccupiedByUserServiceFault))]
        [FaultContract(typeof(PrefixCallIdCollisionServiceFault))]
        [RequireClaim("urn:claim:unite/service", "MessagingGroupUpdate", false)]
        MessagingGroupDataContract UpdateMessagingGroup(MessagingGroupDataContract messagingGroup);

        /// <summary>
        /// Adds an assignment role to a messaging group.
        /// </summary>
        /// <param name="assignmentRoleMember">The assignment role member.</param>
        /// <param name="messagingGroup">The messaging group.</param>
        [OperationContract]
        [FaultContract(typeof(MessagingGroupMaxNoOfMembersServiceFault))]
        [FaultContract(typeof(MessagingGroupUnsupportedMemberTypeServiceFault))]
        [FaultContract(typeof(MessagingGroupDoesNotExistsOnModuleServiceFault))]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [RequireClaim("urn:claim:unite/service", "MessagingGroupUpdate", false)]
        void AddAssignmentRoleToMessagingGroup(AssignmentRoleInGroupDataContract assignmentRoleMember, MessagingGroupDataContract messagingGroup);

        /// <summary>
        /// Adds a messaging group to a messaging group.
        /// </summary>
        /// <param name="messagingGroupMember">The messaging group member.</param>
        /// <param name="messagingGroup">The messaging group.</param>
        [OperationContract]
        [FaultContract(typeof(MessagingGroupMaxNoOfMembersServiceFault))]
        [FaultContract(typeof(MessagingGroupUnsupportedMemberTypeServiceFault))]
        [FaultContract(typeof(MessagingGroupDoesNotExistsOnModuleServiceFault))]
        [FaultContract(typeof(CircularReferenceServiceFault))]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [RequireClaim("urn:claim:unite/service", "MessagingGroupUpdate", false)]
        void AddMessagingGroupToMessagingGroup(MessagingGroupDataContract messagingGroupMember, MessagingGroupDataContract messagingGroup);

        /// <summary>
        /// Adds a user to a messaging group.
        /// </summary>
        /// <param name="user">The messaging group member.</param>
        /// <param name="messagingGroup">The messaging group.</param>
        [OperationContract]
        [FaultContract(typeof(MessagingGroupMaxNoOfMulticastMembershipsForDeviceServiceFault))]
        [FaultContract(typeof(MessagingGroupMaxNoOfMembersServiceFault))]
        [FaultContract(typeof(MessagingGroupUnsupportedMemberTypeServiceFault))]
        [FaultContract(typeof(MessagingGroupDoesNotExistsOnModuleServiceFault))]
        [FaultContract(typeof(UserDoesNotExistsOnModuleMessagingGroupServiceFault))]
        [FaultContract(typeof(UserHasNoCompatibleMessagingDeviceServiceFault))]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(UserExistsOnMessagingGroupServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(ClaimElevationServiceFault))]
        [RequireClaim("urn:claim:unite/service", "MessagingGroupUpdate", false)]
        void AddUserToMessagingGroup(UserDataContract user, MessagingGroupDataContract messagingGroup);

        /// <summary>
        /// Removes a messaging group from a messaging group.
        /// </summary>
        /// <param name="messagingGroupMember">The messaging group member.</param>
        /// <param name="messagingGroup">The messaging group.</param>
        [OperationContract]
        [FaultContract(typeof(MessagingGroupUnsupportedMemberTypeServiceFault))]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(ClaimElevationServiceFault))]
        [RequireClaim("urn:claim:unite/service", "MessagingGroupUpdate", false)]
        void RemoveMessagingGroupFromMessagingGroup(MessagingGroupDataContract messagingGroupMember, MessagingGroupDataContract messagingGroup);

        /// <summary>
        /// Removes an assignment role from a messaging group.
        /// </summary>
        /// <param name="assignmentRoleMember">The assignment role member.</param>
        /// <param name="messagingGroup">The messaging group.</param>
        [OperationContract]
        [FaultContract(typeof(MessagingGroupUnsupportedMemberTypeServiceFault))]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(ClaimElevationServiceFault))]
        [RequireClaim("urn:claim:unite/service", "MessagingGroupUpdate", false)]
        void RemoveAssignmentRoleFromMessagingGroup(AssignmentRoleInGroupDataContract assignmentRoleMember, MessagingGroupDataContract messagingGroup);

        /// <summary>
        /// Removes a user from a messaging group.
        /// </summary>
        /// <param name="user">The messaging group member.</param>
        /// <param name="messagingGroup">The messaging group.</param>
        [OperationContract]
        [FaultContract(typeof(MessagingGroupUnsupportedMemberTypeServiceFault))]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [RequireClaim("urn:claim:unite/service", "MessagingGroupUpdate", false)]
        void RemoveUserFromMessagingGroup(UserDataContract user, MessagingGroupDataContract messagingGroup);

        /// <summary>
        /// Gets the messaging group.
        /// </summary>
        /// <param name="messagingGroupId">The id.</param>
        /// <param name="site">The site.</param>
        /// <returns>A messaging group.</returns>
        [OperationContract]
        [FaultContract(typeof(MessagingGroupRecursionTooComplexServiceFault))]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [RequireClaim("urn:claim:unite/service", "MessagingGroupRead", false)]
        MessagingGroupDataContract GetMessagingGroup(int messagingGroupId, SiteDataContract site);

        /// <summary>
        /// Gets the messaging group and checks the multicast status for all members.
        /// </summary>
        /// <param name="messagingGroupId">The id.</param>
        /// <param name="site">The site.</param>
        /// <returns>A messaging group.</returns>
        [OperationContract]
        [FaultContract(typeof(MessagingGroupRecursionTooComplexServiceFault))]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [RequireClaim("urn:claim:unite/service", "MessagingGroupUpdate", false)]
        MessagingGroupDataContract GetMessagingGroupAndCheckMulticastStatus(int messagingGroupId, SiteDataContract site);

        /// <summary>
        /// Gets the user groups.
        /// </summary>
        /// <param name="site">The site.</param>
        /// <param name="index">First item (skip).</param>
        /// <param name="batchCount">Item count (take).</param>
        /// <returns>The items.</returns>
        [OperationContract]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [RequireClaim("urn:claim:unite/service", "MessagingGroupRead", false)]
        MessagingGroupResultDataContract GetMessagingGroupsFromSite(SiteDataContract site, int index, int batchCount);

        /// <summary>
        /// Deletes the messaging group.
        /// </summary>
        /// <param name="messagingGroupId">The id.</param>
        /// <param name="site">The site.</param>
        [OperationContract]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(DeleteProhibitedServiceFault))]
        [FaultContract(typeof(MessagingGroupDeleteUsedInAlertTemplateServiceFault))]
        [RequireClaim("urn:claim:unite/service", "MessagingGroupDelete", false)]
        void DeleteMessagingGroup(int messagingGroupId, SiteDataContract site);

        /// <summary>
        /// Deletes the messaging group with the given id.
        /// </summary>
        /// <param name="messagingGroupIds">The id of the messaging group to delete.</param>
        /// <param name="site">The site.</param>
        /// <exception cref="ItemNotFoundServiceFault">The module does not contain a messaging group corresponding to the given id.</exception>
        [OperationContract]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(DeleteProhibitedServiceFault))]
        [FaultContract(typeof(MessagingGroupDeleteUsedInAlertTemplateServiceFault))]
        [RequireClaim("urn:claim:unite/service", "MessagingGroupDelete", false)]
        void DeleteMessagingGroups(IEnumerable<int> messagingGroupIds, SiteDataContract site);

        /// <summary>
        /// Gets the messaging groups based on the pattern search.
        /// </summary>
        /// <param name="pattern">Queried term.</param>
        /// <param name="index">First item (skip).</param>
        /// <param name="batchCount">Item count (take).</param>
        /// <param name="filters">The selected filters.</param>
        /// <returns>The items.</returns>
        [OperationContract]
        [FaultContract(typeof(InvalidPagingServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [RequireClaim("urn:claim:unite/service", "SearchMessagingGroupExecute", false)]
        MessagingGroupSearchResultDataContract SearchMessagingGroups(string pattern, int index, int batchCount, IEnumerable<MessagingGroupSearchFilterDataContract> filters);

        /// <summary>
        /// Gets the user groups members based on the pattern search.
        /// </summary>
        /// <param name="messagingGroupIdToSkip">The id of the messaging group to skip (avoid circular loop).</param>
        /// <param name="pattern">Queried term.</param>
        /// <param name="index">First item (skip).</param>
        /// <param name="batchCount">Item count (take).</param>
        /// <param name="filters">The selected filters.</param>
        /// <returns>The items.</returns>
        [OperationContract]
        [FaultContract(typeof(InvalidPagingServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [RequireClaim("urn:claim:unite/service", "SearchMessagingGroupExecute", false)]
        MessagingGroupSearchResultDataContract SearchMessagingGroupsForMessagingGroup(
            int messagingGroupIdToSkip,
            string pattern,
            int index,
            int batchCount,
            IEnumerable<MessagingGroupSearchFilterDataContract> filters);

        /// <summary>
        /// Gets the assignment roles (OIDs and Queues) based on the pattern search.
        /// </summary>
        /// <param name="pattern">Queried term.</param>
        /// <param name="index">First item (skip).</param>
        /// <param name="batchCount">Item count (take).</param>
        /// <param name="filters">The selected filters.</param>
        /// <returns>The items.</returns>
        [OperationContract]
        [FaultContract(typeof(InvalidPagingServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [RequireClaim("urn:claim:unite/service", "SearchMessagingGroupExecute", false)]
        AssignmentRoleSearchResultDataContract SearchAssignmentRolesForMessagingGroup(
            string pattern,
            int index,
            int batchCount,
            IEnumerable<AssignmentRoleSearchFilterDataContract> filters);
        #endregion

        /// <summary>
        /// Get users by username
        /// </summary>
        /// <param name="userName">The user name.</param>
        /// <param name="endpoint">The endpoint.</param>
        /// <returns>A user.</returns>
        /// <exception cref="ItemNotFoundServiceFault">If the site does not exist.</exception>
        [OperationContract]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(ItemNotFoundServiceFault))]
        [RequireClaim("urn:claim:unite/service", "UserRead", false)]
        UserDataContract GetUserByUserName(string userName, ServerEndpointDataContract endpoint);

        /// <summary>
        /// Gets the user through its uusId.
        /// </summary>
        /// <param name="uusId">The id.</param>
        /// <param name="endpoint">The endpoint.</param>
        /// <returns>A user.</returns>
        [OperationContract]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(ItemNotFoundServiceFault))]
        [RequireClaim("urn:claim:unite/service", "UserRead", false)]
        UserDataContract GetUserByuusId(int uusId, ServerEndpointDataContract endpoint);

        /// <summary>
        /// Gets the users searching and based on the call Ids.
        /// </summary>
        /// <param name="endpoint">The endpoint to search.</param>
        /// <param name="callIds">The call Ids.</param>
        /// <returns>Users.</returns>
        [OperationContract]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(ItemNotFoundServiceFault))]
        [RequireClaim("urn:claim:unite/service", "UserRead", false)]
        IEnumerable<UserDataContract> GetUsersByCallId(IEnumerable<string> callIds, ServerEndpointDataContract endpoint);

        /// <summary>
        /// Adds the Unite message.
        /// </summary>
        /// <param name="uniteMessage">The Unite message container.</param>
        /// <returns>
        ///   <para>The added Unite message.</para>
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [RequireAuthentication]
        UniteMessageDataContract AddUniteMessage(UniteMessageDataContract uniteMessage);

        /// <summary>
        /// Adds or updates the Unite message reacting to a Unite message.
        /// </summary>
        /// <param name="uniteMessage">The Unite message container.</param>
        /// <returns>
        ///   <para>The Unite message.</para>
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [RequireAuthentication]
        UniteMessageDataContract AddUpdateUniteMessageFromUniteMessage(UniteMessageDataContract uniteMessage);

        /// <summary>
        /// Adds or updates the Unite message reacting to a Unite message archive.
        /// </summary>
        /// <param name="uniteMessage">The Unite message container.</param>
        /// <returns>
        ///   <para>The Unite message.</para>
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [RequireAuthentication]
        UniteMessageDataContract AddUpdateUniteMessageFromUniteMessageArchiveItem(UniteMessageDataContract uniteMessage);

        /// <summary>
        /// Adds the delete Unite message reacting to a Unite message.
        /// </summary>
        /// <param name="uniteMessageId">The unite message id.</param>
        /// <param name="site">The site.</param>
        /// <returns>
        ///   <para>The added Unite message.</para>
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [RequireAuthentication]
        UniteMessageDataContract AddDeleteUniteMessageFromUniteMessage(int uniteMessageId, SiteDataContract site);

        /// <summary>
        /// Adds the delete Unite message reacting to a Unite message archive.
        /// </summary>
        /// <param name="uniteMessageId">The unite message id.</param>
        /// <param name="site">The site.</param>
        /// <returns>
        ///   <para>The added Unite message.</para>
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [RequireAuthentication]
        UniteMessageDataContract AddDeleteUniteMessageFromUniteMessageArchiveItem(int uniteMessageId, SiteDataContract site);

        /// <summary>
        /// Gets the Unite message.
        /// </summary>
        /// <param name="uniteMessageId">The unite message id.</param>
        /// <param name="site">The site.</param>
        /// <returns>
        ///   <para>The Unite message.</para>
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [RequireAuthentication]
        UniteMessageDataContract GetUniteMessage(int uniteMessageId, SiteDataContract site);

        /// <summary>
        /// Gets the Unite messages based on the pattern search.
        /// </summary>
        /// <param name="user">Queried user.</param>
        /// <param name="index">First item (skip).</param>
        /// <param name="batchCount">Item count (take).</param>
        /// <returns>The items.</returns>
        [OperationContract]
        [FaultContract(typeof(InvalidPagingServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [RequireAuthentication]
        UniteMessageResultDataContract GetUniteMessagesByUser(UserDataContract user, int index, int batchCount);

        /// <summary>
        /// Gets the Unite message archive items based on the sender user.
        /// </summary>
        /// <param name="senderUser">Queried sender user.</param>
        /// <param name="index">First item (skip).</param>
        /// <param name="batchCount">Item count (take).</param>
        /// <returns>The items.</returns>
        [OperationContract]
        [FaultContract(typeof(InvalidPagingServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [RequireAuthentication]
        UniteMessageArchiveItemResultDataContract GetUniteMessageArchiveItemsBySenderUser(UserDataContract senderUser, int index, int batchCount);

        /// <summary>
        /// Gets the Unite messages archive based on the pattern search.
        /// </summary>
        /// <param name="pattern">Queried term.</param>
        /// <param name="index">First item (skip).</param>
        /// <param name="batchCount">Item count (take).</param>
        /// <param name="filters">The selected filters.</param>
        /// <returns>The items.</returns>
        [OperationContract]
        [FaultContract(typeof(InvalidPagingServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [RequireAuthentication]
        UniteMessageArchiveItemResultDataContract SearchUniteMessageArchiveItems(string pattern, int index, int batchCount, IEnumerable<UniteMessageArchiveSearchFilterDataContract> filters);

        #region CompetenceTitle

        /// <summary>
        /// Reads one competence title from the module at the given endpoint. It needs only the
        /// UserRead claim, so any caller that can read users can read titles. Unlike GetUser, it
        /// declares no ItemNotFoundServiceFault and no module faults, so a missing title cannot
        /// reach the client as a typed not-found fault. Callers should not rely on one.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [RequireClaim("urn:claim:unite/service", "UserRead", false)]
        CompetenceTitleDataContract GetCompetenceTitle(int competenceTitleId, ServerEndpointDataContract endpoint);

        /// <summary>
        /// Paged pattern search over competence titles, with index as the number of items to skip
        /// and batchCount as the number to take. A bad index or batch count comes back as
        /// InvalidPagingServiceFault. It checks UserRead rather than a search claim, unlike
        /// SearchUsers, which needs SearchUserExecute. Removing that claim from a role therefore
        /// hides titles without touching user search.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(InvalidPagingServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim("urn:claim:unite/service", "UserRead", false)]
        TitleSearchResultDataContract SearchCompetenceTitles(string pattern, int index, int batchCount, IEnumerable<CompetenceTitleSearchFilterDataContract> filters);

        /// <summary>
        /// Adds a competence title. Title names must be unique, and a clash comes back as
        /// CompetenceTitleNameNotUniqueServiceFault, so callers need not check first. Creating a
        /// title is guarded by UserCreate, the same claim as AddUser, so granting that claim allows
        /// both. No module faults are declared here, though UpdateCompetenceTitle and
        /// DeleteCompetenceTitle both declare them.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(CompetenceTitleNameNotUniqueServiceFault))]
        [RequireClaim("urn:claim:unite/service", "UserCreate", false)]
        CompetenceTitleDataContract AddCompetenceTitle(CompetenceTitleDataContract title);

        /// <summary>
        /// Updates a competence title. UpdateConflictServiceFault is declared, as it is for
        /// UpdateUser, so a stale title can be rejected. Callers should resend the title they last
        /// read rather than build a fresh one. A rename to a name already in use comes back as
        /// CompetenceTitleNameNotUniqueServiceFault. It needs UserUpdate.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(UpdateConflictServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(CompetenceTitleNameNotUniqueServiceFault))]
        [RequireClaim("urn:claim:unite/service", "UserUpdate", false)]
        CompetenceTitleDataContract UpdateCompetenceTitle(CompetenceTitleDataContract title);

        /// <summary>
        /// Deletes a competence title by id on the given site. It declares the same in-use and
        /// exists-on-module faults as DeleteUser, so deleting a title still assigned to users can
        /// be refused. Check it with GetCompetenceTitleIdsInUse before deleting. Deleting needs
        /// only UserUpdate, not UserDelete.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(UserExistsOnModuleServiceFault))]
        [FaultContract(typeof(UsersExistsOnModuleServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(UserInUseServiceFault))]
        [RequireClaim("urn:claim:unite/service", "UserUpdate", false)]
        void DeleteCompetenceTitle(int competenceTitleId, SiteDataContract site);

        /// <summary>
        /// Sets the competence title of one user. titleId is nullable, and the signature leaves
        /// open whether null clears the title, so a null here should be treated as meaningful
        /// rather than ignored. Unlike most user operations, no LicenseValidationServiceFault or
        /// ItemNotFoundServiceFault is declared. It needs UserUpdate.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [RequireClaim("urn:claim:unite/service", "UserUpdate", false)]
        void AddCompetenceTitleToUser(int userId, int? titleId, ServerEndpointDataContract endpoint);

        /// <summary>
        /// Despite the plural name, this takes one title id and returns a single bool, which
        /// reports whether that title is in use. Unlike the other title operations it takes no
        /// endpoint or site, so the caller cannot choose which module is asked. It needs UserRead.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [RequireClaim("urn:claim:unite/service", "UserRead", false)]
        bool GetCompetenceTitleIdsInUse(int competenceTitleId);
        #endregion

        #region Aer
        /// <summary>
        /// Gets the current password policy
        /// </summary>
        /// <param name="site">The site</param>
        /// <returns>The current password policy</returns>
        [OperationContract]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [RequireClaim("urn:claim:unite/service", "UserCreate", false)]
        PasswordPolicyDataContract GetPasswordPolicy(SiteDataContract site);

        /// <summary>
        /// Adds or updates a password policy (add if no password policy xml exist, update if it exists) and enable aer password policy usage.
        /// </summary>
        /// <param name="passwordPolicy">The new password policy</param>
        /// <param name="site">The site</param>
        /// <returns>The newly added / update password policy</returns>
        [OperationContract]
        [FaultContract(typeof(SecurityNegotiationServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        [FaultContract(typeof(PasswordPolicyArgumentServiceFault))]
        [RequireClaim("urn:claim:unite/service", "UserCreate", false)]
        PasswordPolicyDataContract AddOrUpdatePasswordPolicy(PasswordPolicyDataContract passwordPolicy, SiteDataContract site);

        #endregion
    }
}
