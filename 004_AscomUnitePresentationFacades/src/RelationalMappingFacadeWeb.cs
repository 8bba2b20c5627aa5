/*
 * Wraps the relational mapping service behind task-returning methods for maps and map owners. Each
 * method hands FromAsync two lambdas: one starts the service's Begin call with the caller's
 * arguments, and the other finishes it with the matching End call on the same client. Callers
 * therefore await a Task instead of handling IAsyncResult. The methods keep no state of their own,
 * so they can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Presentation.Facades
{
    public class RelationalMappingFacadeWeb : FacadeWeb<IRelationalMappingServiceAsync>, IRelationalMappingFacade
    {
        /// <summary>
        /// Built once when the type is initialized, and Instance returns this same object on every
        /// read. The public constructor still lets other code create separate facades.
        /// </summary>
        private static readonly RelationalMappingFacadeWeb Facade = new RelationalMappingFacadeWeb();

        /// <summary>
        /// Only the relative endpoint path is handed to the base class; nothing else configures the
        /// facade here.
        /// </summary>
        public RelationalMappingFacadeWeb()
            : base(new Uri("Services/RelationalMappingServiceHost.svc", UriKind.Relative))
        {
        }

        public static RelationalMappingFacadeWeb Instance
        {
            get { return Facade; }
        }

        # region Public Methods

        /// <summary>
        /// Passes 0 and int.MaxValue after the owner and kind. The topology facade's paged overload
        /// names this same pair index and batch count, so this single request asks for every map
        /// from the first onward.
        /// </summary>
        public virtual Task<MapResultDataContract> GetMapsByKind(int ownerId, MapKind kind)
        {
            return this.FromAsync(
                (client, callback) => client.BeginGetMapsByKind(ownerId, kind, 0, int.MaxValue, callback, null),
                (client, asyncResult) => client.EndGetMapsByKind(asyncResult));
        }

        /// <summary>
        /// Uses the same full range as GetMapsByKind but has no kind filter, so all of the owner's
        /// maps come back in one MapResultDataContract.
        /// </summary>
        public virtual Task<MapResultDataContract> GetMapsByOwner(int ownerId)
        {
            return this.FromAsync(
                (client, callback) => client.BeginGetMapsByOwner(ownerId, 0, int.MaxValue, callback, null),
                (client, asyncResult) => client.EndGetMapsByOwner(asyncResult));
        }

        /// <summary>
        /// The optional error callback goes to FromAsync unchanged and defaults to null; the lookup
        /// methods take no such callback. Unlike AddMaps, this call also sends integrationId with
        /// the batch.
        /// </summary>
        public virtual Task<MapResultDataContract> AddMapsByIntegrationId(
            IEnumerable<RelationalMapDataContract> mapsToAdd,
            MapOwnerDataContract mapOwner,
            int organizationId,
            int integrationId,
            Func<Exception, bool> error = null)
        {
            return this.FromAsync(
                (client, callback) => client.BeginAddMapsByIntegrationId(mapsToAdd, mapOwner, organizationId, integrationId, callback, null),
                (client, asyncResult) => client.EndAddMapsByIntegrationId(asyncResult),
                error);
        }

        /// <summary>
        /// Maps to delete are named only by id, and integrationId is sent alongside the owner,
        /// mirroring AddMapsByIntegrationId.
        /// </summary>
        public virtual Task<MapResultDataContract> DeleteMapsByIntegrationId(
            IEnumerable<int> mapIdList,
            MapOwnerDataContract mapOwner,
            int integrationId,
            Func<Exception, bool> error = null)
        {
            return this.FromAsync(
                (client, callback) => client.BeginDeleteMapsByIntegrationId(mapIdList, mapOwner, integrationId, callback, null),
                (client, asyncResult) => client.EndDeleteMapsByIntegrationId(asyncResult),
                error);
        }

        /// <summary>
        /// Same request as AddMapsByIntegrationId without the integration id.
        /// </summary>
        public virtual Task<MapResultDataContract> AddMaps(
            IEnumerable<RelationalMapDataContract> mapsToAdd,
            MapOwnerDataContract mapOwner,
            int organizationId,
            Func<Exception, bool> error = null)
        {
            return this.FromAsync(
                (client, callback) => client.BeginAddMaps(mapsToAdd, mapOwner, organizationId, callback, null),
                (client, asyncResult) => client.EndAddMaps(asyncResult),
                error);
        }

        /// <summary>
        /// Needs only the map ids and their owner; no organization or integration id is sent.
        /// </summary>
        public virtual Task<MapResultDataContract> DeleteMaps(
            IEnumerable<int> mapIdList,
            MapOwnerDataContract mapOwner,
            Func<Exception, bool> error = null)
        {
            return this.FromAsync(
                (client, callback) => client.BeginDeleteMaps(mapIdList, mapOwner, callback, null),
                (client, asyncResult) => client.EndDeleteMaps(asyncResult),
                error);
        }

        /// <summary>
        /// Owner lookups by id or by name return the owner contract directly and send no range
        /// pair.
        /// </summary>
        public virtual Task<MapOwnerDataContract> GetOwnerById(int ownerId)
        {
            return this.FromAsync(
                (client, callback) => client.BeginGetOwnerById(ownerId, callback, null),
                (client, asyncResult) => client.EndGetOwnerById(asyncResult));
        }

        public virtual Task<MapOwnerDataContract> GetOwnerByName(string ownerName)
        {
            return this.FromAsync(
                (client, callback) => client.BeginGetOwnerByName(ownerName, callback, null),
                (client, asyncResult) => client.EndGetOwnerByName(asyncResult));
        }

        public virtual Task<MapOwnerDataContract> AddOwner(string ownerName, Func<Exception, bool> error = null)
        {
            return this.FromAsync(
                (client, callback) => client.BeginAddOwner(ownerName, callback, null),
                (client, asyncResult) => client.EndAddOwner(asyncResult),
                error);
        }

        /// <summary>
        /// Returns a non-generic Task, so the caller gets no value back, only completion.
        /// </summary>
        public virtual Task DeleteOwner(int ownerId, Func<Exception, bool> error = null)
        {
            return this.FromAsync(
                (client, callback) => client.BeginDeleteOwner(ownerId, callback, null),
                (client, asyncResult) => client.EndDeleteOwner(asyncResult),
                error);
        }

        #endregion
    }
}
