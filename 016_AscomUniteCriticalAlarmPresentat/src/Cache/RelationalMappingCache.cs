/*
 * Keeps an in-memory copy of relational map owners and their maps, loaded from
 * RelationalMappingFacade and kept current by publish-subscribe notifications. Every public method
 * and the notification handler take the single-slot semaphore before touching the two lists, and
 * the private helpers expect it to be held already. An owner is loaded on first request by name or
 * id, which also loads all of that owner's maps. Writes go to the service first, and the returned
 * maps are then copied into the cache. Each write stores the owner's returned MapVersion before
 * changing maps, so a notification carrying that same version is skipped rather than causing a
 * reload. Callers get copies or service results, never the cached objects.
 */
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.Services.DataContracts.Notification;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;
using System.Threading;
using System;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Cache
{
    public class RelationalMappingCache
    {
        private static RelationalMappingCache instance;

        /// <summary>
        /// An initial count of one makes this an awaitable mutual-exclusion lock. It is not
        /// reentrant, so code holding it may call only the private helpers, never another public
        /// method here, or it waits forever.
        /// </summary>
        private readonly SemaphoreSlim mapDataSemaphore = new SemaphoreSlim(1);
        /// <summary>
        /// Cached owners. The MapVersion of each entry is changed in place and is what incoming
        /// notifications are compared against.
        /// </summary>
        private readonly List<MapOwnerDataContract> mapOwners = new List<MapOwnerDataContract>();
        /// <summary>
        /// Maps of all cached owners in one list. Each entry's Owner points at the matching object
        /// in mapOwners, not at a copy.
        /// </summary>
        private readonly List<RelationalMapDataContract> maps = new List<RelationalMapDataContract>();

        private bool isInitialized;

        public RelationalMappingCache()
        {
            // Subscribing in the constructor means every instance, not just the shared one, reacts
            // to map notifications.
            this.Initialize();
        }

        public static RelationalMappingCache Instance
        {
            get
            {
                // Created lazily on first read. The setter can replace it, after which the getter
                // returns the new instance.
                if (instance == null)
                {
                    instance = new RelationalMappingCache();
                }

                return instance;
            }

            set => instance = value;
        }

        public void Initialize()
        {
            // This guard keeps repeated calls from registering the handler a second time for each
            // topic.
            if (isInitialized)
            {
                return;
            }

            // Added, updated and deleted notifications all go to one handler, which reloads the
            // whole owner rather than applying the single change.
            PublishSubscribeFacade.Instance.Subscribe("RelationalMapsAdded 1e67e95d-d15d-4997-90a6-94076d5ef893", OnMapUpdateNotification, false);
            PublishSubscribeFacade.Instance.Subscribe("RelationalMapsUpdated d6930c7c-c180-4ddc-bce5-d98fe79cbe80", OnMapUpdateNotification, false);
            PublishSubscribeFacade.Instance.Subscribe("RelationalMapsDeleted 76f4ca45-f4bb-4df7-a04d-264f4403511b", OnMapUpdateNotification, false);

            isInitialized = true;
        }

        public async Task<MapOwnerDataContract> EnsureOwnerAdded(string ownerName)
        {
            await mapDataSemaphore.WaitAsync();
            try
            {
                // Names compare with ordinal, case-sensitive equality. A name not yet cached is
                // created on the service, and then that owner's existing maps are loaded.
                if (!mapOwners.Any(o => ownerName == o.Name))
                {
                    var mapOwner = await RelationalMappingFacade.Instance.AddOwner(ownerName);
                    mapOwners.Add(mapOwner);

                    await RefreshAllMapsForOwner(mapOwner.Id);
                }

                var addedOwner = mapOwners.FirstOrDefault(o => ownerName == o.Name);
                // Returning a copy keeps callers from changing the cached owner's MapVersion.
                return Clone(addedOwner);
            }
            finally
            {
                mapDataSemaphore.Release();
            }
        }

        public async Task<MapOwnerDataContract> GetOwnerByName(string ownerName)
        {
            await mapDataSemaphore.WaitAsync();
            try
            {
                // Same flow as EnsureOwnerAdded, except that the owner is fetched from the service
                // instead of created.
                if (!mapOwners.Any(o => ownerName == o.Name))
                {
                    var mapOwner = await RelationalMappingFacade.Instance.GetOwnerByName(ownerName);
                    mapOwners.Add(mapOwner);

                    await RefreshAllMapsForOwner(mapOwner.Id);
                }

                var addedOwner = mapOwners.FirstOrDefault(o => ownerName == o.Name);
                return Clone(addedOwner);
            }
            finally
            {
                mapDataSemaphore.Release();
            }
        }

        public async Task<MapResultDataContract> AddMapsByIntegrationId(IEnumerable<RelationalMapDataContract> mapsToAdd, MapOwnerDataContract mapOwner, int organizationId, int integrationId)
        {
            await mapDataSemaphore.WaitAsync();
            try
            {
                // Loading the owner before the service call ensures it and its maps are cached, so
                // the returned maps merge into a complete set.
                var cachedOwner = await GetCachedOwner(mapOwner.Id);
                var serviceResult = await RelationalMappingFacade.Instance.AddMapsByIntegrationId(mapsToAdd, mapOwner, organizationId, integrationId);

                // First update the MapVersion so that any notifications are igored
                cachedOwner.MapVersion = serviceResult.MapOwner.MapVersion;
                var serviceResultMapIds = serviceResult.Maps.Select(m => m.Id);

                // Maps are replaced by id. With cached ids 1, 2, 3 and returned ids 2, 4, entries
                // 1 and 3 stay, and 2 and 4 are added as fresh clones linked to the cached owner.
                maps.RemoveAll(m => serviceResultMapIds.Contains(m.Id));
                maps.AddRange(serviceResult.Maps.Select(m => Clone(m, cachedOwner)));

                return serviceResult;
            }
            finally
            {
                mapDataSemaphore.Release();
            }
        }

        public async Task AddDepartmentToNurseCallIntegration(int departmentId, int integrationId, string remoteId, int mapOwnerId)
        {
            await mapDataSemaphore.WaitAsync();
            try
            {
                await AlarmManagementFacade.Instance.AddDepartmentToNurseCallIntegration(departmentId, integrationId, remoteId);

                // The owner's department maps are read back after the change, to pick up the new
                // map and the owner's new MapVersion.
                var serviceResult = await RelationalMappingFacade.Instance.GetMapsByKind(mapOwnerId, MapKind.DepartmentNurseCallIntegration);
                var cachedOwner = await GetCachedOwner(mapOwnerId);

                // First update the MapVersion so that any notifications are igored
                cachedOwner.MapVersion = serviceResult.MapOwner.MapVersion;
                var serviceResultMapIds = serviceResult.Maps.Select(m => m.Id);

                maps.RemoveAll(m => serviceResultMapIds.Contains(m.Id));
                maps.AddRange(serviceResult.Maps.Select(m => Clone(m, cachedOwner)));
            }
            finally
            {
                mapDataSemaphore.Release();
            }
        }

        public async Task RemoveDepartmentFromNurseCallIntegration(int departmentId, int integrationId, int mapId)
        {
            await mapDataSemaphore.WaitAsync();

            try
            {
                await AlarmManagementFacade.Instance.RemoveDepartmentFromNurseCallIntegration(departmentId, integrationId, mapId);

                // The owner is found through the cached map. If mapId is not cached, nothing is
                // reloaded here, and the cache changes only when a notification arrives or the
                // owner is reloaded.
                var cachedMap = maps.FirstOrDefault(m => m.Id == mapId);

                // Refresh the cached map owner
                if (cachedMap != null)
                {
                    var updatedMapOwner = mapOwners.Single(o => o.Id == cachedMap.Owner.Id);
                    // Reloading the whole owner drops the removed map and refreshes MapVersion in
                    // one step.
                    await RefreshAllMapsForOwner(updatedMapOwner.Id);
                }
            }
            finally
            {
                mapDataSemaphore.Release();
            }
        }

        public async Task<MapResultDataContract> DeleteMapsByIntegrationId(IEnumerable<int> mapIdList, MapOwnerDataContract mapOwner, int integrationId)
        {
            await mapDataSemaphore.WaitAsync();

            try
            {
                var cachedOwner = await GetCachedOwner(mapOwner.Id);
                var result = await RelationalMappingFacade.Instance.DeleteMapsByIntegrationId(mapIdList, mapOwner, integrationId);

                // First update the MapVersion so that any notifications are igored
                cachedOwner.MapVersion = result.MapOwner.MapVersion;

                // The returned maps are treated as the deleted ones, so only those ids leave the
                // cache.
                var removedMapIds = result.Maps.Select(m => m.Id);
                maps.RemoveAll(m => removedMapIds.Contains(m.Id));

                return result;
            }
            finally
            {
                mapDataSemaphore.Release();
            }
        }


        public async Task<MapResultDataContract> GetMapsByKind(int ownerId, MapKind kind)
        {
            await mapDataSemaphore.WaitAsync();

            try
            {
                var mapOwner = await GetCachedOwner(ownerId);
                // One owner clone is shared by all returned maps, so the result carries a single
                // version and holds no reference into the cache.
                var clonedOwner = Clone(mapOwner);

                IEnumerable<RelationalMapDataContract> cachedMaps = maps
                    .Where(m => m.Owner.Id == ownerId)
                    .Where(m => m.Kind == kind);

                return new MapResultDataContract
                {
                    MapOwner = clonedOwner,
                    Maps = cachedMaps.Select(m => Clone(m, clonedOwner)).ToList()
                };
            }
            finally
            {
                mapDataSemaphore.Release();
            }
        }

        public async Task<MapResultDataContract> GetMapsByOwner(int ownerId)
        {
            await mapDataSemaphore.WaitAsync();

            try
            {
                var mapOwner = await GetCachedOwner(ownerId);
                var clonedOwner = Clone(mapOwner);

                IEnumerable<RelationalMapDataContract> cachedMaps = maps
                    .Where(m => m.Owner.Id == ownerId);

                return new MapResultDataContract
                {
                    MapOwner = clonedOwner,
                    Maps = cachedMaps.Select(m => Clone(m, clonedOwner)).ToList()
                };
            }
            finally
            {
                mapDataSemaphore.Release();
            }
        }

        /// <summary>
        /// This runs as an async void callback, so exceptions cannot reach the publisher. The catch
        /// below absorbs them, while the finally block still releases the semaphore.
        /// </summary>
        private async void OnMapUpdateNotification(NotificationData data)
        {
            var not = RelationalMapNotification.Parse(data);

            await mapDataSemaphore.WaitAsync();

            try
            {
                // An owner that is not yet cached is loaded here together with its maps, which
                // already brings it to the current version.
                var sourceMapOwner = await GetCachedOwner(not.MapOwnerId);

                // Example: after AddMapsByIntegrationId stores version 8, the notification
                // carrying version 8 is skipped, while one carrying any other version causes a
                // full reload.
                if (not.MapVersion == sourceMapOwner.MapVersion)
                {
                    return;
                }

                await RefreshAllMapsForOwner(sourceMapOwner.Id);
            }
            catch (Exception)
            {
                // A failed lookup or reload leaves the cache as it is; a later notification or
                // call can load the owner's maps again.
            }
            finally
            {
                mapDataSemaphore.Release();
            }
        }

        /// <summary>
        /// Must be called with the semaphore held. It finds an owner by id and loads the owner and
        /// all its maps on a miss. It returns the cached object itself, so callers can update its
        /// MapVersion.
        /// </summary>
        private async Task<MapOwnerDataContract> GetCachedOwner(int ownerId)
        {
            if (!mapOwners.Any(o => o.Id == ownerId))
            {
                var mapOwner = await RelationalMappingFacade.Instance.GetOwnerById(ownerId);
                mapOwners.Add(mapOwner);

                await RefreshAllMapsForOwner(mapOwner.Id);
            }

            var addedOwner = mapOwners.Single(o => o.Id == ownerId);
            return addedOwner;
        }

        private async Task RefreshAllMapsForOwner(int ownerId)
        {
            // Precondition: the owner is already in mapOwners; otherwise Single throws before the
            // service is called.
            var cachedOwner = mapOwners.Single(o => o.Id == ownerId);

            var serviceResult = await RelationalMappingFacade.Instance.GetMapsByOwner(ownerId);

            cachedOwner.MapVersion = serviceResult.MapOwner.MapVersion;

            // All of the owner's maps are dropped and replaced, so maps deleted on the service
            // disappear here too.
            maps.RemoveAll(m => m.Owner.Id == ownerId);
            maps.AddRange(serviceResult.Maps.Select(m => Clone(m, cachedOwner)));
        }

        /// <summary>
        /// Copies only Id, Name and MapVersion into a new object, detaching it from the cache.
        /// </summary>
        private MapOwnerDataContract Clone(MapOwnerDataContract sourceOwner)
        {
            return new MapOwnerDataContract
            {
                Id = sourceOwner.Id,
                Name = sourceOwner.Name,
                MapVersion = sourceOwner.MapVersion,
            };
        }

        /// <summary>
        /// Maps get the passed owner instead of a copy of sourceMap.Owner. Cached maps therefore
        /// share the one cached owner, and returned maps share the one returned clone.
        /// </summary>
        private RelationalMapDataContract Clone(RelationalMapDataContract sourceMap, MapOwnerDataContract owner)
        {
            return new RelationalMapDataContract
            {
                Id = sourceMap.Id,
                AscomId = sourceMap.AscomId,
                RemoteId = sourceMap.RemoteId,
                Kind = sourceMap.Kind,
                Owner = owner,
                Organization = Clone(sourceMap.Organization)
            };
        }

        /// <summary>
        /// The organization is copied as well, so no returned map shares it with the cache.
        /// </summary>
        private OrganizationDataContract Clone(OrganizationDataContract sourceOrg)
        {
            return new OrganizationDataContract
            {
                Id = sourceOrg.Id,
                Name = sourceOrg.Name
            };
        }
    }
}
