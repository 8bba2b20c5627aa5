using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Presentation.Facades
{
  /// <summary>
  /// This facade provides all functionality needed for database interaction.
  /// </summary>
  /// <remarks>
  /// This facade works with domain-specific models. Where possible these models differ from their corresponding entity-framework models.
  /// </remarks>
  public interface IUserFacade : IFacadeBase
  {
    /// <summary>
    /// Imports users and their attributes from a given xml file.
    /// </summary>
    /// <remarks>
    /// Values that are null will be applied, overwriting existing values.
    /// </remarks>
    /// <param name="xml">The xml formatted list of <see cref="UserModel"/>.</param>
    /// <param name="site">The site in which the users should be created.</param>
    /// <param name="error">The callback to execute when an error occurs while communicating with the server.</param>
    /// <returns>The ids of the resulting <see cref="UserModel"/>.</returns>
    Task<IEnumerable<Int32>> ImportUsersFromXml(String xml, SiteModel site, Func<Exception, bool> error = null);

    /// <summary>
    /// Forcefully deletes the specified user.
    /// </summary>
    /// <param name="userId">The <see cref="UserModel.Id"/> of the <see cref="UserModel"/> to delete.</param>
    /// <param name="deleteDevice">Whether or not to delete the user's main devices.</param>
    /// <param name="site">The <see cref="SiteModel"/> in which to delete the user. This should always be the <see cref="SiteModel"/> that handles authorization for the <see cref="UserModel"/>, ignoring multisite authorizations.</param>
    /// <param name="error">The callback to execute when an error occurs while communicating with the server.</param>
    /// <returns>A task representing the asynchronous operation.</returns>
    Task ForceDeleteUser(Int32 userId, Boolean deleteDevice, SiteModel site, Func<Exception, Boolean> error = null);

    /// <summary>
    /// Returns the dependencies of a user.
    /// </summary>
    /// <param name="userId">The <see cref="UserModel.Id"/> of the <see cref="UserModel"/> of which to check the dependencies.</param>
    /// <param name="site">The <see cref="SiteModel"/> in which to check the user's dependencies. This should always be the <see cref="SiteModel"/> that handles authorization for the <see cref="UserModel"/>, ignoring multisite authorizations.</param>
    /// <param name="error">The callback to execute when an error occurs while communicating with the server.</param>
    /// <returns>A task representing the asynchronous operation.</returns>
    Task<CheckUserDependenciesDataContract> CheckUserDependencies(Int32 userId, SiteModel site, Func<Exception, Boolean> error = null);

    /// <summary>
    /// Deletes the specified user.
    /// </summary>
    /// <param name="userId">The <see cref="UserModel.Id"/> of the <see cref="UserModel"/> to delete.</param>
    /// <param name="site">The <see cref="SiteModel"/> in which to delete the user. This should always be the <see cref="SiteModel"/> that handles authorization for the <see cref="UserModel"/>, ignoring multisite authorizations.</param>
    /// <param name="error">The callback to execute when an error occurs while communicating with the server.</param>
    /// <returns>A task representing the asynchronous operation.</returns>
    Task DeleteUser(Int32 userId, SiteModel site, Func<Exception, Boolean> error = null);

    /// <summary>
    /// Deletes the specified users.
    /// </summary>
    /// <param name="userIds">The <see cref="UserModel.Id"/>s of the <see cref="UserModel"/>s to delete.</param>
    /// <param name="site">The <see cref="SiteModel"/> in which to delete the users. This should always be the <see cref="SiteModel"/> that handles authorization for the <see cref="UserModel"/>, ignoring multisite authorizations.</param>
    /// <param name="error">The callback to execute when an error occurs while communicating with the server.</param>
    /// <returns>A task representing the asynchronous operation.</returns>
    Task DeleteUsers(IEnumerable<Int32> userIds, SiteModel site, Func<Exception, Boolean> error = null);

    /// <summary>
    /// Gets the user with the given userId.
    /// </summary>
    /// <param name="userId">The <see cref="UserModel.Id"/> of the <see cref="UserModel"/> to return.</param>
    /// <param name="endpoint">The endpoint of the server from which to obtain the user.</param>
    /// <param name="error">The callback to execute when an error occurs while communicating with the server.</param>
    /// <returns>A task representing the asynchronous operation.</returns>
    Task<UserModel> GetUserIfExists(Int32 userId, ServerEndpointModel endpoint, Func<Exception, Boolean> error = null);

    /// <summary>
    /// Gets the user with the given userId.
    /// </summary>
    /// <param name="userId">The <see cref="UserModel.Id"/> of the <see cref="UserModel"/> to return.</param>
    /// <param name="endpoint">The endpoint of the server from which to obtain the user.</param>
    /// <param name="error">The callback to execute when an error occurs while communicating with the server.</param>
    /// <returns>A task representing the asynchronous operation.</returns>
    Task<UserModel> GetUser(Int32 userId, ServerEndpointModel endpoint, Func<Exception, Boolean> error = null);

    /// <summary>
    /// Gets the competenceTitle with the given competenceTitleId.
    /// </summary>
    /// <param name="competenceTitleId">The <see cref="CompetenceTitleModel.Id"/> of the <see cref="CompetenceTitleModel"/> to return.</param>
    /// <param name="endpoint">The endpoint of the server from which to obtain the competenceTitle.</param>
    /// <param name="error">The callback to execute when an error occurs while communicating with the server.</param>
    /// <returns>A task representing the asynchronous operation.</returns>
    Task<CompetenceTitleModel> GetCompetenceTitle(Int32 competenceTitleId, ServerEndpointModel endpoint, Func<Exception, Boolean> error = null);
    /// <summary>
    /// Takes only the competence title id, with no endpoint, site or error callback, so failures
    /// surface through the returned task rather than a callback. The result is a single flag for
    /// that one id, not a list of ids.
    /// </summary>
    Task<Boolean> GetCompetenceTitleIdsInUse(Int32 competenceTitleId);

    /// <summary>
    /// Deletes the specified competenceTitle.
    /// </summary>
    /// <param name="competenceTitleId">The <see cref="CompetenceTitleModel.Id"/> of the <see cref="CompetenceTitleModel"/> to delete.</param>
    /// <param name="site">The <see cref="SiteModel"/> in which to delete the competenceTitle. This should always be the <see cref="SiteModel"/> that handles authorization for the <see cref="CompetenceTitleModel"/>, ignoring multisite authorizations.</param>
    /// <param name="error">The callback to execute when an error occurs while communicating with the server.</param>
    /// <returns>A task representing the asynchronous operation.</returns>
    Task DeleteCompetenceTitle(Int32 competenceTitleId, SiteModel site, Func<Exception, Boolean> error = null);

    /// <summary>
    /// Updates a competenceTitle.
    /// </summary>
    /// <param name="title">The <see cref="CompetenceTitleModel"/> to update.</param>
    /// <param name="error">The callback to execute when an error occurs while communicating with the server.</param>
    /// <returns>A task representing the asynchronous operation.</returns>
    Task<CompetenceTitleModel> UpdateCompetenceTitle(CompetenceTitleModel title, Func<Exception, Boolean> error = null);

    /// <summary>
    /// Adds a competenceTitle to user.
    /// </summary>
    /// <param name="userId">The user to add the titles to.</param>
    /// <param name="titleId">The titles to add the user to.</param>
    /// <param name="serverEndpoint">The endpoint of the server to add the user to the title on.</param>
    /// <param name="error">The callback to execute when an error occurs while communicating with the server.</param>
    /// <returns>A task representing the asynchronous operation.</returns>
    Task AddCompetenceTitleToUser(Int32 userId, Int32? titleId, ServerEndpointModel serverEndpoint, Func<Exception, Boolean> error = null);

    /// <summary>
    /// Looks up one user by the given id on the given endpoint, in the style of the other user
    /// getters. The error callback is optional and defaults to null.
    /// </summary>
    Task<UserModel> GetUserByuusId(Int32 uusId, ServerEndpointModel endpoint, Func<Exception, Boolean> error = null);

    /// <summary>
    /// Takes several call ids in one request and returns a collection of users. The signature does
    /// not tie the result's count or order to the input, so match results by their own call id
    /// rather than by position.
    /// </summary>
    Task<IEnumerable<UserModel>> GetUsersByCallId(IEnumerable<String> callIds, ServerEndpointModel endpoint, Func<Exception, Boolean> error = null);

    /// <summary>
    /// Adds a user to the database.
    /// </summary>
    /// <param name="user">The <see cref="UserModel"/> to add.</param>
    /// <param name="error">The callback to execute when an error occurs while communicating with the server.</param>
    /// <returns>A task representing the asynchronous operation.</returns>
    Task<UserModel> AddUser(UserModel user, Func<Exception, Boolean> error = null);

    /// <summary>
    /// Adds a user to the database.
    /// </summary>
    /// <param name="user">The <see cref="UserModel"/> to add.</param>
    /// <param name="password">The password to use when creating the account.</param>
    /// <param name="error">The callback to execute when an error occurs while communicating with the server.</param>
    /// <returns>A task representing the asynchronous operation.</returns>
    Task<UserModel> AddUser(UserModel user, String password, Func<Exception, Boolean> error = null);

    /// <summary>
    /// Adds a competenceTitle to the database.
    /// </summary>
    /// <param name="title">The <see cref="CompetenceTitleModel"/> to add.</param>
    /// <param name="error">The callback to execute when an error occurs while communicating with the server.</param>
    /// <returns>A task representing the asynchronous operation.</returns>
    Task<CompetenceTitleModel> AddCompetenceTitle(CompetenceTitleModel title, Func<Exception, Boolean> error = null);

    /// <summary>
    /// Attempts to find all users matching the search criteria.
    /// </summary>
    /// <param name="pattern">A plain text search query. This should be an empty string to not search on this condition.</param>
    /// <param name="state">The sorting and pagination information.</param>
    /// <param name="filters">All filters to apply to the search.</param>
    /// <returns>A task representing the asynchronous operation.</returns>
    Task<Tuple<IEnumerable<UserModel>, SearchStateModel>> SearchUsers(String pattern, SearchStateModel state, IEnumerable<UserSearchFilterModel> filters);

    /// <summary>
    /// Attempts to find all competenceTitles matching the search criteria.
    /// </summary>
    /// <param name="pattern">A plain text search query. This should be an empty string to not search on this condition.</param>
    /// <param name="state">The sorting and pagination information.</param>
    /// <param name="filters">All filters to apply to the search.</param>
    /// <returns>A task representing the asynchronous operation.</returns>
    Task<Tuple<IEnumerable<CompetenceTitleModel>, SearchStateModel>> SearchCompetenceTitles(String pattern, SearchStateModel state, IEnumerable<CompetenceTitleSearchFilterModel> filters);

    /// <summary>
    /// Resets the password of the specified user.
    /// </summary>
    /// <param name="user">The user for which to reset the password.</param>
    /// <param name="password">The new password to use.</param>
    /// <param name="error">The callback to execute when an error occurs while communicating with the server.</param>
    /// <returns>A task representing the asynchronous operation.</returns>
    Task ResetPassword(UserModel user, String password, Func<Exception, Boolean> error = null);

    /// <summary>
    /// Checks if a password is valid.
    /// </summary>
    /// <param name="password">The password to check.</param>
    /// <param name="site">The <see cref="SiteModel"/> of the target users server.</param>
    /// <returns>True if the password is valid.</returns>
    Task<Boolean> IsPasswordValid(String password, SiteModel site);

    /// <summary>
    /// Updates a user from the database.
    /// </summary>
    /// <param name="user">The <see cref="UserModel"/> to change.</param>
    /// <param name="error">The callback to execute when an error occurs while communicating with the server.</param>
    /// <returns>A task representing the asynchronous operation.</returns>
    Task<UserModel> UpdateUser(UserModel user, Func<Exception, Boolean> error = null);

    /// <summary>
    /// Adds an AccessRightGroup to a User's list of AccessRightGroups.
    /// </summary>
    /// <param name="userId">The <see cref="UserModel.Id"/> of the <see cref="UserModel"/> to add the <see cref="AccessRightGroupModel"/> to.</param>
    /// <param name="accessRightGroupId">The <see cref="AccessRightGroupModel.Id"/> of the <see cref="AccessRightGroupModel"/> to add.</param>
    /// <param name="endpoint">The endpoint of the server on which the accessRightGroup is located.</param>
    /// <param name="error">The callback to execute when an error occurs while communicating with the server.</param>
    /// <returns>A task representing the asynchronous operation.</returns>
    Task AddUserToAccessRightGroup(Int32 userId, Guid accessRightGroupId, ServerEndpointModel endpoint, Func<Exception, Boolean> error = null);

    /// <summary>
    /// Adds an AccessRightGroup to a User's list of AccessRightGroups.
    /// </summary>
    /// <param name="userId">The <see cref="UserModel.Id"/> of the <see cref="UserModel"/> to add the <see cref="AccessRightGroupModel"/> to.</param>
    /// <param name="accessRightGroupIds">The <see cref="AccessRightGroupModel.Id"/> of the <see cref="AccessRightGroupModel"/> to add.</param>
    /// <param name="endpoint">The endpoint of the server on which the accessRightGroup is located.</param>
    /// <param name="error">The callback to execute when an error occurs while communicating with the server.</param>
    /// <returns>A task representing the asynchronous operation.</returns>
    Task AddUserToAccessRightGroups(Int32 userId, IEnumerable<Guid> accessRightGroupIds, ServerEndpointModel endpoint, Func<Exception, Boolean> error = null);

    /// <summary>
    /// Adds a <see cref="UserModel"/> to an <see cref="OrganizationModel"/>.
    /// </summary>
    /// <param name="userId">The <see cref="UserModel.Id"/> of the <see cref="UserModel"/> to add.</param>
    /// <param name="organizationId">The <see cref="OrganizationModel.Id"/> of the <see cref="OrganizationModel"/> to add the <see cref="UserModel"/> to.</param>
    /// <param name="site">The <see cref="SiteModel"/> on which the organization is active.</param>
    /// <param name="error">The callback to execute when an error occurs while communicating with the server.</param>
    /// <returns>A task representing the asynchronous operation.</returns>
    Task AddUserToOrganization(Int32 userId, Int32 organizationId, SiteModel site, Func<Exception, Boolean> error = null);

    /// <summary>
    /// Removes a <see cref="UserModel"/> from an <see cref="OrganizationModel"/>.
    /// </summary>
    /// <param name="userId">The <see cref="UserModel.Id"/> of the <see cref="UserModel"/> to remove.</param>
    /// <param name="organizationId">The <see cref="OrganizationModel.Id"/> of the <see cref="OrganizationModel"/> to remove the <see cref="UserModel"/> from.</param>
    /// <param name="site">The <see cref="SiteModel"/> on which the organization is active.</param>
    /// <param name="error">The callback to execute when an error occurs while communicating with the server.</param>
    /// <returns>A task representing the asynchronous operation.</returns>
    Task RemoveUserFromOrganization(Int32 userId, Int32 organizationId, SiteModel site, Func<Exception, Boolean> error = null);

    /// <summary>
    /// Removes an AccessRightGroup from a User's list of AccessRightGroups.
    /// </summary>
    /// <param name="userId">The <see cref="UserModel.Id"/> of the <see cref="UserModel"/> to remove the <see cref="AccessRightGroupModel"/> from.</param>
    /// <param name="accessRightGroupId">The <see cref="AccessRightGroupModel.Id"/> of the <see cref="AccessRightGroupModel"/> to remove.</param>
    /// <param name="endpoint">The endpoint of the server on which the accessRightGroup is located.</param>
    /// <param name="error">The callback to execute when an error occurs while communicating with the server.</param>
    /// <returns>A task representing the asynchronous operation.</returns>
    Task RemoveUserFromAccessRightGroup(Int32 userId, Guid accessRightGroupId, ServerEndpointModel endpoint, Func<Exception, Boolean> error = null);

    /// <summary>
    /// Removes an AccessRightGroup from a User's list of AccessRightGroups.
    /// </summary>
    /// <param name="userId">The <see cref="UserModel.Id"/> of the <see cref="UserModel"/> to remove the <see cref="AccessRightGroupModel"/> from.</param>
    /// <param name="accessRightGroupIds">The <see cref="AccessRightGroupModel.Id"/> of the <see cref="AccessRightGroupModel"/> to remove.</param>
    /// <param name="endpoint">The endpoint of the server on which the accessRightGroup is located.</param>
    /// <param name="error">The callback to execute when an error occurs while communicating with the server.</param>
    /// <returns>A task representing the asynchronous operation.</returns>
    Task RemoveUserFromAccessRightGroups(Int32 userId, IEnumerable<Guid> accessRightGroupIds, ServerEndpointModel endpoint, Func<Exception, Boolean> error = null);

    /// <summary>
    /// Gets the AccessRightGroups of the user with the given userId.
    /// </summary>
    /// <param name="userId">The <see cref="UserModel.Id"/> of the <see cref="UserModel"/> to return.</param>
    /// <param name="endpoint">The endpoint of the server from which to obtain the user.</param>
    /// <returns>A task representing the asynchronous operation.</returns>
    Task<IEnumerable<Guid>> GetAccessRightGroupsFromUser(Int32 userId, ServerEndpointModel endpoint);

    /// <summary>
    /// Adds a custom child to a <see cref="AccessRightModel"/>.
    /// </summary>
    /// <param name="parentId">The <see cref="AccessRightModel.Id"/> of the parent <see cref="AccessRightModel"/>.</param>
    /// <param name="childId">The <see cref="AccessRightModel.Id"/> of the child <see cref="AccessRightModel"/>.</param>
    /// <param name="endpoint">The endpoint from where to obtain the access rights.</param>
    /// <param name="error">The callback to execute when an error occurs while communicating with the server.</param>
    /// <returns>A task representing the asynchronous operation.</returns>
    Task AddAccessRightCustomChild(Guid parentId, Guid childId, ServerEndpointModel endpoint, Func<Exception, Boolean> error = null);

    /// <summary>
    /// Removes a custom child from a <see cref="AccessRightModel"/>.
    /// </summary>
    /// <param name="parentId">The <see cref="AccessRightModel.Id"/> of the parent <see cref="AccessRightModel"/>.</param>
    /// <param name="childId">The <see cref="AccessRightModel.Id"/> of the child <see cref="AccessRightModel"/>.</param>
    /// <param name="endpoint">The endpoint from where to obtain the access rights.</param>
    /// <param name="error">The callback to execute when an error occurs while communicating with the server.</param>
    /// <returns>A task representing the asynchronous operation.</returns>
    Task RemoveAccessRightCustomChild(Guid parentId, Guid childId, ServerEndpointModel endpoint, Func<Exception, Boolean> error = null);

    /// <summary>
    /// Receives the server version(s).
    /// </summary>
    /// <param name="endpoint">The endpoint from where to obtain the version(s).</param>
    /// <returns>A task representing the asynchronous operation.</returns>
    Task<IEnumerable<VersionModel>> GetVersions(ServerEndpointModel endpoint);

    /// <summary>
    /// Receives the server environment.
    /// </summary>
    /// <param name="endpoint">The endpoint from where to obtain the environment.</param>
    /// <returns>A task representing the asynchronous operation.</returns>
    Task<EnvironmentModel> GetEnvironment(ServerEndpointModel endpoint);

    /// <summary>
    /// Checks if the username is unique on a site.
    /// </summary>
    /// <param name="username">The username to check.</param>
    /// <param name="site">The <see cref="SiteModel"/> to check the username with.</param>
    /// <returns>True if there are no other users with the specified username on the given site.</returns>
    Task<Boolean> IsUserNameUnique(String username, SiteModel site);

    // messaging groups

    /// <summary>
    /// Adds a <see cref="MessagingGroupModel"/> to a site.
    /// </summary>
    /// <param name="messagingGroup">The <see cref="MessagingGroupModel"/> to add to the site. Its site should be specified through <see cref="MessagingGroupModel.MessagingService"/>.</param>
    /// <param name="error">The callback to execute when an error occurs while communicating with the server.</param>
    /// <returns>A task representing the asynchronous operation.</returns>
    Task<MessagingGroupModel> AddMessagingGroup(MessagingGroupModel messagingGroup, Func<Exception, Boolean> error = null);

    /// <summary>
    /// Updates a <see cref="MessagingGroupModel"/> on a site.
    /// </summary>
    /// <param name="messagingGroup">The <see cref="MessagingGroupModel"/> to update on the site. Its site should be specified through <see cref="MessagingGroupModel.MessagingService"/>.</param>
    /// <param name="error">The callback to execute when an error occurs while communicating with the server.</param>
    /// <returns>A task representing the asynchronous operation.</returns>
    Task<MessagingGroupModel> UpdateMessagingGroup(MessagingGroupModel messagingGroup, Func<Exception, Boolean> error = null);

    /// <summary>
    /// Adds a messaging group to another messaging group as a member.
    /// </summary>
    /// <param name="messagingGroupMember">The <see cref="MessagingGroupModel"/> to add as a member.</param>
    /// <param name="messagingGroup">The <see cref="MessagingGroupModel"/> to add as a member to.</param>
    /// <param name="error">The callback to execute when an error occurs while communicating with the server.</param>
    /// <returns>A task representing the asynchronous operation.</returns>
    Task AddMessagingGroupToMessagingGroup(MessagingGroupModel messagingGroupMember, MessagingGroupModel messagingGroup, Func<Exception, Boolean> error = null);

    /// <summary>
    /// Adds an assignment role to a messaging group as a member.
    /// </summary>
    /// <param name="assignmentRoleMember">The <see cref="AssignmentRoleModel"/> to add as a member.</param>
    /// <param name="messagingGroup">The <see cref="MessagingGroupModel"/> to add as a member to.</param>
    /// <param name="error">The callback to execute when an error occurs while communicating with the server.</param>
    /// <returns>A task representing the asynchronous operation.</returns>
    Task AddAssignmentRoleToMessagingGroup(AssignmentRoleInGroupModel assignmentRoleMember, MessagingGroupModel messagingGroup, Func<Exception, Boolean> error = null);

    /// <summary>
    /// Adds a user to a messaging group as a member.
    /// </summary>
    /// <param name="user">The <see cref="UserModel"/> to add as a member.</param>
    /// <param name="messagingGroup">The <see cref="MessagingGroupModel"/> to add as a member to.</param>
    /// <param name="error">The callback to execute when an error occurs while communicating with the server.</param>
    /// <returns>A task representing the asynchronous operation.</returns>
    Task AddUserToMessagingGroup(UserModel user, MessagingGroupModel messagingGroup, Func<Exception, Boolean> error = null);

    /// <summary>
    /// Removes a <see cref="MessagingGroupModel"/> member from another messaging group.
    /// </summary>
    /// <param name="messagingGroupMember">The <see cref="MessagingGroupModel"/> to remove as a member.</param>
    /// <param name="messagingGroup">The <see cref="MessagingGroupModel"/> to remove as a member from.</param>
    /// <param name="error">The callback to execute when an error occurs while communicating with the server.</param>
    /// <returns>A task representing the asynchronous operation.</returns>
    Task RemoveMessagingGroupFromMessagingGroup(MessagingGroupModel messagingGroupMember, MessagingGroupModel messagingGroup, Func<Exception, Boolean> error = null);

    /// <summary>
    /// Removes a <see cref="AssignmentRoleModel"/> member from a messaging group.
    /// </summary>
    /// <param name="assignmentRoleMember">The <see cref="AssignmentRoleModel"/> to remove as a member.</param>
    /// <param name="messagingGroup">The <see cref="MessagingGroupModel"/> to remove as a member from.</param>
    /// <param name="error">The callback to execute when an error occurs while communicating with the server.</param>
    /// <returns>A task representing the asynchronous operation.</returns>
    Task RemoveAssignmentRoleFromMessagingGroup(AssignmentRoleInGroupModel assignmentRoleMember, MessagingGroupModel messagingGroup, Func<Exception, Boolean> error = null);

    /// <summary>
    /// Removes a <see cref="UserModel"/> from a messaging group.
    /// </summary>
    /// <param name="user">The <see cref="UserModel"/> to remove as a member.</param>
    /// <param name="messagingGroup">The <see cref="MessagingGroupModel"/> to remove as a member from.</param>
    /// <param name="error">The callback to execute when an error occurs while communicating with the server.</param>
    /// <returns>A task representing the asynchronous operation.</returns>
    Task RemoveUserFromMessagingGroup(UserModel user, MessagingGroupModel messagingGroup, Func<Exception, Boolean> error = null);

    /// <summary>
    /// Gets a <see cref="MessagingGroupModel"/> instance with the given id.
    /// </summary>
    /// <param name="messagingGroupId">The id of the <see cref="MessagingGroupModel"/> to get.</param>
    /// <param name="site">The <see cref="SiteModel"/> of the target users server.</param>
    /// <param name="error">The callback to execute when an error occurs while communicating with the server.</param>
    /// <returns>A task representing the asynchronous operation.</returns>
    Task<MessagingGroupModel> GetMessagingGroup(Int32 messagingGroupId, SiteModel site, Func<Exception, Boolean> error = null);

    /// <summary>
    /// Gets a <see cref="MessagingGroupModel"/> instance with the given id and indicates if the multicast status has changed or not.
    /// </summary>
    /// <param name="messagingGroupId">The id of the <see cref="MessagingGroupModel"/> to get.</param>
    /// <param name="site">The <see cref="SiteModel"/> of the target users server.</param>
    /// <param name="error">The callback to execute when an error occurs while communicating with the server.</param>
    /// <returns>A task representing the asynchronous operation.</returns>
    Task<MessagingGroupModel> GetMessagingGroupAndCheckMulticastStatus(Int32 messagingGroupId, SiteModel site, Func<Exception, Boolean> error = null);

    /// <summary>
    /// Removes the specified messaging group.
    /// </summary>
    /// <param name="messagingGroup">The <see cref="MessagingGroupModel"/> to remove.</param>
    /// <param name="error">The callback to execute when an error occurs while communicating with the server.</param>
    /// <returns>A task representing the asynchronous operation.</returns>
    Task DeleteMessagingGroup(MessagingGroupModel messagingGroup, Func<Exception, Boolean> error = null);

    /// <summary>
    /// Removes the specified messaging groups.
    /// </summary>
    /// <param name="messagingGroupIds">The <see cref="MessagingGroupModel.Id"/>s of the <see cref="MessagingGroupModel"/>s to remove.</param>
    /// <param name="site">The <see cref="SiteModel"/> of the target users server.</param>
    /// <param name="error">The callback to execute when an error occurs while communicating with the server.</param>
    /// <returns>A task representing the asynchronous operation.</returns>
    Task DeleteMessagingGroups(IEnumerable<Int32> messagingGroupIds, SiteModel site, Func<Exception, Boolean> error = null);

    /// <summary>
    /// Searches for <see cref="MessagingGroupModel"/> objects based on a given search pattern, state, and filters.
    /// </summary>
    /// <param name="pattern">A plain text search query. This should be an empty string to not search on this condition.</param>
    /// <param name="state">The sorting and pagination information.</param>
    /// <param name="filters">All filters to apply to the search.</param>
    /// <returns>A Task representing the asynchronous search operation. It returns a tuple of a collection of <see cref="MessagingGroupModel"/> objects and a <see cref="SearchStateModel"/>.</returns>
    Task<Tuple<IEnumerable<MessagingGroupModel>, SearchStateModel>> SearchMessagingGroups(String pattern, SearchStateModel state, IEnumerable<MessagingGroupSearchFilterModel> filters);

    /// <summary>
    /// Searches for <see cref="MessagingGroupModel"/> objects based on a given search pattern, state, and filters.
    /// </summary>
    /// <param name="pattern">A plain text search query. This should be an empty string to not search on this condition.</param>
    /// <param name="state">The sorting and pagination information.</param>
    /// <param name="filters">All filters to apply to the search.</param>
    /// <param name="error">The callback to execute when an error occurs while communicating with the server.</param>
    /// <returns>A Task representing the asynchronous search operation. It returns a tuple of a collection of <see cref="MessagingGroupModel"/> objects and a <see cref="SearchStateModel"/>.</returns>
    Task<Tuple<IEnumerable<MessagingGroupModel>, SearchStateModel>> SearchMessagingGroups(String pattern, SearchStateModel state, IEnumerable<MessagingGroupSearchFilterModel> filters, Func<Exception, Boolean> error);

    /// <summary>
    /// Search for users to add as members or candidates to a messaging group. Already added members will have <see cref="MessagingGroupMemberOrCandidateModel.IsMemberOrCandidate"/> set to true.
    /// </summary>
    /// <param name="messagingGroup">The <see cref="MessagingGroupModel"/> to add members to.</param>
    /// <param name="pattern">A plain text search query. This should be an empty string to not search on this condition.</param>
    /// <param name="state">The sorting and pagination information.</param>
    /// <param name="filters">All filters to apply to the search.</param>
    /// <param name="error">The callback to execute when an error occurs while communicating with the server.</param>
    /// <returns>A task representing the asynchronous operation.</returns>
    Task<Tuple<IEnumerable<MessagingGroupMemberOrCandidateModel>, SearchStateModel>> SearchUsersForMessagingGroup(MessagingGroupModel messagingGroup, String pattern, SearchStateModel state, IEnumerable<UserSearchFilterModel> filters, Func<Exception, Boolean> error);

    /// <summary>
    /// Search for messaging groups to add as members or candidates to a messaging group. Already added members will have <see cref="MessagingGroupMemberOrCandidateModel.IsMemberOrCandidate"/> set to true.
    /// </summary>
    /// <param name="messagingGroupId">The group that will be checked for members and candidates.</param>
    /// <param name="pattern">A plain text search query. This should be an empty string to not search on this condition.</param>
    /// <param name="state">The sorting and pagination information.</param>
    /// <param name="filters">All filters to apply to the search.</param>
    /// <param name="error">The callback to execute when an error occurs while communicating with the server.</param>
    /// <returns>A task representing the asynchronous operation.</returns>
    Task<Tuple<IEnumerable<MessagingGroupMemberOrCandidateModel>, SearchStateModel>> SearchMessagingGroupsForMessagingGroup(Int32 messagingGroupId, String pattern, SearchStateModel state, IEnumerable<MessagingGroupSearchFilterModel> filters, Func<Exception, Boolean> error);

    /// <summary>
    /// Search for assignment roles to add as members or candidates to a messaging group. Already added members will have <see cref="MessagingGroupMemberOrCandidateModel.IsMemberOrCandidate"/> set to true.
    /// </summary>
    /// <param name="messagingGroupId">The id of the <see cref="MessagingGroupModel"/> to add members to.</param>
    /// <param name="pattern">A plain text search query. This should be an empty string to not search on this condition.</param>
    /// <param name="state">The sorting and pagination information.</param>
    /// <param name="filters">All filters to apply to the search.</param>
    /// <param name="error">The callback to execute when an error occurs while communicating with the server.</param>
    /// <returns>A task representing the asynchronous operation.</returns>
    Task<Tuple<IEnumerable<MessagingGroupMemberOrCandidateModel>, SearchStateModel>> SearchAssignmentRolesForMessagingGroup(Int32 messagingGroupId, String pattern, SearchStateModel state, IEnumerable<AssignmentRoleSearchFilterModel> filters, Func<Exception, Boolean> error);

    #region UniteMessaging Lokal/Central

    /// <summary>
    /// Gets the user with the given userName.
    /// </summary>
    /// <param name="userName">The <see cref="UserModel.DisplayName"/> of the <see cref="UserModel"/> to return.</param>
    /// <param name="endpoint">The endpoint of the server from which to obtain the user.</param>
    /// <param name="error">The callback to execute when an error occurs while communicating with the server.</param>
    /// <returns>A task representing the asynchronous operation.</returns>
    Task<UserModel> GetUserByUserName(String userName, ServerEndpointModel endpoint, Func<Exception, Boolean> error = null);

    /// <summary>
    /// Adds a new message and returns the stored model. Unlike the site-based getters it takes no
    /// site argument, so any routing has to come from the model itself.
    /// </summary>
    Task<UniteMessageModel> AddUniteMessage(UniteMessageModel uniteMessage, Func<Exception, Boolean> error = null);

    /// <summary>
    /// Creates a message from an existing message model. Use the overload below when the source is
    /// an archive item; the two take the same model type, so choosing the wrong one is not caught
    /// at compile time.
    /// </summary>
    Task<UniteMessageModel> AddUpdateUniteMessageFromUniteMessage(UniteMessageModel uniteMessage, Func<Exception, Boolean> error = null);

    /// <summary>
    /// The archive-item counterpart of the method above. It takes the same model type, so the
    /// caller alone decides which source the model came from.
    /// </summary>
    Task<UniteMessageModel> AddUpdateUniteMessageFromUniteMessageArchiveItem(UniteMessageModel uniteMessage, Func<Exception, Boolean> error = null);

    /// <summary>
    /// Gets one message by its id on the given site. The error callback is optional, as with the
    /// other getters.
    /// </summary>
    Task<UniteMessageModel> GetUniteMessage(Int32 id, SiteModel site, Func<Exception, Boolean> error = null);

    /// <summary>
    /// Creates a delete entry from an existing message model and returns the resulting model. Pair
    /// it with the archive-item variant below in the same way as the add/update methods.
    /// </summary>
    Task<UniteMessageModel> AddDeleteUniteMessageFromUniteMessage(UniteMessageModel uniteMessage, Func<Exception, Boolean> error = null);

    /// <summary>
    /// The archive-item counterpart of the delete method above. It takes the same model type, so
    /// choosing between them is up to the caller.
    /// </summary>
    Task<UniteMessageModel> AddDeleteUniteMessageFromUniteMessageArchiveItem(UniteMessageModel uniteMessage, Func<Exception, Boolean> error = null);

    /// <summary>
    /// Returns one page of messages sent by the given user, together with the updated search state
    /// for paging. This overload has no error callback; use the overload below to handle
    /// communication errors.
    /// </summary>
    Task<Tuple<IEnumerable<UniteMessageModel>, SearchStateModel>> GetUniteMessagesByUser(UserModel senderUser, SearchStateModel state);

    /// <summary>
    /// The same query as above, with an explicit error callback. The callback is not optional here,
    /// which keeps the two overloads distinct.
    /// </summary>
    Task<Tuple<IEnumerable<UniteMessageModel>, SearchStateModel>> GetUniteMessagesByUser(UserModel senderUser, SearchStateModel state, Func<Exception, Boolean> error);

    /// <summary>
    /// Returns one page of archive items for the given sender, together with the search state for
    /// the next page. This overload has no error callback.
    /// </summary>
    Task<Tuple<IEnumerable<UniteMessageArchiveItemModel>, SearchStateModel>> GetUniteMessageArchiveItemsByUser(UserModel senderUser, SearchStateModel state);

    /// <summary>
    /// The same query as above, with an explicit error callback that must be passed.
    /// </summary>
    Task<Tuple<IEnumerable<UniteMessageArchiveItemModel>, SearchStateModel>> GetUniteMessageArchiveItemsByUser(UserModel senderUser, SearchStateModel state, Func<Exception, Boolean> error);

    #endregion UniteMessaging

    #region Admin Settings

    /// <summary>
    /// Checks the given user's name against the directory of the given site and returns only a
    /// flag. It has no error callback, so failures surface through the task.
    /// </summary>
    Task<Boolean> CheckIfUsernameExistInAd(Int32 userId, SiteModel site);

    /// <summary>
    /// Returns the directory identifier of the given user on the given site as a string. It has no
    /// error callback, so failures surface through the task.
    /// </summary>
    Task<String> GetSidAd(Int32 userId, SiteModel site);

    /// <summary>
    /// Gets the password policy that applies to the given site. The same policy governs the checks
    /// done by IsPasswordValid and ResetPassword for that site.
    /// </summary>
    Task<PasswordPolicyModel> GetPasswordPolicy(SiteModel site, Func<Exception, Boolean> error = null);

    /// <summary>
    /// Stores the policy for the given site and returns the stored result. Both the add and the
    /// update case go through this one call, so callers do not need to know whether a policy
    /// already exists.
    /// </summary>
    Task<PasswordPolicyModel> AddOrUpdatePasswordPolicy(PasswordPolicyModel passwordPolicy, SiteModel site, Func<Exception, Boolean> error = null);

    #endregion Admin Settings
  }
}
