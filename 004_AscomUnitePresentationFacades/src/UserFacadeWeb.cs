/*
 * Exposes user, competence title, access right, organization, messaging group, unite message and
 * password policy operations as Task-returning methods. Each method is built from a Begin/End pair
 * on an IUserServiceAsync client. Each method hands FromAsync from the FacadeWeb base two lambdas.
 * The first converts presentation models to data contracts and starts the call, and the second
 * ends the call and converts the reply back to models. Many methods that send a whole model first
 * stamp its ModelOperation, so that value is already set when the begin lambda converts it. Paged
 * calls read Index and BatchCount from a SearchStateModel and return the converted items paired
 * with a SearchStateModel built from the reply.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ascom.Unite.Presentation.Facades.Converters;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.DataContracts;
using ModelOperation = Ascom.Unite.Presentation.Facades.Models.ModelOperation;
using MessagingGroupModel = Ascom.Unite.Presentation.Facades.Models.MessagingGroupModel;

#pragma warning disable 1591

namespace Ascom.Unite.Presentation.Facades
{
    /// <summary>
    /// Closing FacadeWeb over IUserServiceAsync makes the client argument in every lambda below
    /// that service type. Every method is virtual except the two access right custom child calls,
    /// so a subclass can override all the others.
    /// </summary>
    public class UserFacadeWeb : FacadeWeb<IUserServiceAsync>, IUserFacade
    {
        /// <summary>
        /// Builds the service address as a relative Uri. UriKind.Relative makes the Uri constructor
        /// throw UriFormatException if this string is ever changed to an absolute address.
        /// </summary>
        public UserFacadeWeb() : base(new Uri("Services/UserAggregationServiceHost.svc", UriKind.Relative))
        {
        }

        /// <summary>
        /// The xml string goes to the service unparsed. The end lambda returns the service's int
        /// sequence with no conversion, unlike the user getters, which map replies through
        /// UserConverter.
        /// </summary>
        public virtual Task<IEnumerable<int>> ImportUsersFromXml(string xml, SiteModel site, Func<Exception, bool> error = null)
        {
            // FromAsync gives the first lambda the client and an AsyncCallback, and this call
            // passes null as the async state object. The second lambda receives the IAsyncResult.
            // SiteConverter runs inside the lambda, so the site is converted only when the begin
            // delegate is invoked.
            return FromAsync(
                    (client, callback) => client.BeginImportUsersFromXml(xml, SiteConverter.Convert(site), callback, null),
                    (client, asyncResult) => client.EndImportUsersFromXml(asyncResult), error);
        }

        /// <summary>
        /// deleteDevice is passed straight through. The end lambda yields no value, so the caller
        /// gets a plain Task with no result to read.
        /// </summary>
        public virtual Task ForceDeleteUser(int userId, bool deleteDevice, SiteModel site, Func<Exception, bool> error = null)
        {
            return FromAsync(
                    (client, callback) => client.BeginForceDeleteUser(userId, deleteDevice, SiteConverter.Convert(site), callback, null),
                    (client, asyncResult) => client.EndForceDeleteUser(asyncResult), error);
        }

        /// <summary>
        /// Returns the service data contract as it comes back, with no converter, so callers work
        /// with the service type directly rather than a presentation model.
        /// </summary>
        public virtual Task<CheckUserDependenciesDataContract> CheckUserDependencies(int userId, SiteModel site, Func<Exception, bool> error = null)
        {
            return FromAsync(
                    (client, callback) => client.BeginCheckUserDependencies(userId, SiteConverter.Convert(site), callback, null),
                    (client, asyncResult) => client.EndCheckUserDependencies(asyncResult), error);
        }

        /// <summary>
        /// Single-id form; DeleteUsers below calls a separate service operation rather than
        /// wrapping this one. Both send the converted SiteModel rather than a bare endpoint.
        /// </summary>
        public virtual Task DeleteUser(int userId, SiteModel site, Func<Exception, bool> error = null)
        {
            return FromAsync(
                    (client, callback) => client.BeginDeleteUser(userId, SiteConverter.Convert(site), callback, null),
                    (client, asyncResult) => client.EndDeleteUser(asyncResult), error);
        }

        /// <summary>
        /// userIds is handed to the client as given, with no ToList or null check. A lazy sequence
        /// is therefore enumerated by the client, not here.
        /// </summary>
        public virtual Task DeleteUsers(IEnumerable<int> userIds, SiteModel site, Func<Exception, bool> error = null)
        {
            return FromAsync(
                    (client, callback) => client.BeginDeleteUsers(userIds, SiteConverter.Convert(site), callback, null),
                    (client, asyncResult) => client.EndDeleteUsers(asyncResult), error);
        }

        /// <summary>
        /// Differs from GetUser only in the service operation called and in passing null, not
        /// error, as the Begin state object. The single reply is mapped through UserConverter.
        /// </summary>
        public virtual Task<UserModel> GetUserIfExists(int userId, ServerEndpointModel endpoint, Func<Exception, bool> error = null)
        {
            return FromAsync(
                    (client, callback) => client.BeginGetUserIfExists(userId, ServerEndpointConverter.Convert(endpoint), callback, null),
                    (client, asyncResult) => UserConverter.Convert(client.EndGetUserIfExists(asyncResult)), error);
        }

        public virtual Task<UserModel> GetUser(int userId, ServerEndpointModel endpoint, Func<Exception, bool> error = null)
        {
            // Passes error both as the Begin call's state object and to FromAsync, the same
            // pattern GetUserByUserName and the password policy methods use.
            return FromAsync(
                    (client, callback) => client.BeginGetUser(userId, ServerEndpointConverter.Convert(endpoint), callback, error),
                    (client, asyncResult) => UserConverter.Convert(client.EndGetUser(asyncResult)), error);
        }

        /// <summary>
        /// Takes no error delegate, so the two-argument FromAsync overload is used. The string
        /// reply is returned unconverted.
        /// </summary>
        public virtual Task<string> GetSidAd(int userId, SiteModel site)
        {
            return FromAsync(
                    (client, callback) => client.BeginGetSidAd(userId, SiteConverter.Convert(site), callback, null),
                    (client, asyncResult) => client.EndGetSidAd(asyncResult));
        }

        /// <summary>
        /// Addresses the service by ServerEndpointModel, while DeleteCompetenceTitle below takes a
        /// SiteModel. The reply is mapped with CompetenceTitleConverter.
        /// </summary>
        public virtual Task<CompetenceTitleModel> GetCompetenceTitle(int competenceTitleId, ServerEndpointModel endpoint, Func<Exception, bool> error = null)
        {
            return FromAsync(
                    (client, callback) => client.BeginGetCompetenceTitle(competenceTitleId, ServerEndpointConverter.Convert(endpoint), callback, null),
                    (client, asyncResult) => CompetenceTitleConverter.Convert(client.EndGetCompetenceTitle(asyncResult)), error);
        }

        /// <summary>
        /// Deletes by id only, so no CompetenceTitleModel is stamped, unlike the add and update
        /// paths for titles.
        /// </summary>
        public virtual Task DeleteCompetenceTitle(int competenceTitleId, SiteModel site, Func<Exception, bool> error = null)
        {
            return FromAsync(
                    (client, callback) => client.BeginDeleteCompetenceTitle(competenceTitleId, SiteConverter.Convert(site), callback, null),
                    (client, asyncResult) => client.EndDeleteCompetenceTitle(asyncResult), error);
        }

        /// <summary>
        /// Sends only the id, with no site or endpoint. The bool reply is returned unchanged, and
        /// no error delegate is accepted.
        /// </summary>
        public virtual Task<bool> GetCompetenceTitleIdsInUse(int competenceTitleId)
        {
            return FromAsync(
                    (client, callback) => client.BeginGetCompetenceTitleIdsInUse(competenceTitleId, callback, null),
                    (client, asyncResult) => client.EndGetCompetenceTitleIdsInUse(asyncResult));
        }

        public virtual Task<CompetenceTitleModel> UpdateCompetenceTitle(CompetenceTitleModel title, Func<Exception, bool> error = null)
        {
            // This mutates the caller's model before the call, so ModelOperation is Updating when
            // the begin lambda converts it, and nothing in this method resets it. The same model
            // instance is also passed as the Begin state object.
            title.ModelOperation = ModelOperation.Updating;

            return FromAsync(
                (client, callback) => client.BeginUpdateCompetenceTitle(CompetenceTitleConverter.Convert(title), callback, title),
                (client, asyncResult) => CompetenceTitleConverter.Convert(client.EndUpdateCompetenceTitle(asyncResult)), error);
        }

        /// <summary>
        /// titleId is nullable and passed through unchanged, so a null value reaches the service as
        /// null.
        /// </summary>
        public virtual Task AddCompetenceTitleToUser(int userId, int? titleId, ServerEndpointModel serverEndpoint, Func<Exception, bool> error = null)
        {
            return FromAsync(
                    (client, callback) => client.BeginAddCompetenceTitleToUser(userId, titleId, ServerEndpointConverter.Convert(serverEndpoint), callback, null),
                    (client, asyncResult) => client.EndAddCompetenceTitleToUser(asyncResult), error);
        }

        public virtual Task<UserModel> GetUserByuusId(int uusId, ServerEndpointModel endpoint, Func<Exception, bool> error = null)
        {
            // Looks a user up by uusId through the converted endpoint and maps the single reply
            // with UserConverter.
            return FromAsync(
                    (client, callback) => client.BeginGetUserByuusId(uusId, ServerEndpointConverter.Convert(endpoint), callback, null),
                    (client, asyncResult) => UserConverter.Convert(client.EndGetUserByuusId(asyncResult)), error);
        }

        public virtual Task<IEnumerable<UserModel>> GetUsersByCallId(IEnumerable<string> callIds, ServerEndpointModel endpoint, Func<Exception, bool> error = null)
        {
            // Select is lazy, so UserConverter runs each time the returned sequence is enumerated,
            // not once when the task completes. Callers that enumerate twice convert twice.
            return FromAsync(
                    (client, callback) => client.BeginGetUsersByCallId(callIds, ServerEndpointConverter.Convert(endpoint), callback, null),
                    (client, asyncResult) => client.EndGetUsersByCallId(asyncResult).Select(user => UserConverter.Convert(user)), error);
        }

        public virtual Task<UserModel> AddUser(UserModel user, Func<Exception, bool> error = null)
        {
            // Forwards with a null password to the three-argument overload, which does the
            // stamping and the service call.
            return AddUser(user, null, error);
        }

        public virtual Task<UserModel> AddUser(UserModel user, string password, Func<Exception, bool> error = null)
        {
            // Stamps Adding before conversion. The password travels as a separate argument, not
            // inside the converted user, and the user model is the Begin state object. The task
            // result comes from converting the service reply, and nothing here copies that reply
            // back into the model passed in.
            user.ModelOperation = ModelOperation.Adding;

            return FromAsync(
                    (client, callback) => client.BeginAddUser(UserConverter.Convert(user), password, callback, user),
                    (client, asyncResult) => UserConverter.Convert(client.EndAddUser(asyncResult)), error);
        }

        public virtual Task<CompetenceTitleModel> AddCompetenceTitle(CompetenceTitleModel title, Func<Exception, bool> error = null)
        {
            // Same steps as UpdateCompetenceTitle but with Adding and the add operation. The
            // result is the converted service reply, not the instance passed in.
            title.ModelOperation = ModelOperation.Adding;

            return FromAsync(
                    (client, callback) => client.BeginAddCompetenceTitle(CompetenceTitleConverter.Convert(title), callback, title),
                    (client, asyncResult) => CompetenceTitleConverter.Convert(client.EndAddCompetenceTitle(asyncResult)), error);
        }

        public virtual Task<Tuple<IEnumerable<UserModel>, SearchStateModel>> SearchUsers(string pattern, SearchStateModel state,
            IEnumerable<UserSearchFilterModel> filters)
        {
            // Filters are converted eagerly with ToList before FromAsync runs. A null filters
            // argument stays null for the service, and an empty sequence becomes an empty list.
            // SearchUsers accepts no error delegate.
            var filtersParameter = filters != null ? filters.Select(filter => UserSearchFilterConverter.Convert(filter)).ToList() : null;

            // state is dereferenced inside the begin lambda, so a null state throws
            // NullReferenceException when that lambda runs. The facade does no paging arithmetic:
            // for Index 40 and BatchCount 20, those two numbers go to the service unchanged.
            return FromAsync(
                    (client, callback) => client.BeginSearchUsers(pattern, state.Index, state.BatchCount, filtersParameter, callback, null),
                    (client, asyncResult) =>
                    {
                        // The reply carries both the items in Result and the paging data that
                        // SearchStateConverter turns into the returned SearchStateModel.
                        var result = client.EndSearchUsers(asyncResult);

                        // Users are converted lazily by Select, while the search state is
                        // converted at once when the tuple is built.
                        return new Tuple<IEnumerable<UserModel>, SearchStateModel>(result.Result.Select(user => UserConverter.Convert(user)),
                            SearchStateConverter.Convert(result));
                    });
        }

        public virtual Task<Tuple<IEnumerable<CompetenceTitleModel>, SearchStateModel>> SearchCompetenceTitles(string pattern,
            SearchStateModel state, IEnumerable<CompetenceTitleSearchFilterModel> filters)
        {
            // Mirrors SearchUsers with competence title filters and converters. A null filters
            // argument is likewise passed through as null.
            var filtersParameter = filters != null ?
                filters.Select(filter => CompetenceTitleSearchFilterConverter.Convert(filter)).ToList() : null;

            return FromAsync(
                (client, callback) => client.BeginSearchCompetenceTitles(pattern, state.Index, state.BatchCount, filtersParameter, callback, null),
                (client, asyncResult) =>
                {
                    var result = client.EndSearchCompetenceTitles(asyncResult);

                    return new Tuple<IEnumerable<CompetenceTitleModel>, SearchStateModel>(result.Result.Select(title => CompetenceTitleConverter.Convert(title)),
                        SearchStateConverter.Convert(result));
                });
        }

        public virtual Task ResetPassword(UserModel user, string password, Func<Exception, bool> error = null)
        {
            // Stamps Updating on the user. The converted user and the new password go as separate
            // arguments, the user is the Begin state, and no model comes back.
            user.ModelOperation = ModelOperation.Updating;

            return FromAsync(
                (client, callback) => client.BeginResetPassword(UserConverter.Convert(user), password, callback, user),
                (client, asyncResult) => client.EndResetPassword(asyncResult), error);
        }

        public virtual Task<UserModel> UpdateUser(UserModel user, Func<Exception, bool> error = null)
        {
            // Stamps Updating, then returns the service reply converted by UserConverter. Nothing
            // here copies that reply into the model that was passed in, so callers need the task
            // result to see the service's version.
            user.ModelOperation = ModelOperation.Updating;

            return FromAsync(
                    (client, callback) => client.BeginUpdateUser(UserConverter.Convert(user), callback, user),
                    (client, asyncResult) => UserConverter.Convert(client.EndUpdateUser(asyncResult)),
                    error);
        }

        /// <summary>
        /// Group ids are Guids while user ids are ints. The single-group form and the plural form
        /// below call separate service operations.
        /// </summary>
        public virtual Task AddUserToAccessRightGroup(int userId, Guid accessRightGroupId, ServerEndpointModel endpoint, Func<Exception, bool> error = null)
        {
            return FromAsync(
                (client, callback) => client.BeginAddUserToAccessRightGroup(userId, accessRightGroupId, ServerEndpointConverter.Convert(endpoint), callback, null),
                (client, asyncResult) => client.EndAddUserToAccessRightGroup(asyncResult), error);
        }

        public virtual Task AddUserToAccessRightGroups(int userId, IEnumerable<Guid> accessRightGroupIds,
            ServerEndpointModel endpoint, Func<Exception, bool> error = null)
        {
            // accessRightGroupIds is passed through without copying or a null check, so a lazy
            // sequence is enumerated by the client.
            return FromAsync(
                (client, callback) => client.BeginAddUserToAccessRightGroups(userId, accessRightGroupIds, ServerEndpointConverter.Convert(endpoint), callback, null),
                (client, asyncResult) => client.EndAddUserToAccessRightGroups(asyncResult), error);
        }

        public virtual Task AddUserToOrganization(int userId, int organizationId, SiteModel site, Func<Exception, bool> error = null)
        {
            return FromAsync(
                (client, callback) => client.BeginAddUserToOrganization(userId, organizationId, ServerEndpointConverter.Convert(site.ServerEndpoint), callback, null),
                (client, asyncResult) => client.EndAddUserToOrganization(asyncResult), error);
        }

        public virtual Task RemoveUserFromOrganization(int userId, int organizationId, SiteModel site, Func<Exception, bool> error = null)
        {
            return FromAsync(
                (client, callback) => client.BeginRemoveUserFromOrganization(userId, organizationId, ServerEndpointConverter.Convert(site.ServerEndpoint), callback, null),
                (client, asyncResult) => client.EndRemoveUserFromOrganization(asyncResult), error);
        }

        public virtual Task RemoveUserFromAccessRightGroup(int userId, Guid accessRightGroupId, ServerEndpointModel endpoint, Func<Exception, bool> error = null)
        {
            // The single-group removal; the plural form below calls a separate service operation.
            return FromAsync(
                (client, callback) => client.BeginRemoveUserFromAccessRightGroup(userId, accessRightGroupId, ServerEndpointConverter.Convert(endpoint), callback, null),
                (client, asyncResult) => client.EndRemoveUserFromAccessRightGroup(asyncResult), error);
        }

        public virtual Task RemoveUserFromAccessRightGroups(int userId, IEnumerable<Guid> accessRightGroupIds,
            ServerEndpointModel endpoint, Func<Exception, bool> error = null)
        {
            // Passes the id sequence through unchanged, as AddUserToAccessRightGroups does.
            return FromAsync(
                (client, callback) => client.BeginRemoveUserFromAccessRightGroups(userId, accessRightGroupIds, ServerEndpointConverter.Convert(endpoint), callback, null),
                (client, asyncResult) => client.EndRemoveUserFromAccessRightGroups(asyncResult), error);
        }

        public virtual Task<IEnumerable<Guid>> GetAccessRightGroupsFromUser(int userId, ServerEndpointModel endpoint)
        {
            return FromAsync(
                (client, callback) => client.BeginGetAccessRightGroupsFromUser(userId, ServerEndpointConverter.Convert(endpoint), 0, int.MaxValue, callback, null),
                (client, asyncResult) => client.EndGetAccessRightGroupsFromUser(asyncResult).Result);
        }

        /// <summary>
        /// Not virtual, unlike the methods around it, so a subclass cannot override it. Arguments
        /// go to the service in the order parentId, then childId.
        /// </summary>
        public Task AddAccessRightCustomChild(Guid parentId, Guid childId, ServerEndpointModel endpoint, Func<Exception,bool> error = null)
        {
            return FromAsync(
                (client, callback) => client.BeginAddAccessRightCustomChild(parentId, childId, ServerEndpointConverter.Convert(endpoint), callback, null),
                (client, asyncResult) => client.EndAddAccessRightCustomChild(asyncResult), error);
        }

        /// <summary>
        /// Same shape and same non-virtual status as AddAccessRightCustomChild, with the same
        /// parentId then childId order.
        /// </summary>
        public Task RemoveAccessRightCustomChild(Guid parentId, Guid childId, ServerEndpointModel endpoint, Func<Exception,bool> error = null)
        {
            return FromAsync(
                (client, callback) => client.BeginRemoveAccessRightCustomChild(parentId, childId, ServerEndpointConverter.Convert(endpoint), callback, null),
                (client, asyncResult) => client.EndRemoveAccessRightCustomChild(asyncResult), error);
        }

        public virtual Task<IEnumerable<VersionModel>> GetVersions(ServerEndpointModel endpoint)
        {
            return FromAsync(
                (client, callback) => client.BeginGetVersions(ServerEndpointConverter.Convert(endpoint), callback, null),
                (client, asyncResult) => client.EndGetVersions(asyncResult).Select(version => VersionConverter.Convert(version)));
        }

        public virtual Task<EnvironmentModel> GetEnvironment(ServerEndpointModel endpoint)
        {
            return FromAsync(
                (client, callback) => client.BeginGetEnvironment(ServerEndpointConverter.Convert(endpoint), callback, null),
                (client, asyncResult) => EnvironmentConverter.Convert(client.EndGetEnvironment(asyncResult)));
        }

        public virtual Task<bool> IsUserNameUnique(string username, SiteModel site)
        {
            return FromAsync(
                (client, callback) => client.BeginIsUserNameUnique(username, ServerEndpointConverter.Convert(site.ServerEndpoint), callback, null),
                (client, asyncResult) => client.EndIsUserNameUnique(asyncResult));
        }

        public virtual Task<bool> IsPasswordValid(string password, SiteModel site)
        {
            return FromAsync(
                (client, callback) => client.BeginIsPasswordValid(password, SiteConverter.Convert(site), callback, null),
                (client, asyncResult) => client.EndIsPasswordValid(asyncResult));
        }

        public virtual Task<MessagingGroupModel> AddMessagingGroup(MessagingGroupModel messagingGroup, Func<Exception, bool> error = null)
        {
            // Stamps Adding and passes the group model as the Begin state. The result is the
            // converted service reply.
            messagingGroup.ModelOperation = ModelOperation.Adding;

            return FromAsync(
                (client, callback) => client.BeginAddMessagingGroup(MessagingGroupConverter.Convert(messagingGroup), callback, messagingGroup),
                (client, asyncResult) => MessagingGroupConverter.Convert(client.EndAddMessagingGroup(asyncResult)), error);
        }

        public virtual Task<MessagingGroupModel> UpdateMessagingGroup(MessagingGroupModel messagingGroup, Func<Exception, bool> error = null)
        {
            // Same steps as AddMessagingGroup, but with Updating and the update operation.
            messagingGroup.ModelOperation = ModelOperation.Updating;

            return FromAsync(
                (client, callback) => client.BeginUpdateMessagingGroup(MessagingGroupConverter.Convert(messagingGroup), callback, messagingGroup),
                (client, asyncResult) => MessagingGroupConverter.Convert(client.EndUpdateMessagingGroup(asyncResult)), error);
        }

        public virtual Task AddMessagingGroupToMessagingGroup(MessagingGroupModel messagingGroupMember, MessagingGroupModel messagingGroup, Func<Exception, bool> error = null)
        {
            // Only the parent group is stamped Updating. The member group is converted as it is,
            // its ModelOperation is left alone, and the parent is the Begin state object.
            messagingGroup.ModelOperation = ModelOperation.Updating;

            return FromAsync(
                (client, callback) => client.BeginAddMessagingGroupToMessagingGroup(
                    MessagingGroupConverter.Convert(messagingGroupMember), MessagingGroupConverter.Convert(messagingGroup), callback, messagingGroup),
                (client, asyncResult) => client.EndAddMessagingGroupToMessagingGroup(asyncResult), error);
        }

        public virtual Task AddAssignmentRoleToMessagingGroup(AssignmentRoleInGroupModel assignmentRoleMember, 
            MessagingGroupModel messagingGroup, Func<Exception, bool> error = null)
        {
            // The member here is an assignment role converted with AssignmentRoleConverter. As in
            // the group-in-group case, only the parent group's ModelOperation changes.
            messagingGroup.ModelOperation = ModelOperation.Updating;

            return FromAsync(
                (client, callback) => client.BeginAddAssignmentRoleToMessagingGroup(
                    AssignmentRoleConverter.Convert(assignmentRoleMember), MessagingGroupConverter.Convert(messagingGroup), callback, messagingGroup),
                (client, asyncResult) => client.EndAddAssignmentRoleToMessagingGroup(asyncResult), error);
        }

        public virtual Task AddUserToMessagingGroup(UserModel user, MessagingGroupModel messagingGroup, Func<Exception, bool> error = null)
        {
            // The user is sent whole, converted by UserConverter rather than by id, and the parent
            // group is stamped Updating.
            messagingGroup.ModelOperation = ModelOperation.Updating;

            return FromAsync(
                (client, callback) => client.BeginAddUserToMessagingGroup(UserConverter.Convert(user), MessagingGroupConverter.Convert(messagingGroup), callback, messagingGroup),
                (client, asyncResult) => client.EndAddUserToMessagingGroup(asyncResult), error);
        }

        public virtual Task RemoveMessagingGroupFromMessagingGroup(MessagingGroupModel messagingGroupMember, MessagingGroupModel messagingGroup, Func<Exception, bool> error = null)
        {
            // Removal stamps the parent group Updating just as the add operations do. The member's
            // state is untouched.
            messagingGroup.ModelOperation = ModelOperation.Updating;

            return FromAsync(
                (client, callback) => client.BeginRemoveMessagingGroupFromMessagingGroup(
                    MessagingGroupConverter.Convert(messagingGroupMember), MessagingGroupConverter.Convert(messagingGroup), callback, messagingGroup),
                (client, asyncResult) => client.EndRemoveMessagingGroupFromMessagingGroup(asyncResult), error);
        }

        public virtual Task RemoveAssignmentRoleFromMessagingGroup(AssignmentRoleInGroupModel assignmentRoleMember, 
            MessagingGroupModel messagingGroup, Func<Exception, bool> error = null)
        {
            // Mirrors AddAssignmentRoleToMessagingGroup against the remove operation.
            messagingGroup.ModelOperation = ModelOperation.Updating;

            return FromAsync(
                (client, callback) => client.BeginRemoveAssignmentRoleFromMessagingGroup(
                    AssignmentRoleConverter.Convert(assignmentRoleMember), MessagingGroupConverter.Convert(messagingGroup), callback, messagingGroup),
                (client, asyncResult) => client.EndRemoveAssignmentRoleFromMessagingGroup(asyncResult), error);
        }

        public virtual Task RemoveUserFromMessagingGroup(UserModel user, MessagingGroupModel messagingGroup, Func<Exception, bool> error = null)
        {
            // Mirrors AddUserToMessagingGroup against the remove operation, sending the whole
            // converted user.
            messagingGroup.ModelOperation = ModelOperation.Updating;

            return FromAsync(
                (client, callback) => client.BeginRemoveUserFromMessagingGroup(UserConverter.Convert(user), MessagingGroupConverter.Convert(messagingGroup), callback, messagingGroup),
                (client, asyncResult) => client.EndRemoveUserFromMessagingGroup(asyncResult), error);
        }

        public virtual Task<MessagingGroupModel> GetMessagingGroup(int messagingGroupId, SiteModel site, Func<Exception, bool> error = null)
        {
            // Reads stamp no model. The group is fetched by id and converted site, then mapped
            // with MessagingGroupConverter.
            return FromAsync(
                (client, callback) => client.BeginGetMessagingGroup(messagingGroupId, SiteConverter.Convert(site), callback, null),
                (client, asyncResult) => MessagingGroupConverter.Convert(client.EndGetMessagingGroup(asyncResult)), error);
        }

        public virtual Task<MessagingGroupModel> GetMessagingGroupAndCheckMulticastStatus(int messagingGroupId, SiteModel site, Func<Exception, bool> error = null)
        {
            // Takes the same inputs and uses the same conversion as GetMessagingGroup, but calls
            // the operation that also checks multicast status.
            return FromAsync(
                (client, callback) => client.BeginGetMessagingGroupAndCheckMulticastStatus(messagingGroupId, SiteConverter.Convert(site), callback, null),
                (client, asyncResult) => MessagingGroupConverter.Convert(client.EndGetMessagingGroupAndCheckMulticastStatus(asyncResult)), error);
        }

        public virtual Task DeleteMessagingGroup(MessagingGroupModel messagingGroup, Func<Exception, bool> error = null)
        {
            // Sets ModelOperation to None before the call. Only Id and the converted Site are
            // sent, so those two properties are all the service sees, and the model itself is the
            // Begin state.
            messagingGroup.ModelOperation = ModelOperation.None;
            
            return FromAsync(
                (client, callback) => client.BeginDeleteMessagingGroup(messagingGroup.Id, SiteConverter.Convert(messagingGroup.Site), callback, messagingGroup),
                (client, asyncResult) => client.EndDeleteMessagingGroup(asyncResult), error);
        }

        public virtual Task DeleteMessagingGroups(IEnumerable<int> messagingGroupIds, SiteModel site, Func<Exception, bool> error = null)
        {
            // Bulk form that takes ids and a site and stamps no model.
            return FromAsync(
                    (client, callback) => client.BeginDeleteMessagingGroups(messagingGroupIds, SiteConverter.Convert(site), callback, null),
                    (client, asyncResult) => client.EndDeleteMessagingGroups(asyncResult), error);
        }


        public virtual Task<Tuple<IEnumerable<MessagingGroupModel>, SearchStateModel>> SearchMessagingGroups(string pattern, SearchStateModel state,
            IEnumerable<MessagingGroupSearchFilterModel> filters)
        {
            // Forwards with a null error delegate to the overload below.
            return SearchMessagingGroups(pattern, state, filters, null);
        }

        public virtual Task<Tuple<IEnumerable<MessagingGroupModel>, SearchStateModel>> SearchMessagingGroups(string pattern, SearchStateModel state,
            IEnumerable<MessagingGroupSearchFilterModel> filters, Func<Exception, bool> error)
        {
            // Handles filters the same way SearchUsers does: null stays null, and any other
            // sequence is converted once with ToList.
            var filtersParameter = filters != null ? filters.Select(filter => MessagingGroupSearchFilterConverter.Convert(filter)).ToList() : null;

            return FromAsync(
                    (client, callback) => client.BeginSearchMessagingGroups(pattern, state.Index, state.BatchCount, filtersParameter, callback, null),
                    (client, asyncResult) =>
                    {
                        var result = client.EndSearchMessagingGroups(asyncResult);

                        // Groups map lazily through MessagingGroupConverter, while the paging
                        // state is converted at once.
                        return new Tuple<IEnumerable<MessagingGroupModel>, SearchStateModel>(result.Result.Select(messagingGroup => MessagingGroupConverter.Convert(messagingGroup)),
                            SearchStateConverter.Convert(result));
                    }, error);
        }

        public virtual Task<Tuple<IEnumerable<MessagingGroupMemberOrCandidateModel>, SearchStateModel>> SearchUsersForMessagingGroup(MessagingGroupModel messagingGroup, string pattern, SearchStateModel state, IEnumerable<UserSearchFilterModel> filters, Func<Exception, bool> error)
        {
            // Converts the user filters eagerly, as SearchUsers does.
            var filtersParameter = filters != null ? filters.Select(filter => UserSearchFilterConverter.Convert(filter)).ToList() : null;

            return FromAsync(
                (client, callback) => client.BeginSearchUsers(pattern, state.Index, state.BatchCount, filtersParameter, callback, null),
                (client, asyncResult) =>
                {
                    var result = client.EndSearchUsers(asyncResult);

                    // Each user becomes a MessagingGroupMemberOrCandidateModel built from the user
                    // and the captured group, lazily, so conversion repeats on each enumeration.
                    return new Tuple<IEnumerable<MessagingGroupMemberOrCandidateModel>, SearchStateModel>(
                        result.Result.Select(user => UserConverter.ConvertToMessagingGroupMemberOrCandidate(user, messagingGroup)),
                        SearchStateConverter.Convert(result));
                }, error);
        }

        public virtual Task<Tuple<IEnumerable<MessagingGroupMemberOrCandidateModel>, SearchStateModel>> SearchMessagingGroupsForMessagingGroup(
            int messagingGroupId, string pattern, SearchStateModel state, IEnumerable<MessagingGroupSearchFilterModel> filters, Func<Exception, bool> error)
        {
            var filtersParameter = filters != null ? filters.Select(filter => MessagingGroupSearchFilterConverter.Convert(filter)).ToList() : null;

            return FromAsync(
                (client, callback) => client.BeginSearchMessagingGroupsForMessagingGroup(messagingGroupId, pattern, state.Index, state.BatchCount, filtersParameter, callback, null),
                (client, asyncResult) =>
                {
                    var result = client.EndSearchMessagingGroupsForMessagingGroup(asyncResult);

                    // The lambda parameter named messagingGroup is each group contract from the
                    // reply. messagingGroupId is the outer method's argument.
                    return new Tuple<IEnumerable<MessagingGroupMemberOrCandidateModel>, SearchStateModel>(
                        result.Result.Select(messagingGroup => MessagingGroupConverter.ConvertToMessagingGroupMemberOrCandidate(messagingGroup, messagingGroupId)),
                        SearchStateConverter.Convert(result));
                }, error);
        }

        public virtual Task<Tuple<IEnumerable<MessagingGroupMemberOrCandidateModel>, SearchStateModel>> SearchAssignmentRolesForMessagingGroup(int messagingGroupId, string pattern, SearchStateModel state, IEnumerable<AssignmentRoleSearchFilterModel> filters, Func<Exception, bool> error)
        {
            var filtersParameter = filters != null ? filters.Select(filter => AssignmentRoleSearchFilterConverter.Convert(filter)).ToList() : null;

            return FromAsync(
                (client, callback) => client.BeginSearchAssignmentRolesForMessagingGroup(pattern, state.Index, state.BatchCount, filtersParameter, callback, null),
                (client, asyncResult) =>
                {
                    var result = client.EndSearchAssignmentRolesForMessagingGroup(asyncResult);

                    // The lambda parameter named messagingGroup holds each assignment role
                    // contract from the reply, not a group.
                    return new Tuple<IEnumerable<MessagingGroupMemberOrCandidateModel>, SearchStateModel>(
                        result.Result.Select(messagingGroup => AssignmentRoleConverter.ConvertToMessagingGroupMemberOrCandidate(messagingGroup, messagingGroupId)),
                        SearchStateConverter.Convert(result));
                }, error);
        }

        public virtual Task<UserModel> GetUserByUserName(string userName, ServerEndpointModel endpoint, Func<Exception, bool> error = null)
        {
            // Like GetUser, passes error both as the Begin state and to FromAsync.
            return FromAsync(
                    (client, callback) => client.BeginGetUserByUserName(userName, ServerEndpointConverter.Convert(endpoint), callback, error),
                    (client, asyncResult) => UserConverter.Convert(client.EndGetUserByUserName(asyncResult)), error);
        }

        public virtual Task<UniteMessageModel> AddUniteMessage(UniteMessageModel uniteMessage, Func<Exception, bool> error = null)
        {
            // Stamps Adding, converts the message, and passes the model as the Begin state.
            uniteMessage.ModelOperation = ModelOperation.Adding;

            return FromAsync(
                (client, callback) => client.BeginAddUniteMessage(UniteMessageConverter.Convert(uniteMessage), callback, uniteMessage),
                (client, asyncResult) => UniteMessageConverter.Convert(client.EndAddUniteMessage(asyncResult)), error);
        }

        public virtual Task<UniteMessageModel> AddUpdateUniteMessageFromUniteMessage(UniteMessageModel uniteMessage, Func<Exception, bool> error = null)
        {
            // Stamps Adding, the same value AddUniteMessage uses, and sends the converted message
            // and model to the add-update operation.
            uniteMessage.ModelOperation = ModelOperation.Adding;

            return FromAsync(
                (client, callback) => client.BeginAddUpdateUniteMessageFromUniteMessage(UniteMessageConverter.Convert(uniteMessage), callback, uniteMessage),
                (client, asyncResult) => UniteMessageConverter.Convert(client.EndAddUpdateUniteMessageFromUniteMessage(asyncResult)), error);
        }

        public virtual Task<UniteMessageModel> AddUpdateUniteMessageFromUniteMessageArchiveItem(UniteMessageModel uniteMessage, Func<Exception, bool> error = null)
        {
            // Same as the previous method, but against the archive-item operation.
            uniteMessage.ModelOperation = ModelOperation.Adding;

            return FromAsync(
                (client, callback) => client.BeginAddUpdateUniteMessageFromUniteMessageArchiveItem(UniteMessageConverter.Convert(uniteMessage), callback, uniteMessage),
                (client, asyncResult) => UniteMessageConverter.Convert(client.EndAddUpdateUniteMessageFromUniteMessageArchiveItem(asyncResult)), error);
        }

        public virtual Task<UniteMessageModel> GetUniteMessage(int id, SiteModel site, Func<Exception, bool> error = null)
        {
            // Fetches by id and converted site. No model is stamped.
            return FromAsync(
                    (client, callback) => client.BeginGetUniteMessage(id, SiteConverter.Convert(site), callback, null),
                    (client, asyncResult) => UniteMessageConverter.Convert(client.EndGetUniteMessage(asyncResult)), error);
        }

        public virtual Task<UniteMessageModel> AddDeleteUniteMessageFromUniteMessage(UniteMessageModel uniteMessage, Func<Exception, bool> error = null)
        {
            // Stamps Adding on the caller's model, but the Begin call sends only its Id and
            // converted Site, with null state. The result is a UniteMessageModel converted from
            // the reply.
            uniteMessage.ModelOperation = ModelOperation.Adding;

            return FromAsync(
                (client, callback) => client.BeginAddDeleteUniteMessageFromUniteMessage(uniteMessage.Id, SiteConverter.Convert(uniteMessage.Site), callback, null),
                (client, asyncResult) => UniteMessageConverter.Convert(client.EndAddDeleteUniteMessageFromUniteMessage(asyncResult)), error);
        }

        public virtual Task<UniteMessageModel> AddDeleteUniteMessageFromUniteMessageArchiveItem(UniteMessageModel uniteMessage, Func<Exception, bool> error = null)
        {
            // Same as the previous method, but against the archive-item operation.
            uniteMessage.ModelOperation = ModelOperation.Adding;

            return FromAsync(
                (client, callback) => client.BeginAddDeleteUniteMessageFromUniteMessageArchiveItem(uniteMessage.Id, SiteConverter.Convert(uniteMessage.Site), callback, null),
                (client, asyncResult) => UniteMessageConverter.Convert(client.EndAddDeleteUniteMessageFromUniteMessageArchiveItem(asyncResult)), error);
        }

        public virtual Task<Tuple<IEnumerable<UniteMessageModel>, SearchStateModel>> GetUniteMessagesByUser(UserModel senderUser, SearchStateModel state)
        {
            // Forwards with a null error delegate.
            return GetUniteMessagesByUser(senderUser, state, null);
        }
        public virtual Task<Tuple<IEnumerable<UniteMessageModel>, SearchStateModel>> GetUniteMessagesByUser(UserModel senderUser, SearchStateModel state, Func<Exception, bool> error)
        {
            // Pages by the sender's converted model plus state.Index and state.BatchCount.
            // Messages map lazily, and the search state is converted at once.
            return FromAsync(
                (client, callback) => client.BeginGetUniteMessagesByUser(UserConverter.Convert(senderUser), state.Index, state.BatchCount, callback, null),
                (client, asyncResult) =>
                {
                    var result = client.EndGetUniteMessagesByUser(asyncResult);

                    return new Tuple<IEnumerable<UniteMessageModel>, SearchStateModel>(result.Result.Select(uniteMessage => UniteMessageConverter.Convert(uniteMessage)),
                        SearchStateConverter.Convert(result));
                }, error);
        }

        public virtual Task<Tuple<IEnumerable<UniteMessageArchiveItemModel>, SearchStateModel>> GetUniteMessageArchiveItemsByUser(UserModel senderUser, SearchStateModel state)
        {
            // Forwards with a null error delegate.
            return GetUniteMessageArchiveItemsByUser(senderUser, state, null);
        }
        public virtual Task<Tuple<IEnumerable<UniteMessageArchiveItemModel>, SearchStateModel>> GetUniteMessageArchiveItemsByUser(
            UserModel senderUser, SearchStateModel state, Func<Exception, bool> error)
        {
            // Calls the BySenderUser service operation. Each item maps lazily with
            // UniteMessageArchiveItemConverter.
            return FromAsync(
                (client, callback) => client.BeginGetUniteMessageArchiveItemsBySenderUser(UserConverter.Convert(senderUser), state.Index, state.BatchCount, callback, null),
                (client, asyncResult) =>
                {
                    var result = client.EndGetUniteMessageArchiveItemsBySenderUser(asyncResult);

                    return new Tuple<IEnumerable<UniteMessageArchiveItemModel>, SearchStateModel>(
                            result.Result.Select(uniteMessage => UniteMessageArchiveItemConverter.Convert(uniteMessage)), SearchStateConverter.Convert(result));
                }, error);
        }

        public virtual Task<bool> CheckIfUsernameExistInAd(int userId, SiteModel site)
        {
            // Sends the user id, not a name, together with the converted site. The bool reply is
            // returned unchanged, and no error delegate is taken.
            return FromAsync(
                (client, callback) => client.BeginCheckIfUsernameExistInAd(userId, SiteConverter.Convert(site), callback, null),
                (client, asyncResult) => client.EndCheckIfUsernameExistInAd(asyncResult));
        }

        /// <summary>
        /// The error argument goes to the Begin call as the async state object, and is also
        /// handed to FromAsync as the error delegate.
        /// </summary>
        public virtual Task<PasswordPolicyModel> GetPasswordPolicy(SiteModel site, Func<Exception, bool> error = null)
        {
            // Reads the policy for a site and maps it with PasswordPolicyConverter. ModelOperation
            // is not touched here or in AddOrUpdatePasswordPolicy.
            return FromAsync(
                (client, callback) => client.BeginGetPasswordPolicy(SiteConverter.Convert(site), callback, error),
                (client, asyncResult) => PasswordPolicyConverter.Convert(client.EndGetPasswordPolicy(asyncResult)), error);
        }

        public virtual Task<PasswordPolicyModel> AddOrUpdatePasswordPolicy(PasswordPolicyModel passwordPolicy, SiteModel site, Func<Exception, bool> error = null)
        {
            // Converts both the policy and the site, and passes error as the Begin state as
            // GetPasswordPolicy does. It returns the converted reply, not the instance passed in.
            return FromAsync(
                (client, callback) => client.BeginAddOrUpdatePasswordPolicy(PasswordPolicyConverter.Convert(passwordPolicy), SiteConverter.Convert(site), callback, error),
                (client, asyncResult) => PasswordPolicyConverter.Convert(client.EndAddOrUpdatePasswordPolicy(asyncResult)), error);
        }
    }
}
