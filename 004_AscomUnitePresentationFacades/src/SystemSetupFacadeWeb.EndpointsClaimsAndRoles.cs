/*
 * Exposes system-setup operations of a service client as Task-returning methods for the
 * presentation layer, covering versions, environment, categories, server endpoints, claims, roles,
 * role associations and organization scopes. Each method gives FromAsync a begin lambda, which
 * converts any model arguments to service data contracts and starts the matching Begin call, and
 * an end lambda, which completes the End call and converts the reply back to models. The refresh,
 * add, update and delete methods also forward an optional error delegate to FromAsync unchanged.
 * The methods keep no state of their own, and FromAsync supplies the client to both lambdas.
 */
namespace Ascom.Unite.Presentation.Facades
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.ServiceModel;
    using System.Threading.Tasks;

    using Ascom.Unite.Presentation.Facades.Converters;
    using Ascom.Unite.Presentation.Facades.Models;
    using Ascom.Unite.Services.DataContracts;

    public partial class SystemSetupFacadeWeb : FacadeWeb<ISystemSetupServiceAsync>, ISystemSetupFacade
    {
        #region Version

        public virtual Task<IEnumerable<VersionModel>> GetVersions(ServerEndpointModel endpoint)
        {
            // The state argument of every Begin call is null because the lambdas capture what they
            // need by closure. Select is deferred, so VersionConverter runs only when the caller
            // enumerates the result, and again on each enumeration.
            return this.FromAsync<IEnumerable<VersionModel>>(
                (client, callback) =>
                    client.BeginGetVersions(ServerEndpointConverter.Convert(endpoint), callback, null),
                (client, asyncResult) =>
                    client.EndGetVersions(asyncResult)
                        .Select(
                            item => VersionConverter.Convert(item)));
        }

        #endregion

        #region Environment

        public virtual Task<EnvironmentModel> GetEnvironment(ServerEndpointModel endpoint)
        {
            // The endpoint model is converted inside the begin lambda, and the single reply is
            // converted inside the end lambda, so the task carries an EnvironmentModel rather than
            // the data contract.
            return this.FromAsync(
                (client, callback) => client.BeginGetEnvironment(ServerEndpointConverter.Convert(endpoint), callback, null),
                (client, asyncResult) => EnvironmentConverter.Convert(client.EndGetEnvironment(asyncResult)));
        }

        #endregion

        #region Category

        /// <summary>
        /// The End result is returned as is, with no converter, so the task carries whatever
        /// integers the service reports.
        /// </summary>
        public virtual Task<IEnumerable<int>> RefreshCategories(
            SiteModel site,
            Func<Exception, bool> error = null)
        {
            return this.FromAsync(
                (client, callback) => client.BeginRefreshCategories(SiteConverter.Convert(site), callback, null),
                (client, asyncResult) => client.EndRefreshCategories(asyncResult),
                error);
        }

        /// <summary>
        /// The module is converted to its data contract and the service's boolean reply is passed
        /// through unconverted.
        /// </summary>
        public virtual Task<bool> RefreshModuleCategories(
            ModuleModel module,
            Func<Exception, bool> error = null)
        {
            return this.FromAsync(
                (client, callback) => client.BeginRefreshModuleCategories(ModuleConverter.Convert(module), callback, null),
                (client, asyncResult) => client.EndRefreshModuleCategories(asyncResult),
                error);
        }

        #endregion

        #region Server Endpoint

        public virtual Task<IEnumerable<ServerEndpointModel>> GetServerEndpoints()
        {
            // The whole list comes back in one End call and is mapped lazily through
            // ServerEndpointConverter when enumerated.
            return this.FromAsync(
                (client, callback) => client.BeginGetServerEndpoints(callback, null),
                (client, asyncResult) => client.EndGetServerEndpoints(asyncResult)
                                               .Select(item => ServerEndpointConverter.Convert(item)));
        }

        public virtual Task<ServerEndpointModel> GetServerEndpoint(int serverEndpointId)
        {
            // The id goes to the service unconverted, so the lookup happens on the service side,
            // unlike the host overload below.
            return this.FromAsync(
                (client, callback) => client.BeginGetServerEndpoint(
                    serverEndpointId,
                    callback,
                    null),
                (client, asyncResult) => ServerEndpointConverter.Convert(
                    client.EndGetServerEndpoint(asyncResult)));
        }

        /// <summary>
        /// This overload fetches every endpoint with BeginGetServerEndpoints and filters in the end
        /// lambda, so the cost grows with the number of endpoints.
        /// </summary>
        public virtual Task<ServerEndpointModel> GetServerEndpoint(string host)
        {
            return this.FromAsync(
                (client, callback) => client.BeginGetServerEndpoints(
                    callback,
                    null),
                (client, asyncResult) =>
                {
                    // The host match ignores case under the invariant culture; for example "SRV1"
                    // matches an endpoint whose Host is "srv1". SingleOrDefault yields null when
                    // nothing matches and throws InvalidOperationException when two endpoints
                    // match, such as hosts "srv1" and "Srv1".
                    var serverEndpoint = client.EndGetServerEndpoints(asyncResult)
                                               .SingleOrDefault(
                                                   item => string.Equals(
                                                       host,
                                                       item.Host,
                                                       StringComparison.InvariantCultureIgnoreCase));
                    // No match ends as a null model result, and the converter is never called with
                    // a null endpoint.
                    if (serverEndpoint == null) return null;
                    return ServerEndpointConverter.Convert(serverEndpoint);
                });
        }

        public virtual Task<ServerEndpointModel> AddServerEndpoint(
            ServerEndpointModel serverEndpoint,
            Func<Exception, bool> error = null)
        {
            // The task carries the endpoint the service returns, converted back, rather than the
            // model that was passed in.
            return this.FromAsync(
                (client, callback) => client.BeginAddServerEndpoint(
                    ServerEndpointConverter.Convert(serverEndpoint),
                    callback,
                    null),
                (client, asyncResult) => ServerEndpointConverter.Convert(client.EndAddServerEndpoint(asyncResult)),
                error);
        }

        public virtual Task DeleteServerEndpoint(
            int serverEndpointId,
            Func<Exception, bool> error = null)
        {
            // The end lambda is a statement body with no value, so this goes through the FromAsync
            // form that yields a plain Task. The End call is still needed to finish the Begin/End
            // pair.
            return this.FromAsync(
                (client, callback) => client.BeginDeleteServerEndpoint(
                    serverEndpointId,
                    callback,
                    null),
                (client, asyncResult) => { client.EndDeleteServerEndpoint(asyncResult); },
                error);
        }

        #endregion

        #region Claim

        public virtual Task<ClaimModel> GetClaim(Guid claimId, ServerEndpointModel endpoint)
        {
            // Both the claim id and the converted endpoint go to the service, so the lookup is
            // made against that endpoint.
            return this.FromAsync(
                (client, callback) => client.BeginGetClaim(
                    claimId,
                    ServerEndpointConverter.Convert(endpoint),
                    callback,
                    null),
                (client, asyncResult) => ClaimConverter.Convert(client.EndGetClaim(asyncResult)));
        }

        public virtual Task<IEnumerable<ClaimModel>> GetClaims(ServerEndpointModel endpoint)
        {
            // The numeric arguments 0 and int.MaxValue are passed unchanged. The End reply keeps
            // its items under Result, which are mapped lazily through ClaimConverter.
            return this.FromAsync(
                (client, callback) => client.BeginGetClaims(
                    ServerEndpointConverter.Convert(endpoint),
                    0,
                    int.MaxValue,
                    callback,
                    null),
                (client, asyncResult) => client.EndGetClaims(asyncResult).Result.Select(item => ClaimConverter.Convert(item)));
        }

        #endregion

        #region Role

        public virtual Task<RoleModel> GetRole(Guid roleId, ServerEndpointModel endpoint)
        {
            // This follows the same shape as GetClaim: the id and the converted endpoint go in,
            // and a single RoleModel comes out.
            return this.FromAsync(
                (client, callback) => client.BeginGetRole(
                    roleId,
                    ServerEndpointConverter.Convert(endpoint),
                    callback,
                    null),
                (client, asyncResult) => RoleConverter.Convert(client.EndGetRole(asyncResult)));
        }

        public virtual Task<IEnumerable<RoleModel>> GetRoles(ServerEndpointModel endpoint)
        {
            // As in GetClaims, the service reply is unwrapped through Result and converted lazily
            // per item.
            return this.FromAsync(
                (client, callback) => client.BeginGetRoles(
                    ServerEndpointConverter.Convert(endpoint),
                    0,
                    int.MaxValue,
                    callback,
                    null),
                (client, asyncResult) => client.EndGetRoles(asyncResult).Result.Select(item => RoleConverter.Convert(item)));
        }

        public virtual Task<RoleModel> AddRole(RoleModel role, Func<Exception, bool> error = null)
        {
            // The returned model is built from the service's reply, so values the service sets on
            // the role appear in the result rather than in the input model.
            return this.FromAsync(
                (client, callback) => client.BeginAddRole(
                    RoleConverter.Convert(role),
                    callback,
                    null),
                (client, asyncResult) => RoleConverter.Convert(client.EndAddRole(asyncResult)),
                error);
        }

        public virtual Task<RoleModel> UpdateRole(RoleModel role, Func<Exception, bool> error = null)
        {
            // The role is sent as a whole converted data contract, and the task carries the role
            // the service hands back.
            return this.FromAsync(
                (client, callback) => client.BeginUpdateRole(
                    RoleConverter.Convert(role),
                    callback,
                    null),
                (client, asyncResult) => RoleConverter.Convert(client.EndUpdateRole(asyncResult)),
                error);
        }

        public virtual Task DeleteRole(
            Guid roleId,
            ServerEndpointModel endpoint,
            Func<Exception, bool> error = null)
        {
            // Unlike DeleteServerEndpoint, this delete also takes an endpoint, which is converted
            // and sent with the role id.
            return this.FromAsync(
                (client, callback) => client.BeginDeleteRole(
                    roleId,
                    ServerEndpointConverter.Convert(endpoint),
                    callback,
                    null),
                (client, asyncResult) => { client.EndDeleteRole(asyncResult); },
                error);
        }

        #endregion

        #region Role Association

        public virtual Task<RoleAssociationModel> GetRoleAssociation(Guid roleAssociationId, ServerEndpointModel endpoint)
        {
            // This fetches one association by id from the given endpoint and converts the reply
            // with RoleAssociationConverter.
            return this.FromAsync(
                (client, callback) => client.BeginGetRoleAssociation(
                    roleAssociationId,
                    ServerEndpointConverter.Convert(endpoint),
                    callback,
                    null),
                (client, asyncResult) => RoleAssociationConverter.Convert(client.EndGetRoleAssociation(asyncResult)));
        }

        public virtual Task<IEnumerable<RoleAssociationModel>> GetRoleAssociations(ServerEndpointModel endpoint)
        {
            // The reply is unwrapped through Result with the same 0 and int.MaxValue arguments
            // used for claims and roles.
            return this.FromAsync(
                (client, callback) => client.BeginGetRoleAssociations(
                    ServerEndpointConverter.Convert(endpoint),
                    0,
                    int.MaxValue,
                    callback,
                    null),
                (client, asyncResult) => client.EndGetRoleAssociations(asyncResult).Result.Select(item => RoleAssociationConverter.Convert(item)));
        }

        public virtual Task<RoleAssociationModel> AddRoleAssociation(
            RoleAssociationModel roleAssociation,
            Func<Exception, bool> error = null)
        {
            // The association is converted on the way in and again on the way out, so the task
            // carries the service's version of it.
            return this.FromAsync(
                (client, callback) => client.BeginAddRoleAssociation(
                    RoleAssociationConverter.Convert(roleAssociation),
                    callback,
                    null),
                (client, asyncResult) => RoleAssociationConverter.Convert(
                    client.EndAddRoleAssociation(asyncResult)),
                error);
        }

        public virtual Task<RoleAssociationModel> UpdateRoleAssociation(
            RoleAssociationModel roleAssociation,
            Func<Exception, bool> error = null)
        {
            // The flow matches AddRoleAssociation, but it calls the update pair of Begin and End
            // methods.
            return this.FromAsync(
                (client, callback) => client.BeginUpdateRoleAssociation(
                    RoleAssociationConverter.Convert(roleAssociation),
                    callback,
                    null),
                (client, asyncResult) => RoleAssociationConverter.Convert(
                    client.EndUpdateRoleAssociation(asyncResult)),
                error);
        }

        public virtual Task DeleteRoleAssociation(
            Guid roleAssociationId,
            ServerEndpointModel endpoint,
            Func<Exception, bool> error = null)
        {
            return this.FromAsync(
                (client, callback) => client.BeginDeleteRoleAssociation(
                    roleAssociationId,
                    ServerEndpointConverter.Convert(endpoint),
                    callback,
                    null),
                (client, asyncResult) =>
                    {
                        // The End call finishes the delete. The lambda returns no value, so the
                        // task completes without one.
                        client.EndDeleteRoleAssociation(asyncResult);
                        return;
                    },
                error);
        }

        #endregion

        public virtual Task<IEnumerable<OrganizationScopeModel>> GetOrganizationScopes(ServerEndpointModel endpoint)
        {
            // This uses the same paged-style call as claims and roles but takes no error delegate,
            // and it maps each scope lazily through OrganizationScopeConverter.
            return this.FromAsync(
                (client, callback) => client.BeginGetOrganizationScopes(
                    ServerEndpointConverter.Convert(endpoint),
                    0,
                    int.MaxValue,
                    callback,
                    null),
                (client, asyncResult) => client.EndGetOrganizationScopes(asyncResult).Result.Select(item => OrganizationScopeConverter.Convert(item)));
        }
    }
}
