/*
 * Reads and writes relational maps and their map owners through Entity Framework. Every public
 * method opens its own Context from the stored connection string and disposes it before returning.
 * Owners are looked up, created or deleted by id or name. Maps are queried by owner, kind,
 * organization, remote id or local id, and turned into data contracts by MapOwnersConverter and
 * RelationalMapsConverter. Whenever an add or delete touches at least one of an owner's maps,
 * UpdateOwnerVersion gives that owner a new random MapVersion, so callers can tell that the
 * owner's map set changed. Adding or deleting maps can also flag an integration as having pending
 * changes.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.Entity;
using System.Globalization;
using System.Linq;
using Ascom.Unite.Services.Data.Converters;
using Ascom.Unite.Services.Exceptions;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;

#pragma warning disable CA1062 // Validate arguments of public methods
namespace Ascom.Unite.Services.Data.Repositories
{
    /// <summary>
    /// Each method builds its Context from connectionString, which the base Repository receives
    /// through the constructor chain.
    /// </summary>
    public class RelationalMappingRepository : Repository
    {
        /// <summary>
        /// Upper bound applied by LimitBatchCount and exposed through MaxBatchCount; set once at
        /// construction.
        /// </summary>
        private readonly int maxBatchCount;
        /// <summary>
        /// Reads the connection string named "Context" from the application configuration and uses
        /// a batch limit of 100. Indexing ConnectionStrings with a missing name yields null, so
        /// construction then fails with a NullReferenceException.
        /// </summary>
        public RelationalMappingRepository() : this(ConfigurationManager.ConnectionStrings["Context"].ConnectionString, 100)
        { }

        /// <summary>
        /// Same default batch limit of 100 as the parameterless constructor.
        /// </summary>
        public RelationalMappingRepository(string connectionString) : this(connectionString, 100) { }

        public RelationalMappingRepository(string connectionString, int maxBatchCount) : base(connectionString)
        {
            this.maxBatchCount = maxBatchCount;
        }

        #region OWNERS

        public int MaxBatchCount => maxBatchCount;

        public virtual IEnumerable<MapOwnerDataContract> GetOwners()
        {
            using (var context = new Context(connectionString))
            {
                // ToList loads every owner first, so the conversion runs in memory rather than
                // being translated into SQL.
                var items = from owner in context.MapOwners.ToList()
                            select MapOwnersConverter.Convert(owner);
                return items.ToList();
            }
        }

        public virtual MapOwnerDataContract GetOwnerById(int ownerId)
        {
            using (var context = new Context(connectionString))
            {
                // First throws InvalidOperationException when no owner has this id, unlike
                // GetOwnerByName, which returns an empty contract.
                var owner = context.MapOwners.First(x => x.Id == ownerId);
                return new MapOwnerDataContract
                {
                    Id = owner.Id,
                    Name = owner.Name,
                    MapVersion = owner.MapVersion
                };
            }
        }

        public virtual MapOwnerDataContract GetOwnerByName(string ownerName)
        {
            using (var context = new Context(connectionString))
            {
                var owner = context.MapOwners.FirstOrDefault(x => x.Name == ownerName);

                // When no owner matches, the result is a contract with default values (Id 0), not
                // null. AddOwner and GetOrAddOwnerByName test Id <= 0 to detect this.
                var item = new MapOwnerDataContract();
                if (owner != null)
                {
                    item.Id = owner.Id;
                    item.Name = owner.Name;
                    item.MapVersion = owner.MapVersion;
                }

                return item;
            }
        }

        public virtual MapOwnerDataContract AddOwner(string ownerName)
        {
            using (var context = new Context(connectionString))
            {
                // The lookup goes through GetOwnerByName, which opens a second context of its own.
                // An existing owner is returned unchanged and nothing is written.
                var mapOwnerDataContract = this.GetOwnerByName(ownerName);
                var mapOwner = new MapOwnerDataContract();

                if (mapOwnerDataContract.Id <= 0)
                {
                    var owner = new MapOwner
                    {
                        Name = ownerName
                    };

                    var addedOwner = context.MapOwners.Add(owner);

                    // The Id generated by the database is read from the tracked entity only after
                    // SaveChanges reports written rows. Otherwise the caller gets an empty
                    // contract with Id 0.
                    if (context.SaveChanges() > 0)
                    {
                        mapOwner.Id = addedOwner.Id;
                        mapOwner.Name = addedOwner.Name;
                        mapOwner.MapVersion = addedOwner.MapVersion;
                    }
                }
                else
                {
                    mapOwner = mapOwnerDataContract;
                }

                return mapOwner;
            }
        }

        public virtual void DeleteOwner(int ownerId)
        {
            using (var context = new Context(connectionString))
            {
                // Single throws unless exactly one owner has this id. Marking the entry Deleted
                // makes the following SaveChanges issue the delete.
                var owner = context.MapOwners.Single(item => item.Id == ownerId);
                context.Entry(owner).State = System.Data.Entity.EntityState.Deleted;

                context.SaveChanges();
            }
        }
        #endregion

        #region MAPS
        /// <summary>
        /// Returns every map of the given kind that belongs to the owner. When the owner does not
        /// exist, MapOwnersConverter receives null.
        /// </summary>
        public virtual MapResultDataContract GetMapsByKind(int ownerId, MapKind kind, int index, int batchCount)
        {
            using (var context = new Context(connectionString))
            {
                var owner = context.MapOwners.FirstOrDefault(x => x.Id == ownerId);
                // Eager loading of Organization and Owner lets the converter read them after the
                // context is disposed. The kind is compared by its integer value in the query.
                var maps = context.RelationalMaps
                    .Include(a => a.Organization)
                    .Include(b => b.Owner)
                    .Where(x => (int)x.Kind == (int)kind && x.Owner.Id == ownerId);

                var value = new MapResultDataContract
                {
                    MapOwner = MapOwnersConverter.Convert(owner),
                    Maps = (from mapItem in maps.ToList()
                            select RelationalMapsConverter.Convert(mapItem)).ToList()
                };
                return value;
            }

        }

        public virtual MapResultDataContract GetMapsByKindForOrgs(int ownerId, MapKind kind, IEnumerable<int> orgIds)
        {
            using (var context = new Context(connectionString))
            {
                var owner = context.MapOwners.FirstOrDefault(x => x.Id == ownerId);
                // orgIds.Contains becomes an IN list in SQL; an empty orgIds therefore returns no
                // maps.
                var maps = context.RelationalMaps
                    .Include(a => a.Organization)
                    .Include(b => b.Owner)
                    .Where(x => (int)x.Kind == (int)kind && x.Owner.Id == ownerId && orgIds.Contains(x.Organization.Id));

                var value = new MapResultDataContract
                {
                    MapOwner = MapOwnersConverter.Convert(owner),
                    Maps = (from mapItem in maps.ToList()
                            select RelationalMapsConverter.Convert(mapItem)).ToList()
                };
                return value;
            }
        }

        public virtual IEnumerable<RelationalMapDataContract> GetMapsByRemoteId(string remoteId, MapKind kind, int ownerId)
        {
            using (var context = new Context(connectionString))
            {
                // Matches on the remote identifier within one owner and kind. The result is an
                // empty list when nothing matches.
                var maps = context.RelationalMaps
                    .Include(a => a.Organization)
                    .Include(b => b.Owner)
                    .Where(x => (int)x.Kind == (int)kind && x.Owner.Id == ownerId && x.RemoteId == remoteId);
                return (from mapItem in maps.ToList()
                        select RelationalMapsConverter.Convert(mapItem)).ToList();
            }

        }

        public virtual IEnumerable<RelationalMapDataContract> GetMapsByAscomId(string ascomId, MapKind kind, int ownerId)
        {
            using (var context = new Context(connectionString))
            {
                // Same as GetMapsByRemoteId, but matches on AscomId, the local identifier.
                var maps = context.RelationalMaps
                    .Include(a => a.Organization)
                    .Include(b => b.Owner)
                    .Where(x => (int)x.Kind == (int)kind && x.Owner.Id == ownerId && x.AscomId == ascomId);

                return (from mapItem in maps.ToList()
                        select RelationalMapsConverter.Convert(mapItem)).ToList();
            }
        }

        public virtual MapResultDataContract GetMaps(int ownerId, int index, int batchCount)
        {

            using (var context = new Context(connectionString))
            {
                var owner = context.MapOwners.FirstOrDefault(x => x.Id == ownerId);
                // Returns all maps of the owner regardless of kind or organization.
                var maps = context.RelationalMaps
                    .Include(a => a.Organization)
                    .Include(b => b.Owner)
                    .Where(x => x.Owner.Id == ownerId);

                var value = new MapResultDataContract
                {
                    MapOwner = MapOwnersConverter.Convert(owner),
                    Maps = (from mapItem in maps.ToList()
                            select RelationalMapsConverter.Convert(mapItem)).ToList()
                };
                return value;
            }
        }

        public virtual MapResultDataContract AddMaps(IEnumerable<RelationalMapDataContract> mapsToAdd, MapOwnerDataContract mapOwner, int organizationId, int integrationId)
        {

            using (var context = new Context(connectionString))
            {
                // Single throws if the owner or the organization does not exist, before anything
                // is added.
                var owner = context.MapOwners.Single(a => a.Id == mapOwner.Id);
                var org = context.Organizations.Single(a => a.Id == organizationId);

                var modelObjects = new List<RelationalMap>();

                // The owner's existing maps for this organization are loaded once, and the
                // duplicate check runs in memory. Maps added in this call are not put into
                // currentMaps, so two identical entries in mapsToAdd are both inserted.
                var currentMaps = context.RelationalMaps.Where(a => a.Owner.Id == owner.Id && a.Organization.Id == organizationId).ToList();

                foreach (var mapToAdd in mapsToAdd)
                {
                    if (!CheckIfSameMapExist(currentMaps, mapToAdd, organizationId, mapOwner.Id))
                    {
                        var rmap = new RelationalMap
                        {
                            Owner = owner,
                            Organization = org
                        };
                        // The remaining fields are filled from the contract after Owner and
                        // Organization are set on the new entity.
                        RelationalMapsConverter.Populate(rmap, mapToAdd);

                        var addedMap = context.RelationalMaps.Add(rmap);
                        modelObjects.Add(addedMap);
                    }
                }

                if (modelObjects.Any())
                {
                    // UpdateOwnerVersion calls SaveChanges, so the new maps and the new version
                    // are written together there. The integration flag below is written by a
                    // second SaveChanges.
                    UpdateOwnerVersion(context, owner);
                }

                // The integration is flagged even when every map was a duplicate and nothing was
                // added; an integrationId of 0 or less skips this.
                if (integrationId > 0)
                {
                    var module = context.Integrations.Single(i => i.Id == integrationId);
                    module.HasPendingChanges = true;
                }

                context.SaveChanges();
                // Maps holds only the newly inserted entities, whose ids were filled in by the
                // earlier save.
                return new MapResultDataContract
                {
                    MapOwner = MapOwnersConverter.Convert(owner),
                    Maps = (from item in modelObjects.ToList()
                            select RelationalMapsConverter.Convert(item)).ToList()
                };
            }
        }

        /// <summary>
        /// Searches across all owners, which is why MapOwner is left null in the result.
        /// </summary>
        public virtual MapResultDataContract GetMapsByKind(MapKind kind, int index, int batchCount)
        {

            using (var context = new Context(connectionString))
            {
                var maps = context.RelationalMaps
                    .Include(a => a.Organization)
                    .Include(b => b.Owner)
                    .Where(x => (int)x.Kind == (int)kind);

                return new MapResultDataContract
                {
                    MapOwner = null,
                    Maps = (from mapItem in maps.ToList()
                            select RelationalMapsConverter.Convert(mapItem)).ToList()
                };
            }
        }

        public virtual MapResultDataContract DeleteMaps(IEnumerable<int> mapIdList, MapOwnerDataContract mapOwner, int integrationId)
        {

            using (var context = new Context(connectionString))
            {
                var owner = context.MapOwners.Single(a => a.Id == mapOwner.Id);

                var modelObjects = new List<RelationalMap>();

                foreach (var deleteItem in mapIdList)
                {
                    // Each id is queried separately and must also belong to this owner. Ids that
                    // are absent or owned by another owner are skipped silently.
                    var map = context.RelationalMaps.FirstOrDefault(item => item.Id == deleteItem && item.Owner.Id == mapOwner.Id);
                    if (map != null)
                    {
                        context.Entry(map).State = System.Data.Entity.EntityState.Deleted;
                        modelObjects.Add(map);
                    }
                }

                // When nothing matched, nothing is saved, the version stays the same and the
                // integration is not flagged. This differs from AddMaps, which sets the flag
                // regardless.
                if (modelObjects.Any())
                {
                    if (integrationId > 0)
                    {
                        var module = context.Integrations.Single(i => i.Id == integrationId);
                        module.HasPendingChanges = true;
                    }

                    // This save commits the deletions and the integration flag; UpdateOwnerVersion
                    // then writes the new version in a second save.
                    context.SaveChanges();
                    UpdateOwnerVersion(context, owner);
                }

                // The returned maps carry the values of the deleted rows as they were loaded.
                return new MapResultDataContract
                {
                    MapOwner = MapOwnersConverter.Convert(owner),
                    Maps = (from item in modelObjects.ToList()
                            select RelationalMapsConverter.Convert(item)).ToList()
                };
            }
        }

        public virtual MapResultDataContract DeleteOwnedMapsByOrg(int orgId, MapOwnerDataContract mapOwner, bool keepThisOrgMaps)
        {
            using (var context = new Context(connectionString))
            {
                var owner = context.MapOwners.Single(a => a.Id == mapOwner.Id);


                var modelObjects = new List<RelationalMap>();
                // Loads every map of this owner for the organization, of any kind.
                var mapsToDelete = context.RelationalMaps.Where(a => a.Organization.Id == orgId && a.Owner.Id == mapOwner.Id).ToList();
                // With keepThisOrgMaps, the Org-kind map whose AscomId is the organization id in
                // invariant text survives. For example, orgId 42 keeps the Org map with AscomId
                // "42" and deletes the rest.
                if (keepThisOrgMaps)
                {
                    var orgString = orgId.ToString(CultureInfo.InvariantCulture);
                    mapsToDelete.RemoveAll(a => a.Kind == MapKind.Org && a.AscomId.Equals(orgString));
                }

                foreach (var map in mapsToDelete)
                {
                    if (map != null)
                    {
                        context.Entry(map).State = System.Data.Entity.EntityState.Deleted;
                        modelObjects.Add(map);
                    }
                }

                if (modelObjects.Any())
                {
                    context.SaveChanges();
                    UpdateOwnerVersion(context, owner);
                }

                return new MapResultDataContract
                {
                    MapOwner = MapOwnersConverter.Convert(owner),
                    Maps = (from item in modelObjects.ToList()
                            select RelationalMapsConverter.Convert(item)).ToList()
                };
            }
        }

        public virtual MapOwnerDataContract DeleteMapsByAscomIdAndKind(string ascomId, MapKind kind, MapOwnerDataContract mapOwner)
        {
            using (var context = new Context(connectionString))
            {
                var owner = context.MapOwners.Single(a => a.Id == mapOwner.Id);

                var modelObjects = new List<RelationalMap>();
                // Only Owner is included; Organization is not loaded, since only the owner is
                // returned.
                var maps = (from map in context.RelationalMaps.Where(a => a.AscomId == ascomId && (int)a.Kind == (int)kind && a.Owner.Id == owner.Id).Include(a => a.Owner).ToList()
                            select map).ToList();

                foreach (var map in maps)
                {
                    if (map != null)
                    {
                        context.Entry(map).State = System.Data.Entity.EntityState.Deleted;
                        modelObjects.Add(map);
                    }
                }

                if (modelObjects.Any())
                {
                    // The deleted entries are already tracked, so the SaveChanges inside
                    // UpdateOwnerVersion writes them along with the new version. The following
                    // SaveChanges then has nothing left to write.
                    UpdateOwnerVersion(context, owner);
                    context.SaveChanges();
                }

                // Returns the owner with its new MapVersion, or unchanged when no map matched.
                return MapOwnersConverter.Convert(owner);

            }
        }

        public virtual MapOwnerDataContract DeleteMapsByRemoteIdAndKind(string remoteId, MapKind kind, MapOwnerDataContract mapOwner)
        {
            using (var context = new Context(connectionString))
            {
                var owner = context.MapOwners.Single(a => a.Id == mapOwner.Id);
                var modelObjects = new List<RelationalMap>();
                // Mirrors DeleteMapsByAscomIdAndKind but selects maps by RemoteId.
                var maps = (from map in context.RelationalMaps.Where(a => a.RemoteId == remoteId && (int)a.Kind == (int)kind && a.Owner.Id == owner.Id).Include(a => a.Owner).ToList()
                            select map).ToList();

                foreach (var map in maps)
                {
                    if (map != null)
                    {
                        context.Entry(map).State = System.Data.Entity.EntityState.Deleted;
                        modelObjects.Add(map);
                    }
                }

                if (modelObjects.Any())
                {
                    UpdateOwnerVersion(context, owner);
                    context.SaveChanges();
                }

                return MapOwnersConverter.Convert(owner);
            }
        }

        public virtual void AssertIsMapped(int id, MapKind mapKind)
        {
            using (var context = new Context(connectionString))
            {
                // AscomId is stored as text, so the numeric id is formatted with invariant culture
                // to match. The check spans all owners.
                var ascomId = id.ToString(CultureInfo.InvariantCulture);
                if (context.RelationalMaps.Where(x => x.AscomId == ascomId && (int)x.Kind == (int)mapKind).Any())
                {
                    // With a single enum value, string.Join yields just the kind's name, which is
                    // inserted into the message.
                    throw new IsMappedException(string.Format(CultureInfo.InvariantCulture, "The operation cannot be performed since the {0} is currently mapped.", string.Join(", ", mapKind)));
                }
            }
        }

        /// <summary>
        /// Maps each of the three known integration kinds to a fixed owner name; any other kind
        /// yields an empty name. This overload only looks the owner up, so a missing owner comes
        /// back as a contract with Id 0.
        /// </summary>
        public virtual MapOwnerDataContract GetNurseCallMapOwner(IntegrationKindDataContract integrationKind)
        {
            string owner;
            switch (integrationKind)
            {
                case IntegrationKindDataContract.Telligence:
                    owner = "TELLIGENCE";
                    break;
                case IntegrationKindDataContract.Telecare:
                    owner = "TELECAREINTEGRATED";
                    break;
                case IntegrationKindDataContract.EzCare:
                    owner = "EZCARE";
                    break;
                default:
                    owner = string.Empty;
                    break;
            }

            return GetOwnerByName(owner);
        }

        /// <summary>
        /// Unlike the overload above, this one creates the owner when it is missing. For an unknown
        /// module kind it returns null, because GetOrAddOwnerByName skips empty names.
        /// </summary>
        public virtual MapOwnerDataContract GetNurseCallMapOwner(ModuleDataContract sourceModule)
        {
            string owner;
            switch (sourceModule.Kind)
            {
                case ModuleTypeDataContract.TelligenceConnect:
                    owner = "TELLIGENCE";
                    break;
                case ModuleTypeDataContract.SourceTelecareIntegrated:
                    owner = "TELECAREINTEGRATED";
                    break;
                case ModuleTypeDataContract.EzCare:
                    owner = "EZCARE";
                    break;
                default:
                    owner = string.Empty;
                    break;
            }

            return GetOrAddOwnerByName(owner);
        }

        private MapOwnerDataContract GetOrAddOwnerByName(string ownerName)
        {
            MapOwnerDataContract item = null;
            // An empty name returns null without touching the database; Id <= 0 from
            // GetOwnerByName marks an owner that must be added.
            if (ownerName.Length > 0)
            {
                item = GetOwnerByName(ownerName);

                if (item == null || item.Id <= 0)
                {
                    item = AddOwner(ownerName);
                }
            }

            return item;
        }

        private static void UpdateOwnerVersion(Context context, MapOwner owner)
        {
            // SaveChanges commits everything pending in the context, not only the version, so the
            // order of this call relative to other saves decides what is written together.
            owner.MapVersion = Guid.NewGuid();
            context.SaveChanges();
        }

        private int LimitBatchCount(int batchCount)
        {
            // Returns the smaller of the configured maximum and the request. With a maximum of
            // 100, a request for 250 gives 100, and a request for 20 gives 20.
            return Math.Min(this.maxBatchCount, batchCount);
        }

        private bool CheckIfSameMapExist(IEnumerable<RelationalMap> currentMaps, RelationalMapDataContract map, int organizationId, int mapOwnerId)
        {
            // Location maps, apart from AscomId "50000001", count as duplicates on AscomId alone;
            // all other maps also need the same RemoteId. For example, if a Location map with
            // AscomId "7" and RemoteId "3" exists, a new one with RemoteId "9" is skipped, while
            // for another kind it would be added.
            if (map.Kind == MapKind.Location && map.AscomId != "50000001")
            {
                return currentMaps.Any(a => a.AscomId == map.AscomId && a.Kind == map.Kind && a.Organization.Id == organizationId && a.Owner.Id == mapOwnerId);
            }
            else
            {
                return currentMaps.Any(a => a.AscomId == map.AscomId && a.RemoteId == map.RemoteId && a.Kind == map.Kind && a.Organization.Id == organizationId && a.Owner.Id == mapOwnerId);
            }
        }

        /// <summary>
        /// Gets a list of Location Maps based on LocationMaps Ids (maps.Id)
        /// </summary>
        /// <param name="locationMaps">Collection of locations maps</param>
        /// <returns>List of Location Maps for the Modules</returns>
        public IEnumerable<Ascom.Unite.Modules.Services.DataContracts.LocationMapDataContract> GetLocationMaps(IEnumerable<RelationalMapDataContract> locationMaps)
        {
            using (var context = new Context(connectionString))
            {
                // Loads every SourceLocation into the context before the projection runs.
                context.SourceLocations.ToList();
                // ToList forces the projection while the context is open. A lazy Select would run
                // after disposal and fail on the SourceLocations query.
                var modules = locationMaps.Select(a =>
                {
                    // RemoteId and AscomId must parse as integers, or int.Parse throws
                    // FormatException. RemoteId is the SourceLocation id, and Single throws if no
                    // source location has it.
                    var remoteId = int.Parse(a.RemoteId);
                    return new Ascom.Unite.Modules.Services.DataContracts.LocationMapDataContract
                    {
                        UniteId = int.Parse(a.AscomId),
                        ExternalId = context.SourceLocations.Single(b => b.Id == remoteId).SourceId,
                        Id = a.Id
                    };
                }).ToList();

                return modules;
            }
        }

        #endregion
    }
}
#pragma warning restore CA1062 // Validate arguments of public methods
