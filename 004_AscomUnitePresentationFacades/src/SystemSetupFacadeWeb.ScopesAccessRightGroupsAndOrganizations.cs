/*
 * Exposes the system setup service's organization scope, access right group, role, claim and
 * organization operations as Task-returning methods for the presentation layer. Every method has
 * the same shape: it hands FromAsync a begin lambda and an end lambda. The begin lambda starts the
 * matching Begin call on the service client, with model arguments converted to data contracts. The
 * end lambda finishes the call with the matching End method and converts any returned contract
 * back into a model. The methods keep no state of their own and need no call order among
 * themselves. Get methods take no error callback, while the add, update, delete, link and unlink
 * methods forward the caller's optional one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using Ascom.Unite.Presentation.Facades.Converters;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Presentation.Facades
{
    public partial class SystemSetupFacadeWeb : FacadeWeb<ISystemSetupServiceAsync>, ISystemSetupFacade
    {

        #region Organization scope methods

        /// <summary>
        /// The scope id passes as is and the endpoint goes through ServerEndpointConverter. The
        /// trailing null in each Begin call here fills the asynchronous pattern's state slot, which
        /// is not needed because the end lambda receives the client directly.
        /// </summary>
        public virtual Task<OrganizationScopeModel> GetOrganizationScope(Guid organizationScopeId, ServerEndpointModel endpoint)
        {
            // The explicit type argument makes the task's result the converted model rather than
            // the data contract that EndGetOrganizationScope returns.
            return FromAsync<OrganizationScopeModel>(
                (client, callback) => client.BeginGetOrganizationScope(organizationScopeId, ServerEndpointConverter.Convert(endpoint), callback, null),
                (client, asyncResult) => OrganizationScopeConverter.Convert(client.EndGetOrganizationScope(asyncResult)));
        }

        /// <summary>
        /// The same converter works in both directions: the model becomes a contract for the
        /// request, and the service's reply becomes a new model. The caller therefore receives what
        /// the service sent back, not its own instance.
        /// </summary>
        public virtual Task<OrganizationScopeModel> AddOrganizationScope(OrganizationScopeModel organizationScope, Func<Exception, bool> error = null)
        {
            return FromAsync<OrganizationScopeModel>(
                (client, callback) => client.BeginAddOrganizationScope(OrganizationScopeConverter.Convert(organizationScope), callback, null),
                (client, asyncResult) => OrganizationScopeConverter.Convert(client.EndAddOrganizationScope(asyncResult)),
                error);
        }

        /// <summary>
        /// As with AddOrganizationScope, the result is built from the service's reply, so a caller
        /// holding the original model should swap in the returned one to hold what the service sent
        /// back.
        /// </summary>
        public virtual Task<OrganizationScopeModel> UpdateOrganizationScope(OrganizationScopeModel organizationScope, Func<Exception, bool> error = null)
        {
            return FromAsync<OrganizationScopeModel>(
                (client, callback) => client.BeginUpdateOrganizationScope(OrganizationScopeConverter.Convert(organizationScope), callback, null),
                (client, asyncResult) => OrganizationScopeConverter.Convert(client.EndUpdateOrganizationScope(asyncResult)),
                error);
        }

        /// <summary>
        /// Unlike the other endpoint-taking methods here, the endpoint already arrives as a
        /// ServerEndpointDataContract and is forwarded without conversion. Callers must build that
        /// contract themselves rather than pass a ServerEndpointModel.
        /// </summary>
        public virtual Task DeleteOrganizationScope(Guid organizationScopeId, ServerEndpointDataContract endpoint, Func<Exception, bool> error = null)
        {
            return FromAsync(
                (client, callback) => client.BeginDeleteOrganizationScope(organizationScopeId, endpoint, callback, null),
                (client, asyncResult) => client.EndDeleteOrganizationScope(asyncResult),
                error);
        }

        /// <summary>
        /// Scope-to-association links are addressed by site rather than by server endpoint. The
        /// scope id comes first and the role association id second, matching the Begin call's
        /// parameter order.
        /// </summary>
        public virtual Task AddOrganizationScopeToRoleAssociation(Guid organizationScopeId, Guid roleAssociationId, SiteModel site, Func<Exception, bool> error = null)
        {
            return FromAsync(
                (client, callback) => client.BeginAddOrganizationScopeToRoleAssociation(organizationScopeId, roleAssociationId, SiteConverter.Convert(site), callback, null),
                (client, asyncResult) => client.EndAddOrganizationScopeToRoleAssociation(asyncResult),
                error);
        }

        /// <summary>
        /// Takes the same id pair and site, in the same order, as
        /// AddOrganizationScopeToRoleAssociation, so a caller can pass identical values to both.
        /// </summary>
        public virtual Task RemoveOrganizationScopeFromRoleAssociation(Guid organizationScopeId, Guid roleAssociationId, SiteModel site, Func<Exception, bool> error = null)
        {
            return FromAsync(
                (client, callback) => client.BeginRemoveOrganizationScopeFromRoleAssociation(organizationScopeId, roleAssociationId, SiteConverter.Convert(site), callback, null),
                (client, asyncResult) => client.EndRemoveOrganizationScopeFromRoleAssociation(asyncResult),
                error);
        }

        /// <summary>
        /// Forwards the existing scope id, then the replacing one, then the role association id.
        /// Swapping the first two Guids still compiles because they share a type, so callers must
        /// keep this order.
        /// </summary>
        public virtual Task ReplaceOrganizationScope(Guid existingOrganizationScopeId, Guid replacingOrganizationScopeId, Guid roleAssociationId, SiteModel site, Func<Exception, bool> error = null)
        {
            return FromAsync(
                (client, callback) => client.BeginReplaceOrganizationScope(existingOrganizationScopeId, replacingOrganizationScopeId, roleAssociationId, SiteConverter.Convert(site), callback, null),
                (client, asyncResult) => client.EndReplaceOrganizationScope(asyncResult),
                error);
        }

        /// <summary>
        /// Organizations are identified by an int id, unlike the Guid ids of scopes, groups, roles
        /// and claims. Here the organization id comes before the scope id.
        /// </summary>
        public virtual Task AddOrganizationToOrganizationScope(int organizationId, Guid organizationScopeId, SiteModel site, Func<Exception, bool> error = null)
        {
            return FromAsync(
                (client, callback) => client.BeginAddOrganizationToOrganizationScope(organizationId, organizationScopeId, SiteConverter.Convert(site), callback, null),
                (client, asyncResult) => client.EndAddOrganizationToOrganizationScope(asyncResult),
                error);
        }

        /// <summary>
        /// Takes the organization id and scope id in the same order as
        /// AddOrganizationToOrganizationScope.
        /// </summary>
        public virtual Task RemoveOrganizationFromOrganizationScope(int organizationId, Guid organizationScopeId, SiteModel site, Func<Exception, bool> error = null)
        {
            return FromAsync(
                (client, callback) => client.BeginRemoveOrganizationFromOrganizationScope(organizationId, organizationScopeId, SiteConverter.Convert(site), callback, null),
                (client, asyncResult) => client.EndRemoveOrganizationFromOrganizationScope(asyncResult),
                error);
        }

        #endregion

        #region Access right group methods

        /// <summary>
        /// Single-group lookup by Guid. The reply is converted through AccessRightGroupConverter,
        /// and no error callback is accepted.
        /// </summary>
        public virtual Task<AccessRightGroupModel> GetAccessRightGroup(Guid accessRightGroupId, ServerEndpointModel endpoint)
        {
            return FromAsync<AccessRightGroupModel>(
                (client, callback) => client.BeginGetAccessRightGroup(accessRightGroupId, ServerEndpointConverter.Convert(endpoint), callback, null),
                (client, asyncResult) => AccessRightGroupConverter.Convert(client.EndGetAccessRightGroup(asyncResult)));
        }

        /// <summary>
        /// The two int arguments after the converted endpoint are fixed at 0 and int.MaxValue, so
        /// callers cannot choose them. The reply's Result collection is then unwrapped.
        /// </summary>
        public virtual Task<IEnumerable<AccessRightGroupModel>> GetAccessRightGroups(ServerEndpointModel endpoint)
        {
            // Select is deferred, so AccessRightGroupConverter runs each time the returned
            // sequence is enumerated, not when the task completes. A caller that enumerates twice
            // converts twice and gets new model instances each time.
            return FromAsync<IEnumerable<AccessRightGroupModel>>(
                (client, callback) => client.BeginGetAccessRightGroups(ServerEndpointConverter.Convert(endpoint), 0, int.MaxValue, callback, null),
                (client, asyncResult) => client.EndGetAccessRightGroups(asyncResult).Result.Select(item => AccessRightGroupConverter.Convert(item)));
        }

        /// <summary>
        /// Returns a model converted from EndAddAccessRightGroup's reply, not the argument itself.
        /// </summary>
        public virtual Task<AccessRightGroupModel> AddAccessRightGroup(AccessRightGroupModel accessRightGroup, Func<Exception, bool> error = null)
        {
            return FromAsync<AccessRightGroupModel>(
                (client, callback) => client.BeginAddAccessRightGroup(AccessRightGroupConverter.Convert(accessRightGroup), callback, null),
                (client, asyncResult) => AccessRightGroupConverter.Convert(client.EndAddAccessRightGroup(asyncResult)),
                error);
        }

        /// <summary>
        /// Same round trip shape as AddAccessRightGroup, differing only in the Begin and End pair
        /// it calls.
        /// </summary>
        public virtual Task<AccessRightGroupModel> UpdateAccessRightGroup(AccessRightGroupModel accessRightGroup, Func<Exception, bool> error = null)
        {
            return FromAsync<AccessRightGroupModel>(
                (client, callback) => client.BeginUpdateAccessRightGroup(AccessRightGroupConverter.Convert(accessRightGroup), callback, null),
                (client, asyncResult) => AccessRightGroupConverter.Convert(client.EndUpdateAccessRightGroup(asyncResult)),
                error);
        }

        /// <summary>
        /// Unlike DeleteOrganizationScope, this delete takes a ServerEndpointModel and converts it
        /// before the call.
        /// </summary>
        public virtual Task DeleteAccessRightGroup(Guid accessRightGroupId, ServerEndpointModel endpoint, Func<Exception, bool> error = null)
        {
            return FromAsync(
                (client, callback) => client.BeginDeleteAccessRightGroup(accessRightGroupId, ServerEndpointConverter.Convert(endpoint), callback, null),
                (client, asyncResult) => client.EndDeleteAccessRightGroup(asyncResult),
                error);
        }

        /// <summary>
        /// Every link method in this region is addressed by server endpoint. Each one passes the
        /// member being linked first and the container second: role then association, association
        /// then group, claim then role.
        /// </summary>
        public virtual Task AddRoleToRoleAssociation(Guid roleId, Guid roleAssociationId, ServerEndpointModel endpoint, Func<Exception, bool> error = null)
        {
            return FromAsync(
                (client, callback) => client.BeginAddRoleToRoleAssociation(roleId, roleAssociationId, ServerEndpointConverter.Convert(endpoint), callback, null),
                (client, asyncResult) => client.EndAddRoleToRoleAssociation(asyncResult),
                error);
        }

        /// <summary>
        /// Takes role and association ids in the same order as AddRoleToRoleAssociation.
        /// </summary>
        public virtual Task RemoveRoleFromRoleAssociation(Guid roleId, Guid roleAssociationId, ServerEndpointModel endpoint, Func<Exception, bool> error = null)
        {
            return FromAsync(
                (client, callback) => client.BeginRemoveRoleFromRoleAssociation(roleId, roleAssociationId, ServerEndpointConverter.Convert(endpoint), callback, null),
                (client, asyncResult) => client.EndRemoveRoleFromRoleAssociation(asyncResult),
                error);
        }

        /// <summary>
        /// Both ids are Guids, so the compiler cannot catch a swapped association and group id;
        /// keep the association first.
        /// </summary>
        public virtual Task AddRoleAssociationToAccessRightGroup(Guid roleAssociationId, Guid accessRightGroupId, ServerEndpointModel endpoint, Func<Exception, bool> error = null)
        {
            return FromAsync(
                (client, callback) => client.BeginAddRoleAssociationToAccessRightGroup(roleAssociationId, accessRightGroupId, ServerEndpointConverter.Convert(endpoint), callback, null),
                (client, asyncResult) => client.EndAddRoleAssociationToAccessRightGroup(asyncResult),
                error);
        }

        /// <summary>
        /// Uses the same argument order as AddRoleAssociationToAccessRightGroup.
        /// </summary>
        public virtual Task RemoveRoleAssociationFromAccessRightGroup(Guid roleAssociationId, Guid accessRightGroupId, ServerEndpointModel endpoint, Func<Exception, bool> error = null)
        {
            return FromAsync(
                (client, callback) => client.BeginRemoveRoleAssociationFromAccessRightGroup(roleAssociationId, accessRightGroupId, ServerEndpointConverter.Convert(endpoint), callback, null),
                (client, asyncResult) => client.EndRemoveRoleAssociationFromAccessRightGroup(asyncResult),
                error);
        }

        /// <summary>
        /// Claim id first, role id second; the endpoint model is converted on every call.
        /// </summary>
        public virtual Task AddClaimToRole(Guid claimId, Guid roleId, ServerEndpointModel endpoint, Func<Exception, bool> error = null)
        {
            return FromAsync(
                (client, callback) => client.BeginAddClaimToRole(claimId, roleId, ServerEndpointConverter.Convert(endpoint), callback, null),
                (client, asyncResult) => client.EndAddClaimToRole(asyncResult),
                error);
        }
        /// <summary>
        /// Mirrors AddClaimToRole with the same argument order.
        /// </summary>
        public virtual Task RemoveClaimFromRole(Guid claimId, Guid roleId, ServerEndpointModel endpoint, Func<Exception, bool> error = null)
        {
            return FromAsync(
                (client, callback) => client.BeginRemoveClaimFromRole(claimId, roleId, ServerEndpointConverter.Convert(endpoint), callback, null),
                (client, asyncResult) => client.EndRemoveClaimFromRole(asyncResult),
                error);
        }

        #endregion

        #region Organization methods

        /// <summary>
        /// Organization add and update use OrganizationConverter in both directions, while the Ex
        /// variants use OrganizationExConverter. Each method takes its own model type, so passing
        /// the wrong model to a method does not compile.
        /// </summary>
        public virtual Task<OrganizationModel> AddOrganization(OrganizationModel organization, Func<Exception, bool> error = null)
        {
            return FromAsync<OrganizationModel>(
                (client, callback) => client.BeginAddOrganization(OrganizationConverter.Convert(organization), callback, null),
                (client, asyncResult) => OrganizationConverter.Convert(client.EndAddOrganization(asyncResult)),
                error);
        }

        /// <summary>
        /// Sends and returns the Ex model type, converted through OrganizationExConverter in each
        /// direction.
        /// </summary>
        public virtual Task<OrganizationExModel> AddOrganizationEx(OrganizationExModel organization, Func<Exception, bool> error = null)
        {
            return FromAsync<OrganizationExModel>(
                (client, callback) => client.BeginAddOrganizationEx(OrganizationExConverter.Convert(organization), callback, null),
                (client, asyncResult) => OrganizationExConverter.Convert(client.EndAddOrganizationEx(asyncResult)),
                error);
        }

        /// <summary>
        /// Looks up an organization by int id within a site; like the other Get methods, it takes
        /// no error callback.
        /// </summary>
        public virtual Task<OrganizationModel> GetOrganization(int orgId, SiteModel site)
        {
            return FromAsync<OrganizationModel>(
                (client, callback) => client.BeginGetOrganization(orgId, SiteConverter.Convert(site), callback, null),
                (client, asyncResult) => OrganizationConverter.Convert(client.EndGetOrganization(asyncResult)));
        }

        /// <summary>
        /// Same lookup as GetOrganization, but it calls the Ex pair and converts the reply with
        /// OrganizationExConverter, so the two can be used side by side for the same id.
        /// </summary>
        public virtual Task<OrganizationExModel> GetOrganizationEx(int orgId, SiteModel site)
        {
            return FromAsync<OrganizationExModel>(
                (client, callback) => client.BeginGetOrganizationEx(orgId, SiteConverter.Convert(site), callback, null),
                (client, asyncResult) => OrganizationExConverter.Convert(client.EndGetOrganizationEx(asyncResult)));
        }

        /// <summary>
        /// Organization delete is addressed by site, like the organization lookups, rather than by
        /// server endpoint.
        /// </summary>
        public virtual Task DeleteOrganization(int orgId, SiteModel site, Func<Exception, bool> error = null)
        {
            return FromAsync(
                (client, callback) => client.BeginDeleteOrganization(orgId, SiteConverter.Convert(site), callback, null),
                (client, asyncResult) => client.EndDeleteOrganization(asyncResult),
                error);
        }

        /// <summary>
        /// The returned model is converted from the service's reply to the update, not copied from
        /// the argument.
        /// </summary>
        public virtual Task<OrganizationModel> UpdateOrganization(OrganizationModel organization, Func<Exception, bool> error = null)
        {
            return FromAsync<OrganizationModel>(
                (client, callback) => client.BeginUpdateOrganization(OrganizationConverter.Convert(organization), callback, null),
                (client, asyncResult) => OrganizationConverter.Convert(client.EndUpdateOrganization(asyncResult)),
                error);
        }

        #endregion
    }
}
