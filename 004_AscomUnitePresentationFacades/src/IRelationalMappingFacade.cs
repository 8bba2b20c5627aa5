/*
 * Declares operations on relational maps grouped under named owners: owners are added, looked up
 * by id or name and deleted, while maps are read by owner or by kind and are added or deleted
 * against an owner.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Presentation.Facades
{
    public interface IRelationalMappingFacade : IFacadeBase
    {
        Task<MapResultDataContract> GetMapsByKind(int ownerId, MapKind kind);
        
        Task<MapResultDataContract> GetMapsByOwner(int ownerId);
        
        /// <summary>
        /// Takes the same inputs as AddMaps plus an integration id; the optional error callback
        /// returns whether to stop exception propagation.
        /// </summary>
        Task<MapResultDataContract> AddMapsByIntegrationId(IEnumerable<RelationalMapDataContract> mapsToAdd, MapOwnerDataContract mapOwner, int organizationId,
            int integrationId, Func<Exception, bool> error = null);

        Task<MapResultDataContract> DeleteMapsByIntegrationId(IEnumerable<int> mapIdList, MapOwnerDataContract mapOwner, int integrationId, Func<Exception, bool> error = null);

        Task<MapResultDataContract> AddMaps(IEnumerable<RelationalMapDataContract> mapsToAdd, MapOwnerDataContract mapOwner, int organizationId, Func<Exception, bool> error = null);

        /// <summary>
        /// Maps are removed by id, and the owner is passed along with the ids.
        /// </summary>
        Task<MapResultDataContract> DeleteMaps(IEnumerable<int> mapIdList, MapOwnerDataContract mapOwner, Func<Exception, bool> error = null);

        Task<MapOwnerDataContract> GetOwnerById(int ownerId);

        Task<MapOwnerDataContract> GetOwnerByName(string ownerName);

        Task<MapOwnerDataContract> AddOwner(string ownerName, Func<Exception, bool> error = null);

        Task DeleteOwner(int ownerId, Func<Exception, bool> error = null);
    }
}
