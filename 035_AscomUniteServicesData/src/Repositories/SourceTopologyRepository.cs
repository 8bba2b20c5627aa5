/*
 * Reads and writes one module's source topology through Entity Framework: events, roles, needs,
 * related devices, locations, organizations and hosts. Each public method opens its own Context
 * from the connection string, does one unit of work and disposes the context, so no entity or
 * change tracking is shared between calls. Rows are found either by their database Id or by the
 * pair of module Id and SourceId that the module contracts carry as their Id. Incoming module
 * contracts go through two steps: first through the module-side converter, then onto the entity
 * through this library's Populate. Entities go back out through Convert. Paged reads cap the
 * requested size through LimitBatchCount, and they report the next start index and the total row
 * count.
 */
using Ascom.Unite.Services.Data.Converters;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.UtilityLibrary.Extensions;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using SourceRoleDataContract = Ascom.Unite.Services.DataContracts.SourceRoleDataContract;

namespace Ascom.Unite.Services.Data.Repositories
{
    /// <summary>
    /// Every public member is virtual, so a subclass can replace any single operation. Instances
    /// hold no state besides the connection string and the batch cap, and each call builds and
    /// disposes its own Context.
    /// </summary>
    public class SourceTopologyRepository : Repository
    {
        /// <summary>
        /// Upper bound for the page size of every paged read. It is set only by the constructors
        /// and defaults to 1000. It is not validated, so a cap of 0 makes every page empty.
        /// </summary>
        private readonly int maxBatchCount;

        /// <summary>
        /// Reads the connection string named "Context" from the application configuration. If that
        /// entry is absent, the ConnectionStrings indexer returns null, and reading
        /// ConnectionString throws before any repository exists.
        /// </summary>
        public SourceTopologyRepository() : this(ConfigurationManager.ConnectionStrings["Context"].ConnectionString, 1000)
        {
        }

        public SourceTopologyRepository(string connectionString) : this(connectionString, 1000)
        {
        }

        /// <summary>
        /// The cap is stored as given, with no range check. Both shorter constructors pass 1000.
        /// </summary>
        public SourceTopologyRepository(string connectionString, int maxBatchCount) : base(connectionString)
        {
            this.maxBatchCount = maxBatchCount;
        }

        public int MaxBatchCount => maxBatchCount;

        /// <summary>
        /// This is an iterator method, so the Context is created only when the caller starts
        /// enumerating. It stays open until enumeration ends or the enumerator is disposed. Every
        /// event of every module is loaded with its Module, and the filter by site is applied in
        /// memory rather than in SQL.
        /// </summary>
        public virtual IEnumerable<SourceEventDataContract> GetSourceEvents(int siteId)
        {
            using var context = new Context(connectionString);
            var notificationScenariosCollection = context.SourceEvents.Include(sn => sn.Module).ToList();
            foreach (var notificationScenario in notificationScenariosCollection)
            {
                // The site comparison runs on loaded entities, so the cost grows with all events
                // in the database, not with the site's share.
                if (notificationScenario.Module.Site.Id == siteId)
                {
                    yield return SourceEventConverter.Convert(notificationScenario);
                }
            }
        }

        /// <summary>
        /// Returns one page of a module's events, ordered by database Id. For example, with 2300
        /// rows, index 0 and batch 1500: the cap gives 1000, so the page holds 1000 rows, Index is
        /// 1000 and TotalCount is 2300. The call with index 2000 returns 300 rows, and its Index of
        /// 2300 equals TotalCount.
        /// </summary>
        public virtual SourceEventResultDataContract GetSourceEvents(int moduleId, int index, int batchCount)
        {
            var limitedBatchCount = LimitBatchCount(batchCount);

            using var context = new Context(connectionString);
            // Single throws InvalidOperationException when moduleId does not exist, so an unknown
            // module fails instead of giving an empty page.
            var module = context.Modules.Single(a => a.Id == moduleId);
            var queryableSourceEvents = context.SourceEvents.Where(sourceEvents => sourceEvents.Module.Id == moduleId);
            // LINQ to Entities accepts Skip only on sorted input, which is why the OrderBy is
            // needed. Ordering by Id also keeps pages stable between calls.
            var sourceEventDataModels = queryableSourceEvents.OrderBy(item => item.Id).Skip(index).Take(limitedBatchCount);
            (from item in sourceEventDataModels.ToList() select item.Module = module).ToList();

            // The page query runs once in the statement above, to set Module on the loaded
            // entities. Because the context tracks them, the Result query below returns those same
            // instances with Module set. Count, TotalCount and Result each run their own database
            // query.
            var result = new SourceEventResultDataContract
            {
                Index = index + sourceEventDataModels.Count(),
                TotalCount = queryableSourceEvents.Count(),
                BatchCount = limitedBatchCount,
                Result = sourceEventDataModels.ToList().Select(item => SourceEventConverter.Convert(item)).ToList()
            };

            return result;
        }

        /// <summary>
        /// Deletes by database Id. Single throws if the row is missing, so the delete is never a
        /// silent no-op. Marking the entry Deleted removes the row at SaveChanges.
        /// </summary>
        public virtual void DeleteSourceEvent(int id)
        {
            using var context = new Context(connectionString);
            var item = context.SourceEvents.Single(item => item.Id == id);
            context.Entry(item).State = EntityState.Deleted;
            context.SaveChanges();
        }

        /// <summary>
        /// Works like DeleteSourceEvent, but on the role table. A missing Id throws from Single.
        /// </summary>
        public virtual void DeleteSourceRole(int id)
        {
            using var context = new Context(connectionString);
            var item = context.SourceRoles.Single(item => item.Id == id);
            context.Entry(item).State = EntityState.Deleted;
            context.SaveChanges();
        }

        /// <summary>
        /// Works like DeleteSourceEvent, but on the need table. A missing Id throws from Single.
        /// </summary>
        public virtual void DeleteSourceNeed(int id)
        {
            using var context = new Context(connectionString);
            var item = context.SourceNeeds.Single(item => item.Id == id);
            context.Entry(item).State = EntityState.Deleted;
            context.SaveChanges();
        }

        /// <summary>
        /// Works like DeleteSourceEvent, but on the related-device table. A missing Id throws from
        /// Single.
        /// </summary>
        public virtual void DeleteRelatedDevice(int id)
        {
            using var context = new Context(connectionString);
            var item = context.RelatedDevices.Single(item => item.Id == id);
            context.Entry(item).State = EntityState.Deleted;
            context.SaveChanges();
        }

        /// <summary>
        /// Marks each event of the module as Deleted and commits all of them in one SaveChanges,
        /// which Entity Framework runs as one transaction. A module with no events, or an unknown
        /// module Id, makes this a no-op.
        /// </summary>
        public virtual void DeleteAllSourceEvents(int moduleId)
        {
            using var context = new Context(connectionString);
            foreach (var item in context.SourceEvents.Where(item => item.Module.Id == moduleId))
            {
                context.Entry(item).State = EntityState.Deleted;
            }
            context.SaveChanges();
        }

        /// <summary>
        /// Builds a new event entity for an existing module. The module contract is first turned
        /// into a service contract, then copied onto the entity. The returned contract is converted
        /// after SaveChanges, so it carries the database-generated Id.
        /// </summary>
        public virtual SourceEventDataContract AddSourceEvent(Ascom.Unite.Modules.Services.DataContracts.SourceEventModuleDataContract sourceEvent, ModuleDataContract module)
        {
            using var context = new Context(connectionString);
            var sourceEventItem = new Models.SourceEvent();
            // The module must exist. Single throws before anything is added to the context.
            sourceEventItem.Module = context.Modules.Single(a => a.Id == module.Id);
            SourceEventConverter.Populate(sourceEventItem, Modules.Services.Converters.SourceEventConverter.Convert(sourceEvent));
            context.SourceEvents.Add(sourceEventItem);
            context.SaveChanges();

            return SourceEventConverter.Convert(sourceEventItem);
        }

        /// <summary>
        /// Creates the role, then links it to organizations of the same module. The first
        /// SaveChanges commits the role row. The organization links are committed by the second
        /// SaveChanges, as a separate save.
        /// </summary>
        public virtual SourceRoleDataContract AddSourceRole(Ascom.Unite.Modules.Services.DataContracts.SourceRoleModuleDataContract sourceRole, ModuleDataContract module)
        {
            using var context = new Context(connectionString);
            var sourceRoleItem = new Models.SourceRole();
            sourceRoleItem.Module = context.Modules.Single(a => a.Id == module.Id);
            SourceRoleConverter.Populate(sourceRoleItem, Modules.Services.Converters.SourceRoleConverter.Convert(sourceRole));
            context.SourceRoles.Add(sourceRoleItem);
            context.SaveChanges();

            var orgIds = sourceRole.OrgId;
            // A null or empty OrgId links the role to every organization in the module. For
            // example, if the module has organizations with SourceIds 10, 11 and 12 and OrgId is
            // empty, the role is added to all three.
            if (orgIds.IsNullOrEmpty()) orgIds = context.SourceOrganizations.Where(o => o.Module.Id == module.Id).Select(o => o.SourceId).ToArray();
            foreach (int orgId in orgIds)
            {
                // Each organization id must match exactly one organization in this module. An
                // unknown id gives null from SingleOrDefault and is skipped.
                context.SourceOrganizations.SingleOrDefault(o => o.SourceId == orgId && o.Module.Id == module.Id)?.Roles.Add(sourceRoleItem);
            }
            // Persists the links added through each organization's Roles collection.
            context.SaveChanges();

            return SourceRoleConverter.Convert(sourceRoleItem);
        }

        /// <summary>
        /// Same flow as AddSourceRole, except that the new need is added to each matched
        /// organization's Needs collection. A null or empty OrgId again means every organization of
        /// the module, and unknown organization ids are skipped through SingleOrDefault.
        /// </summary>
        public virtual SourceNeedDataContract AddSourceNeed(Ascom.Unite.Modules.Services.DataContracts.SourceNeedModuleDataContract sourceNeed, ModuleDataContract module)
        {
            using var context = new Context(connectionString);
            var sourceNeedItem = new Models.SourceNeed();
            sourceNeedItem.Module = context.Modules.Single(a => a.Id == module.Id);
            SourceNeedConverter.Populate(sourceNeedItem, Modules.Services.Converters.SourceNeedConverter.Convert(sourceNeed));
            context.SourceNeeds.Add(sourceNeedItem);
            context.SaveChanges();

            // The organization ids come from the module contract, not from the converted service
            // contract.
            var orgIds = sourceNeed.OrgId;
            if (orgIds.IsNullOrEmpty()) orgIds = context.SourceOrganizations.Where(o => o.Module.Id == module.Id).Select(o => o.SourceId).ToArray();
            foreach (int orgId in orgIds)
            {
                context.SourceOrganizations.SingleOrDefault(o => o.SourceId == orgId && o.Module.Id == module.Id)?.Needs.Add(sourceNeedItem);
            }
            context.SaveChanges();

            return SourceNeedConverter.Convert(sourceNeedItem);
        }

        /// <summary>
        /// Takes a service contract that names its own module. Here Module is assigned after
        /// Populate, from sourceNeed.Module.Id, so sourceNeed.Module must not be null. No
        /// organization links are made in this method.
        /// </summary>
        public virtual SourceNeedDataContract AddSourceNeed(SourceNeedDataContract sourceNeed)
        {
            using var context = new Context(connectionString);
            var sourceNeedItem = new SourceNeed();
            SourceNeedConverter.Populate(sourceNeedItem, sourceNeed);
            sourceNeedItem.Module = context.Modules.Single(m => m.Id == sourceNeed.Module.Id);
            context.SourceNeeds.Add(sourceNeedItem);
            context.SaveChanges();
            return SourceNeedConverter.Convert(sourceNeedItem);
        }

        /// <summary>
        /// Creates the device, then links covering locations and sets the main location. All
        /// location lookups are by SourceId within the given module. The device row is committed
        /// first, and the links are committed by the last SaveChanges.
        /// </summary>
        public virtual RelatedDeviceDataContract AddRelatedDevice(Ascom.Unite.Modules.Services.DataContracts.RelatedDeviceModuleDataContract relatedDevice, ModuleDataContract module)
        {
            using var context = new Context(connectionString);
            var relatedDeviceItem = new RelatedDevice();
            relatedDeviceItem.Module = context.Modules.Single(a => a.Id == module.Id);
            RelatedDeviceConverter.Populate(relatedDeviceItem, Modules.Services.Converters.RelatedDeviceConverter.Convert(relatedDevice));
            context.RelatedDevices.Add(relatedDeviceItem);
            context.SaveChanges();
            // Each covering location id is looked up in this module. An unknown id makes
            // SingleOrDefault return null and is skipped.
            if (relatedDevice.CoveringLocIds != null)
            {
                foreach (int locId in relatedDevice.CoveringLocIds)
                {
                    context.SourceLocations.SingleOrDefault(o => o.SourceId == locId && o.Module.Id == module.Id)?.RelatedDevices.Add(relatedDeviceItem);
                }
            }
            // When LocId matches no location in the module, SourceLocation ends up null. If two
            // locations in the module share that SourceId, SingleOrDefault throws.
            relatedDeviceItem.SourceLocation = context.SourceLocations.SingleOrDefault(o => o.SourceId == relatedDevice.LocId && o.Module.Id == module.Id);
            context.SaveChanges();

            return RelatedDeviceConverter.Convert(relatedDeviceItem);
        }

        /// <summary>
        /// Looks up the module once and shares that entity across all new events. All events are
        /// inserted by a single SaveChanges, so they are stored together or not at all. An empty
        /// sequence still requires the module to exist.
        /// </summary>
        public virtual void AddSourceEvents(IEnumerable<Ascom.Unite.Modules.Services.DataContracts.SourceEventModuleDataContract> sourceEvents, ModuleDataContract module)
        {
            using var context = new Context(connectionString);
            var moduleItem = context.Modules.Single(a => a.Id == module.Id);
            foreach (var sourceEvent in sourceEvents)
            {
                var sourceEventItem = new SourceEvent();
                sourceEventItem.Module = moduleItem;
                SourceEventConverter.Populate(sourceEventItem, Modules.Services.Converters.SourceEventConverter.Convert(sourceEvent));
                context.SourceEvents.Add(sourceEventItem);
            }
            context.SaveChanges();
        }

        /// <summary>
        /// The Id of the incoming contract is matched against SourceId within the module, not
        /// against the database Id. Single throws when no row matches or when several match.
        /// Populate then overwrites the tracked entity, and SaveChanges writes the changed columns.
        /// </summary>
        public virtual SourceEventDataContract UpdateSourceEventByModuleSourceId(Ascom.Unite.Modules.Services.DataContracts.SourceEventModuleDataContract sourceEvent, ModuleDataContract module)
        {
            using var context = new Context(connectionString);
            var sourceEventItem = context.SourceEvents.Single(item => item.Module.Id == module.Id && item.SourceId == sourceEvent.Id);
            var updatedSourceEvent = Modules.Services.Converters.SourceEventConverter.Convert(sourceEvent);
            SourceEventConverter.Populate(sourceEventItem, updatedSourceEvent);
            context.SaveChanges();

            return SourceEventConverter.Convert(sourceEventItem);
        }

        /// <summary>
        /// Replaces the role's fields and its organization links. For example, a role linked to
        /// organizations 10 and 11 that is updated with OrgId [12] has no links after the first
        /// save, and only 12 after the second. An empty OrgId relinks it to every organization of
        /// the module.
        /// </summary>
        public virtual SourceRoleDataContract UpdateSourceRoleByModuleSourceId(Ascom.Unite.Modules.Services.DataContracts.SourceRoleModuleDataContract sourceRole, ModuleDataContract module)
        {
            using var context = new Context(connectionString);
            var sourceRoleModel = context.SourceRoles.Single(item => item.Module.Id == module.Id && item.SourceId == sourceRole.Id);
            var sourceRoleDataContract = Modules.Services.Converters.SourceRoleConverter.Convert(sourceRole);
            // Clearing before Populate makes the new organization set replace the old links
            // instead of adding to them.
            sourceRoleModel.Organizations.Clear();
            SourceRoleConverter.Populate(sourceRoleModel, sourceRoleDataContract);
            context.SaveChanges();

            var orgIds = sourceRole.OrgId;
            if (orgIds.IsNullOrEmpty()) orgIds = context.SourceOrganizations.Where(o => o.Module.Id == module.Id).Select(o => o.SourceId).ToArray();
            foreach (int orgId in orgIds)
            {
                context.SourceOrganizations.SingleOrDefault(o => o.SourceId == orgId && o.Module.Id == module.Id)?.Roles.Add(sourceRoleModel);
            }
            context.SaveChanges();


            return SourceRoleConverter.Convert(sourceRoleModel);
        }

        /// <summary>
        /// Same replace-and-relink flow as UpdateSourceRoleByModuleSourceId, applied to needs and
        /// each organization's Needs collection.
        /// </summary>
        public virtual SourceNeedDataContract UpdateSourceNeedByModuleSourceId(Ascom.Unite.Modules.Services.DataContracts.SourceNeedModuleDataContract sourceNeed, ModuleDataContract module)
        {
            using var context = new Context(connectionString);
            var sourceNeedModel = context.SourceNeeds.Single(item => item.Module.Id == module.Id && item.SourceId == sourceNeed.Id);
            var sourceNeedDataContract = Modules.Services.Converters.SourceNeedConverter.Convert(sourceNeed);
            // Clearing removes the old links, so that after the relink only the organizations
            // chosen below remain.
            sourceNeedModel.Organizations.Clear();
            SourceNeedConverter.Populate(sourceNeedModel, sourceNeedDataContract);
            context.SaveChanges();

            var orgIds = sourceNeed.OrgId;
            if (orgIds.IsNullOrEmpty()) orgIds = context.SourceOrganizations.Where(o => o.Module.Id == module.Id).Select(o => o.SourceId).ToArray();
            foreach (int orgId in orgIds)
            {
                context.SourceOrganizations.SingleOrDefault(o => o.SourceId == orgId && o.Module.Id == module.Id)?.Needs.Add(sourceNeedModel);
            }
            context.SaveChanges();

            return SourceNeedConverter.Convert(sourceNeedModel);
        }

        /// <summary>
        /// Updates by database Id. Module is included so that its Id can be compared with the
        /// contract's module. The module is loaded and reassigned only when that Id differs.
        /// Organization links are not touched here.
        /// </summary>
        public virtual SourceNeedDataContract UpdateSourceNeed(SourceNeedDataContract sourceNeed)
        {
            using var context = new Context(connectionString);
            var update = context.SourceNeeds.Include(sn => sn.Module).Single(sn => sn.Id == sourceNeed.Id);
            SourceNeedConverter.Populate(update, sourceNeed);
            if (update.Module.Id != sourceNeed.Module.Id)
                update.Module = context.Modules.Single(m => m.Id == sourceNeed.Module.Id);
            context.SaveChanges();
            return SourceNeedConverter.Convert(update);
        }

        /// <summary>
        /// Updates a device found by module and SourceId. Its covering locations are cleared and
        /// then rebuilt from CoveringLocIds, and its main location is set again from LocId. When
        /// CoveringLocIds is null, no locations are re-added after the clear.
        /// </summary>
        public virtual RelatedDeviceDataContract UpdateRelatedDeviceByModuleSourceId(Ascom.Unite.Modules.Services.DataContracts.RelatedDeviceModuleDataContract relatedDevice, ModuleDataContract module)
        {
            using var context = new Context(connectionString);
            var relatedDeviceModel = context.RelatedDevices.Single(item => item.Module.Id == module.Id && item.SourceId == relatedDevice.Id);
            var relatedDeviceDataContract = Modules.Services.Converters.RelatedDeviceConverter.Convert(relatedDevice);
            // The clear is done before Populate, so the covering set from the request replaces the
            // stored one.
            relatedDeviceModel.CoveringLocIds.Clear();
            RelatedDeviceConverter.Populate(relatedDeviceModel, relatedDeviceDataContract);
            context.SaveChanges();
            if (relatedDevice.CoveringLocIds != null)
            {
                foreach (int locId in relatedDevice.CoveringLocIds)
                {
                    context.SourceLocations.SingleOrDefault(o => o.SourceId == locId && o.Module.Id == module.Id)?.RelatedDevices.Add(relatedDeviceModel);
                }
                context.SaveChanges();
            }
            // The main location is looked up even when CoveringLocIds is null. An unmatched LocId
            // leaves SourceLocation null.
            relatedDeviceModel.SourceLocation = context.SourceLocations.SingleOrDefault(o => o.SourceId == relatedDevice.LocId && o.Module.Id == module.Id);
            context.SaveChanges();

            return RelatedDeviceConverter.Convert(relatedDeviceModel);
        }

        /// <summary>
        /// Returns null when no role matches. SingleOrDefault still throws if two roles in the
        /// module share the SourceId.
        /// </summary>
        public virtual SourceRoleDataContract GetSourceRoleByModuleSourceId(int sourceId, int moduleId)
        {
            using var context = new Context(connectionString);
            var model = context.SourceRoles.SingleOrDefault(item => item.Module.Id == moduleId && item.SourceId == sourceId);
            return model == null ? null : SourceRoleConverter.Convert(model);
        }

        /// <summary>
        /// An existence check through SingleOrDefault: no match gives false, but duplicate
        /// SourceIds in the module throw instead of giving true.
        /// </summary>
        public virtual bool GetDoesSourceEventExistByModuleSourceId(int sourceId, int moduleId)
        {
            using var context = new Context(connectionString);
            return context.SourceEvents.SingleOrDefault(item => item.Module.Id == moduleId && item.SourceId == sourceId) != null;
        }

        /// <summary>
        /// Same existence check for roles. Duplicates throw.
        /// </summary>
        public virtual bool GetDoesSourceRoleExistByModuleSourceId(int sourceId, int moduleId)
        {
            using var context = new Context(connectionString);
            return context.SourceRoles.SingleOrDefault(item => item.Module.Id == moduleId && item.SourceId == sourceId) != null;
        }

        /// <summary>
        /// Same existence check for needs. Duplicates throw.
        /// </summary>
        public virtual bool GetDoesSourceNeedExistByModuleSourceId(int sourceId, int moduleId)
        {
            using var context = new Context(connectionString);
            return context.SourceNeeds.SingleOrDefault(item => item.Module.Id == moduleId && item.SourceId == sourceId) != null;
        }

        /// <summary>
        /// Same existence check for related devices. Duplicates throw.
        /// </summary>
        public virtual bool GetDoesRelatedDeviceExistByModuleSourceId(int sourceId, int moduleId)
        {
            using var context = new Context(connectionString);
            return context.RelatedDevices.SingleOrDefault(item => item.Module.Id == moduleId && item.SourceId == sourceId) != null;
        }

        /// <summary>
        /// Unlike the role lookup, a missing event throws from Single instead of returning null.
        /// </summary>
        public virtual SourceEventDataContract GetSourceEventByModuleSourceId(int sourceId, int moduleId)
        {
            using var context = new Context(connectionString);
            return SourceEventConverter.Convert(context.SourceEvents.Single(item => item.Module.Id == moduleId && item.SourceId == sourceId));
        }

        /// <summary>
        /// Paged read of a module's locations, ordered by Id. It follows the same Index and
        /// TotalCount rules as the event page, and an unknown module throws from Single.
        /// </summary>
        public virtual SourceLocationResultDataContract GetSourceLocations(int moduleId, int index, int batchCount)
        {
            var limitedBatchCount = LimitBatchCount(batchCount);

            using var context = new Context(connectionString);
            var module = context.Modules.Single(a => a.Id == moduleId);
            var queryableSourceLocations = context.SourceLocations.Where(sourceLocations => sourceLocations.Module.Id == moduleId);
            var sourceLocationDataModels = queryableSourceLocations.OrderBy(item => item.Id).Skip(index).Take(limitedBatchCount);
            (from item in sourceLocationDataModels.ToList() select item.Module = module).ToList();

            var result = new SourceLocationResultDataContract
            {
                Index = index + sourceLocationDataModels.Count(),
                TotalCount = queryableSourceLocations.Count(),
                BatchCount = limitedBatchCount,
                Result = sourceLocationDataModels.ToList().Select(item => SourceLocationConverter.Convert(item)).ToList()
            };

            return result;
        }

        /// <summary>
        /// Deletes one location by database Id. A missing Id throws.
        /// </summary>
        public virtual void DeleteSourceLocation(int id)
        {
            using var context = new Context(connectionString);
            var item = context.SourceLocations.Single(item => item.Id == id);
            context.Entry(item).State = EntityState.Deleted;
            context.SaveChanges();
        }

        /// <summary>
        /// Marks all of the module's locations Deleted and commits them in one SaveChanges. No
        /// matching rows makes this a no-op.
        /// </summary>
        public virtual void DeleteAllSourceLocations(int moduleId)
        {
            using var context = new Context(connectionString);
            foreach (var item in context.SourceLocations.Where(item => item.Module.Id == moduleId))
            {
                context.Entry(item).State = EntityState.Deleted;
            }
            context.SaveChanges();
        }

        /// <summary>
        /// Creates a location in the module and links its events and host by SourceId within the
        /// module. For example, with EventId [1, 2, 9] and module events whose SourceIds are 1 and
        /// 2, two events are linked and 9 is ignored. A null EventId leaves Events as Populate set
        /// it.
        /// </summary>
        public virtual SourceLocationDataContract AddSourceLocation(Ascom.Unite.Modules.Services.DataContracts.SourceLocationModuleDataContract sourceLocation, ModuleDataContract module)
        {
            using var context = new Context(connectionString);
            var sourceLocationItem = new SourceLocation();
            sourceLocationItem.Module = context.Modules.Single(a => a.Id == module.Id);
            SourceLocationConverter.Populate(sourceLocationItem, Modules.Services.Converters.SourceLocationConverter.Convert(sourceLocation));
            if (sourceLocation.EventId != null)
            {
                // Events are matched by source id within this module. The update path further
                // down also filters by module.
                sourceLocationItem.Events = context.SourceEvents.Where(a => sourceLocation.EventId.Contains(a.SourceId) && a.Module.Id == module.Id).ToList();
            }
            // Host is reset first, so a negative HostId or an unmatched HostId leaves the location
            // with no host.
            sourceLocationItem.Host = null;
            // A negative HostId means no host. Zero and positive values are looked up.
            if (sourceLocation.HostId >= 0)
            {
                sourceLocationItem.Host = context.SourceHosts
                    .SingleOrDefault(item => item.Module.Id == module.Id && item.SourceId == sourceLocation.HostId);
            }
            context.SourceLocations.Add(sourceLocationItem);
            context.SaveChanges();

            return SourceLocationConverter.Convert(sourceLocationItem);
        }

        /// <summary>
        /// Overwrites a location found by module and SourceId. Its event list and host are replaced
        /// from the request: a null EventId leaves no events, and a negative or unmatched HostId
        /// leaves no host.
        /// </summary>
        public virtual SourceLocationDataContract UpdateSourceLocationByModuleSourceId(Ascom.Unite.Modules.Services.DataContracts.SourceLocationModuleDataContract sourceLocation, ModuleDataContract module)
        {
            using var context = new Context(connectionString);
            var sourceLocationItem = context.SourceLocations.Single(item => item.Module.Id == module.Id && item.SourceId == sourceLocation.Id);
            var updatedSourceLocation = Modules.Services.Converters.SourceLocationConverter.Convert(sourceLocation);
            SourceLocationConverter.Populate(sourceLocationItem, updatedSourceLocation);
            sourceLocationItem.Module = context.Modules.Single(a => a.Id == module.Id);
            // Existing event links are cleared first, so the list assigned below replaces them.
            // When EventId is null, the location keeps no events at all.
            sourceLocationItem.Events.Clear();
            if (sourceLocation.EventId != null)
            {
                sourceLocationItem.Events = context.SourceEvents.Where(a => sourceLocation.EventId.Contains(a.SourceId) && a.Module.Id == module.Id).ToList();
            }
            sourceLocationItem.Host = null;
            if (sourceLocation.HostId >= 0)
            {
                sourceLocationItem.Host = context.SourceHosts.SingleOrDefault(item => item.Module.Id == module.Id && item.SourceId == sourceLocation.HostId);
            }
            context.SaveChanges();

            return SourceLocationConverter.Convert(sourceLocationItem);
        }

        /// <summary>
        /// Updates by database Id from a service contract. Module is included because the host
        /// lookup below filters by update.Module.Id. The host is matched by its SourceId within the
        /// location's module. For example, Host { Id 0, SourceId 7 } looks up host SourceId 7,
        /// while a null Host clears it. Events are not touched.
        /// </summary>
        public virtual SourceLocationDataContract UpdateSourceLocation(SourceLocationDataContract sourceLocation)
        {
            using var context = new Context(connectionString);
            var update = context.SourceLocations.Include("Module").Single(item => item.Id == sourceLocation.Id);
            SourceLocationConverter.Populate(update, sourceLocation);
            update.Host = null;
            // Id is checked but SourceId is used for the lookup. A negative Host.Id leaves the
            // location without a host.
            if (sourceLocation.Host != null && sourceLocation.Host.Id >= 0)
            {
                update.Host = context.SourceHosts
                    .SingleOrDefault(item => item.Module.Id == update.Module.Id && item.SourceId == sourceLocation.Host.SourceId);
            }
            context.SaveChanges();

            return SourceLocationConverter.Convert(update);
        }

        /// <summary>
        /// A null-or-not existence check. Duplicate SourceIds in the module throw from
        /// SingleOrDefault.
        /// </summary>
        public virtual bool GetDoesSourceLocationExistByModuleSourceId(int sourceId, int moduleId)
        {
            using var context = new Context(connectionString);
            return context.SourceLocations.SingleOrDefault(item => item.Module.Id == moduleId && item.SourceId == sourceId) != null;
        }

        /// <summary>
        /// Single throws when the location is missing or duplicated in the module.
        /// </summary>
        public virtual SourceLocationDataContract GetSourceLocationByModuleSourceId(int sourceId, int moduleId)
        {
            using var context = new Context(connectionString);
            return SourceLocationConverter.Convert(context.SourceLocations.Single(item => item.Module.Id == moduleId && item.SourceId == sourceId));
        }

        /// <summary>
        /// Includes Module so that the converter can read it. A missing Id throws.
        /// </summary>
        public virtual SourceLocationDataContract GetSourceLocation(int id)
        {
            using var context = new Context(connectionString);
            return SourceLocationConverter.Convert(context.SourceLocations.Include("Module").Single(item => item.Id == id));
        }

        /// <summary>
        /// Loads the listed locations together with their module, site, host and host module, in
        /// one query. An empty or null-free list with no matches returns an empty list. Events are
        /// not loaded, and ConvertWithoutEvents leaves them out.
        /// </summary>
        public virtual IEnumerable<SourceLocationDataContract> GetSourceLocations(params int[] ids)
        {
            using var context = new Context(connectionString);
            return context.SourceLocations.Where(a => ids.Contains(a.Id))
            .Include(a => a.Module)
            .Include(a => a.Module.Site)
            .Include(a => a.Host)
            .Include(a => a.Host.Module)
            .ToList().Select(a => SourceLocationConverter.ConvertWithoutEvents(a)).ToList();
        }

        /// <summary>
        /// Returns each distinct host of the given locations once, keeping the first occurrence in
        /// location order. For example, locations A and B that share host 5 and location C with
        /// host 6 give two contracts.
        /// </summary>
        public virtual IEnumerable<SourceHostDataContract> GetSourceHostsForSourceLocations(IEnumerable<int> sourceLocationIds)
        {
            using var context = new Context(connectionString);
            // Duplicate hosts shared by several locations are removed by grouping on host Id. A
            // location without a host gives a null here, which is skipped.
            return context.SourceLocations.Where(a => sourceLocationIds.Contains(a.Id)).ToList()
                .Select(b => b.Host).Where(a => a != null).ToList().GroupBy(a => a.Id).Select(b => b.First()).ToList()
                .Select(a => SourceHostConverter.Convert(a)).ToList();
        }

        /// <summary>
        /// Eager-loads module, locations and each location's events in one query. The nested
        /// Include with Select is the Entity Framework 6 form for a collection's children. Ids with
        /// no row are simply absent from the result.
        /// </summary>
        public virtual IEnumerable<SourceOrganizationDataContract> GetSourceOrganizations(IEnumerable<int> ids)
        {
            using var context = new Context(connectionString);
            return context.SourceOrganizations
                .Include(o => o.Module)
                .Include(o => o.Locations)
                .Include(o => o.Locations.Select(l => l.Events))
                .Where(item => ids.Contains(item.Id))
                .ToList()
                .Select(a => SourceOrganizationConverter.Convert(a)).ToList();
        }

        /// <summary>
        /// Same graph as the list version, for a single organization. A missing Id throws from
        /// Single.
        /// </summary>
        public virtual SourceOrganizationDataContract GetSourceOrganization(int id)
        {
            using var context = new Context(connectionString);
            return SourceOrganizationConverter.Convert(context.SourceOrganizations
                .Include(o => o.Module)
                .Include(o => o.Locations)
                .Include(o => o.Locations.Select(l => l.Events))
                .Single(item => item.Id == id));
        }

        /// <summary>
        /// Paged read of a module's organizations. Unlike the event and location pages, the module
        /// is found with SingleOrDefault, so an unknown module does not throw. module is then null,
        /// and the page is built from whatever rows carry that module Id.
        /// </summary>
        public virtual SourceOrganizationResultDataContract GetSourceOrganizations(int moduleId, int index, int batchCount)
        {
            var limitedBatchCount = LimitBatchCount(batchCount);

            using var context = new Context(connectionString);
            var module = context.Modules.SingleOrDefault(a => a.Id == moduleId);
            var queryableSourceOrganization = context.SourceOrganizations.Where(sourceOrganizations => sourceOrganizations.Module.Id == moduleId);
            var sourceOrganizationDataModels = queryableSourceOrganization.OrderBy(item => item.Id).Skip(index).Take(limitedBatchCount);
            (from item in sourceOrganizationDataModels.ToList() select item.Module = module).ToList();

            var result = new SourceOrganizationResultDataContract
            {
                Index = index + sourceOrganizationDataModels.Count(),
                TotalCount = queryableSourceOrganization.Count(),
                BatchCount = limitedBatchCount,
                Result = sourceOrganizationDataModels.ToList().Select(item => SourceOrganizationConverter.Convert(item)).ToList()
            };

            return result;
        }

        /// <summary>
        /// The index and batch run over the modules' rows in turn, as one list, so up to
        /// limitedBatchCount rows are returned in all and Index is where the next page starts.
        /// For index 0, with modules holding 3 and 5 rows and batch 1000, Index is 8 and TotalCount
        /// is 8.
        /// </summary>
        public virtual SourceOrganizationResultDataContract GetSourceOrganizationsWithoutChildren(IEnumerable<int> moduleIdList, int index, int batchCount)
        {
            // The cap applies to the combined page across all modules.
            var limitedBatchCount = LimitBatchCount(batchCount);

            // totalIndex counts rows already gathered into this page. totalCount sums the full row
            // counts of the modules visited so far, and that sum is what shifts the start offset
            // for the next module.
            int totalIndex = 0;
            int totalCount = 0;
            var organizations = new List<SourceOrganization>();
            using var context = new Context(connectionString);
            // The order of moduleIdList sets the order of the combined list. A module Id listed
            // twice is counted, and may be returned, twice.
            foreach (var moduleId in moduleIdList)
            {
                var module = context.Modules.SingleOrDefault(a => a.Id == moduleId);
                var id = moduleId;
                var queryableSourceOrganization = context.SourceOrganizations.Where(sourceOrganizations => sourceOrganizations.Module.Id == id);
                // For example, with index 4 and modules of 3 and 5 rows: the first module skips
                // max(0, 4 − 0) = 4 and returns nothing, and totalCount becomes 3. The second
                // skips max(0, 4 − 3) = 1 and returns 4 rows, so Index is 8. Once totalIndex
                // reaches the cap, Take(0) returns nothing from the remaining modules.
                var sourceOrganizationDataModels = queryableSourceOrganization.OrderBy(item => item.Id).Skip(Math.Max(0, index - totalCount)).Take(limitedBatchCount - totalIndex);
                (from item in sourceOrganizationDataModels.ToList() select item.Module = module).ToList();
                // AddRange runs the page query again. The context hands back the same tracked
                // instances, with Module already set.
                organizations.AddRange(sourceOrganizationDataModels);
                totalIndex += sourceOrganizationDataModels.Count();
                // Every module in the list adds its full row count, even when none of its rows are
                // on this page.
                totalCount += queryableSourceOrganization.Count();
            }

            var result = new SourceOrganizationResultDataContract
            {
                Index = index + totalIndex,
                TotalCount = totalCount,
                BatchCount = limitedBatchCount,
                Result = organizations.ToList().Select(item => SourceOrganizationConverter.ConvertToOrganiztionWithoutChildren(item)).ToList()
            };

            return result;
        }

        /// <summary>
        /// Deletes one organization by database Id. A missing Id throws.
        /// </summary>
        public virtual void DeleteSourceOrganization(int id)
        {
            using var context = new Context(connectionString);
            var item = context.SourceOrganizations.Single(item => item.Id == id);
            context.Entry(item).State = EntityState.Deleted;
            context.SaveChanges();
        }

        /// <summary>
        /// Marks all of the module's organizations Deleted and commits them together. No matches
        /// makes this a no-op.
        /// </summary>
        public virtual void DeleteAllSourceOrganizations(int moduleId)
        {
            using var context = new Context(connectionString);
            foreach (var item in context.SourceOrganizations.Where(item => item.Module.Id == moduleId))
            {
                context.Entry(item).State = EntityState.Deleted;
            }
            context.SaveChanges();
        }

        /// <summary>
        /// Creates an organization in the module. Its events and locations are linked by SourceId
        /// within the same module, and unknown ids are ignored. A null EventId or LocationId leaves
        /// that collection as Populate set it.
        /// </summary>
        public virtual SourceOrganizationDataContract AddSourceOrganization(Ascom.Unite.Modules.Services.DataContracts.SourceOrganizationModuleDataContract sourceOrganization, ModuleDataContract module)
        {
            using var context = new Context(connectionString);
            var sourceOrganizationItem = new SourceOrganization();
            sourceOrganizationItem.Module = context.Modules.Single(a => a.Id == module.Id);
            SourceOrganizationConverter.Populate(sourceOrganizationItem, Modules.Services.Converters.SourceOrganizationConverter.Convert(sourceOrganization));
            if (sourceOrganization.EventId != null)
            {
                sourceOrganizationItem.Events = context.SourceEvents.Where(a => sourceOrganization.EventId.Contains(a.SourceId) && a.Module.Id == module.Id).ToList();
            }
            if (sourceOrganization.LocationId != null)
            {
                sourceOrganizationItem.Locations = context.SourceLocations.Where(a => sourceOrganization.LocationId.Contains(a.SourceId) && a.Module.Id == module.Id).ToList();
            }
            context.SourceOrganizations.Add(sourceOrganizationItem);
            context.SaveChanges();

            return SourceOrganizationConverter.Convert(sourceOrganizationItem);
        }

        /// <summary>
        /// Overwrites an organization found by module and SourceId, then replaces its event and
        /// location links from the request. A null EventId or LocationId leaves that collection
        /// empty, because it is cleared before the check.
        /// </summary>
        public virtual SourceOrganizationDataContract UpdateSourceOrganizationByModuleSourceId(Ascom.Unite.Modules.Services.DataContracts.SourceOrganizationModuleDataContract sourceOrganization, ModuleDataContract module)
        {
            using var context = new Context(connectionString);
            var sourceOrganizationItem = context.SourceOrganizations.Single(item => item.Module.Id == module.Id && item.SourceId == sourceOrganization.Id);
            var updatedSourceOrganization = Modules.Services.Converters.SourceOrganizationConverter.Convert(sourceOrganization);
            SourceOrganizationConverter.Populate(sourceOrganizationItem, updatedSourceOrganization);
            sourceOrganizationItem.Module = context.Modules.Single(a => a.Id == module.Id);
            // Clearing first makes the new event list replace the stored links instead of adding
            // to them.
            sourceOrganizationItem.Events.Clear();
            if (sourceOrganization.EventId != null)
            {
                sourceOrganizationItem.Events = context.SourceEvents.Where(a => sourceOrganization.EventId.Contains(a.SourceId) && a.Module.Id == module.Id).ToList();
            }
            // The location links are cleared for the same reason, so that only the locations in
            // LocationId remain.
            sourceOrganizationItem.Locations.Clear();
            if (sourceOrganization.LocationId != null)
            {
                sourceOrganizationItem.Locations = context.SourceLocations.Where(a => sourceOrganization.LocationId.Contains(a.SourceId) && a.Module.Id == module.Id).ToList();
            }
            context.SaveChanges();

            return SourceOrganizationConverter.Convert(sourceOrganizationItem);
        }

        public virtual bool GetDoesSourceOrganizationExistByModuleSourceId(int sourceId, int moduleId)
        {
            using var context = new Context(connectionString);
            return context.SourceOrganizations.SingleOrDefault(item => item.Module.Id == moduleId && item.SourceId == sourceId) != null;
        }

        public virtual SourceOrganizationDataContract GetSourceOrganizationByModuleSourceId(int sourceId, int moduleId)
        {
            using var context = new Context(connectionString);
            return SourceOrganizationConverter.Convert(context.SourceOrganizations.Single(item => item.Module.Id == moduleId && item.SourceId == sourceId));
        }

        /// <summary>
        /// Before the host is deleted, every location in the same module that points to it has its
        /// Host cleared. Both changes go out in one SaveChanges. Module is included because
        /// RemoveHostFromAllLocations reads host.Module.Id.
        /// </summary>
        public virtual void DeleteSourceHost(int id)
        {
            using var context = new Context(connectionString);
            var item = context.SourceHosts.Include("Module").Single(item => item.Id == id);
            RemoveHostFromAllLocations(context, item);
            context.Entry(item).State = EntityState.Deleted;
            context.SaveChanges();
        }

        /// <summary>
        /// Detaches each of the module's hosts from its locations and marks it Deleted. All changes
        /// are committed in one SaveChanges.
        /// </summary>
        public virtual void DeleteAllSourceHosts(int moduleId)
        {
            using var context = new Context(connectionString);
            foreach (var item in context.SourceHosts.Include("Module").Where(item => item.Module.Id == moduleId))
            {
                RemoveHostFromAllLocations(context, item);
                context.Entry(item).State = EntityState.Deleted;
            }
            context.SaveChanges();
        }

        /// <summary>
        /// Marks every related device of the module Deleted and commits them together. No matches
        /// makes this a no-op.
        /// </summary>
        public virtual void DeleteAllRelatedDevices(int moduleId)
        {
            using var context = new Context(connectionString);
            foreach (var item in context.RelatedDevices.Include("Module").Where(item => item.Module.Id == moduleId))
            {
                context.Entry(item).State = EntityState.Deleted;
            }
            context.SaveChanges();
        }

        /// <summary>
        /// Marks every role of the module Deleted and commits them together. No matches makes this
        /// a no-op.
        /// </summary>
        public virtual void DeleteAllSourceRoles(int moduleId)
        {
            using var context = new Context(connectionString);
            foreach (var item in context.SourceRoles.Include("Module").Where(item => item.Module.Id == moduleId))
            {
                context.Entry(item).State = EntityState.Deleted;
            }
            context.SaveChanges();
        }

        /// <summary>
        /// Marks every need of the module Deleted and commits them together. No matches makes this
        /// a no-op.
        /// </summary>
        public virtual void DeleteAllSourceNeeds(int moduleId)
        {
            using var context = new Context(connectionString);
            foreach (var item in context.SourceNeeds.Include("Module").Where(item => item.Module.Id == moduleId))
            {
                context.Entry(item).State = EntityState.Deleted;
            }
            context.SaveChanges();
        }

        /// <summary>
        /// Only changes tracked entities and does not save, so the caller's SaveChanges commits the
        /// cleared Host values. host.Module must be loaded, or reading host.Module.Id fails.
        /// </summary>
        private void RemoveHostFromAllLocations(Context context, SourceHost host)
        {
            // The locations are materialized with ToList before they are changed, so the loop does
            // not edit rows while the query is still being read.
            foreach (var location in context.SourceLocations.Where(a => a.Host != null && a.Host.Id == host.Id && a.Module.Id == host.Module.Id).ToList())
            {
                location.Host = null;
            }
        }

        /// <summary>
        /// Creates a host in an existing module. A missing module throws from Single before the
        /// add.
        /// </summary>
        public virtual SourceHostDataContract AddSourceHost(Ascom.Unite.Modules.Services.DataContracts.SourceHostModuleDataContract sourceHost, ModuleDataContract module)
        {
            using var context = new Context(connectionString);
            var sourceHostItem = new SourceHost();
            sourceHostItem.Module = context.Modules.Single(a => a.Id == module.Id);
            SourceHostConverter.Populate(sourceHostItem, Modules.Services.Converters.SourceHostConverter.Convert(sourceHost));
            context.SourceHosts.Add(sourceHostItem);
            context.SaveChanges();

            return SourceHostConverter.Convert(sourceHostItem);
        }

        /// <summary>
        /// Overwrites a host found by module and SourceId. Locations that point to it keep the
        /// link, because the entity stays the same row.
        /// </summary>
        public virtual SourceHostDataContract UpdateSourceHostByModuleSourceId(Ascom.Unite.Modules.Services.DataContracts.SourceHostModuleDataContract sourceHost, ModuleDataContract module)
        {
            using var context = new Context(connectionString);
            var sourceHostItem = context.SourceHosts.Single(item => item.Module.Id == module.Id && item.SourceId == sourceHost.Id);
            var updatedSourceHost = Modules.Services.Converters.SourceHostConverter.Convert(sourceHost);
            SourceHostConverter.Populate(sourceHostItem, updatedSourceHost);
            context.SaveChanges();

            return SourceHostConverter.Convert(sourceHostItem);
        }

        /// <summary>
        /// Existence check for hosts. Duplicate SourceIds in the module throw.
        /// </summary>
        public virtual bool GetDoesSourceHostExistByModuleSourceId(int sourceId, int moduleId)
        {
            using var context = new Context(connectionString);
            return context.SourceHosts.SingleOrDefault(item => item.Module.Id == moduleId && item.SourceId == sourceId) != null;
        }

        /// <summary>
        /// Returns the module's hosts with their Module loaded for conversion.
        /// </summary>
        public virtual IEnumerable<SourceHostDataContract> GetSourceHosts(int moduleId)
        {
            using var context = new Context(connectionString);
            return context.SourceHosts.Include(a => a.Module).Where(a => a.Module.Id == moduleId).ToList()
                .Select(a => SourceHostConverter.Convert(a)).ToList();
        }

        /// <summary>
        /// Returns every host in the database with its Module.
        /// </summary>
        public virtual IEnumerable<SourceHostDataContract> GetSourceHosts()
        {
            using var context = new Context(connectionString);
            return context.SourceHosts.Include(a => a.Module).ToList().Select(a => SourceHostConverter.Convert(a)).ToList();
        }

        /// <summary>
        /// Takes the host of each location, and Distinct makes the database return each host once.
        /// </summary>
        public virtual IEnumerable<SourceHostDataContract> GetSourceHostsWithLocation()
        {
            using var context = new Context(connectionString);
            return context.SourceLocations.Select(a => a.Host).Include(a => a.Module).Distinct().ToList()
                .Select(a => SourceHostConverter.Convert(a)).ToList();
        }
        /// <summary>
        /// Follows a chain from the integration to hosts. The integration's organizations lead to
        /// Organization-kind relational maps. Each map's RemoteId is parsed as an int and matched
        /// against SourceOrganization Id. The hosts of those organizations' locations are then
        /// returned, each once.
        /// </summary>
        public virtual IEnumerable<SourceHostDataContract> GetSourceHostsByIntegrationId(int integrationId)
        {
            using var context = new Context(connectionString);
            var integrationOrgIds = context.Integrations.Where(a => a.Id == integrationId).SelectMany(i => i.Organizations).Select(o => o.Id).ToList();

            // The Select(int.Parse) is deferred: it runs when the query below reads sourceOrgIds.
            // A RemoteId that is not a number throws FormatException there.
            IEnumerable<int> sourceOrgIds = context.RelationalMaps.Where(a => a.Kind == RelationalMapKind.Organization)
                .Where(b => integrationOrgIds.Contains(b.Organization.Id))
                .Select(c => c.RemoteId).ToList().Select(int.Parse);

            return context.SourceOrganizations.Where(a => sourceOrgIds.Contains(a.Id))
                   .SelectMany(a => a.Locations)
                   .Select(a => a.Host)
                   .Include(a => a.Module)
                   .Distinct()
                   .ToList()
                   .Select(a => SourceHostConverter.Convert(a)).ToList();
        }

        public virtual IEnumerable<SourceHostDataContract> GetSourceHosts(IEnumerable<int> ids)
        {
            using var context = new Context(connectionString);
            return context.SourceHosts.Include(a => a.Module).Where(a => ids.Contains(a.Id)).ToList().Select(a => SourceHostConverter.Convert(a)).ToList();
        }

        /// <summary>
        /// Loads one need, then turns its source organizations into platform organizations through
        /// the relational maps. RemoteId holds the source organization Id as a string, and AscomId
        /// holds the platform organization Id. For example, links to source organizations 3 and 8,
        /// with a map from RemoteId "3" to AscomId "41", give organization 41.
        /// </summary>
        public virtual SourceNeedDataContract GetSourceNeed(int needId)
        {
            using var context = new Context(connectionString);
            var model = context.SourceNeeds.Include(sn => sn.Module).Single(sn => sn.Id == needId);
            var output = SourceNeedConverter.Convert(model);
            var sourceOrganizationsIds = model.Organizations.Select(o => o.Id);
            // This query is not executed here. It is built into the SQL of the Organizations query
            // below, so the mapping runs as a single database round trip.
            var ascomIds = context.RelationalMaps
                        .Where(rm => rm.Kind == RelationalMapKind.Organization && sourceOrganizationsIds.Any(id => id.ToString() == rm.RemoteId))
                        .Select(rm => rm.AscomId).Distinct();
            output.Organizations = context.Organizations.Where(o => ascomIds.Any(id => id == o.Id.ToString())).ToList().Select(o => OrganizationConverter.Convert(o)).ToList(); ;
            return output;
        }

        /// <summary>
        /// Returns needs that have no organization links, plus those linked to an organization
        /// whose SourceId equals the argument. Organizations are compared by SourceId, across all
        /// modules. An empty table short-circuits to an empty list.
        /// </summary>
        public virtual IEnumerable<SourceNeedDataContract> GetSourceNeeds(int sourceOrganizationId)
        {
            using var context = new Context(connectionString);
            List<SourceNeed> sourceNeeds = context.SourceNeeds.Any() ? context.SourceNeeds.Where(a => !a.Organizations.Any() || a.Organizations.Any(o => o.SourceId == sourceOrganizationId)).ToList() : new List<SourceNeed>();

            return GetSourceNeedDataContracts(context, sourceNeeds);
        }

        /// <summary>
        /// Follows the integration that belongs to moduleId to its first organization, then to that
        /// organization's first Organization-kind relational map. The map's RemoteId is read as a
        /// source organization Id, and that organization's module Id is returned. Each missing link
        /// returns 0. SingleOrDefault throws if several integrations share the module.
        /// </summary>
        public virtual int GetImtRelatedToConnectModule(int moduleId)
        {
            using var context = new Context(connectionString);
            var org = context.Integrations.SingleOrDefault(i => i.Module.Id == moduleId)?.Organizations?.FirstOrDefault();
            if (org != null)
            {
                var relationalMap = context.RelationalMaps.FirstOrDefault(rm => rm.Organization.Id == org.Id &&
                                                                     rm.Kind == RelationalMapKind.Organization);
                if (relationalMap != null)
                {
                    // When RemoteId is not a number, TryParse leaves remoteId at 0, and the lookup
                    // below searches for an organization with Id 0.
                    int.TryParse(relationalMap.RemoteId, out int remoteId);
                    var relatedTopologyModule = context.SourceOrganizations.Include(o => o.Module).SingleOrDefault(o => o.Id == remoteId);
                    if (relatedTopologyModule != null)
                        return relatedTopologyModule.Module.Id;
                }
            }
            return 0;
        }

        /// <summary>
        /// Loads the module's needs and resolves their platform organizations through
        /// GetSourceNeedDataContracts.
        /// </summary>
        public virtual IEnumerable<SourceNeedDataContract> GetSourceNeedsByModule(int moduleId)
        {
            using var context = new Context(connectionString);
            var sourceNeeds = context.SourceNeeds.Where(sn => sn.Module.Id == moduleId).ToList();

            return GetSourceNeedDataContracts(context, sourceNeeds);
        }

        /// <summary>
        /// Filters by site in memory after loading every need with its Module. The cost grows with
        /// all needs in the database.
        /// </summary>
        public virtual IEnumerable<SourceNeedDataContract> GetSourceNeedsBySite(int siteId)
        {
            using var context = new Context(connectionString);
            var sourceNeeds = context.SourceNeeds.Include(sn => sn.Module).ToList().Where(sourceNeed => sourceNeed.Module.Site.Id == siteId).ToList();

            return GetSourceNeedDataContracts(context, sourceNeeds);
        }

        /// <summary>
        /// Converts the needs, then fills each contract's Organizations by mapping the need's
        /// source organization Ids through the relational maps. This runs one database query per
        /// need. The platform organizations are loaded with their site and children, and with the
        /// children's sites.
        /// </summary>
        private IEnumerable<SourceNeedDataContract> GetSourceNeedDataContracts(Context context, List<SourceNeed> sourceNeeds)
        {
            var models = sourceNeeds.Select(item => SourceNeedConverter.Convert(item)).ToList();

            foreach (var need in models)
            {
                // The contract is paired with its entity by Id. The context is still open, which
                // lets the Organizations collection be read here.
                var sourceOrganizationsIds = sourceNeeds.FirstOrDefault(sn => sn.Id == need.Id).Organizations.Select(o => o.Id);
                var ascomIds = context.RelationalMaps
                    .Where(rm => rm.Kind == RelationalMapKind.Organization && sourceOrganizationsIds.Any(id => id.ToString() == rm.RemoteId))
                    .Select(rm => rm.AscomId).Distinct();
                need.Organizations = context.Organizations.Include(o => o.Site).Include(o => o.Children).Include(o => o.Children.Select(a => a.Site)).Where(o => ascomIds.Any(id => id == o.Id.ToString())).ToList().Select(o => OrganizationConverter.Convert(o)).ToList();
            }

            return models;
        }

        /// <summary>
        /// Loads every role with its Module and filters by site in memory. The platform
        /// organizations are then resolved per role.
        /// </summary>
        public virtual IEnumerable<SourceRoleDataContract> GetSourceRolesBySite(int siteId)
        {
            using var context = new Context(connectionString);
            var roles = context.SourceRoles.Include(sr => sr.Module).ToList().Where(sourceRole => sourceRole.Module.Site.Id == siteId).ToList();

            return GetSourceRoleDataContracts(context, roles);
        }

        /// <summary>
        /// Loads the module's roles and resolves each role's platform organizations.
        /// </summary>
        public virtual IEnumerable<SourceRoleDataContract> GetSourceRolesByModule(int moduleId)
        {
            using var context = new Context(connectionString);
            var roles = context.SourceRoles.Where(sr => sr.Module.Id == moduleId).ToList();

            return GetSourceRoleDataContracts(context, roles);
        }

        /// <summary>
        /// Returns roles that have no organization links, plus those linked to an organization with
        /// the given SourceId. The organization is not restricted to one module. An empty role
        /// table gives an empty list.
        /// </summary>
        public virtual IEnumerable<SourceRoleDataContract> GetSourceRoles(int sourceOrganizationId)
        {
            using var context = new Context(connectionString);
            List<SourceRole> sourceRoles = context.SourceRoles.Any() ? context.SourceRoles.Where(a => !a.Organizations.Any() || a.Organizations.Any(o => o.SourceId == sourceOrganizationId)).ToList() : new List<SourceRole>();

            return GetSourceRoleDataContracts(context, sourceRoles);
        }

        /// <summary>
        /// Loads all roles and resolves each one's platform organizations, with one query per role.
        /// </summary>
        public virtual IEnumerable<SourceRoleDataContract> GetAllSourceRoles()
        {
            using var context = new Context(connectionString);
            var roles = context.SourceRoles.ToList();

            return GetSourceRoleDataContracts(context, roles);
        }

        /// <summary>
        /// Same mapping as GetSourceNeedDataContracts, but the platform organizations are loaded
        /// without Include, so their site and children are not eager-loaded here.
        /// </summary>
        private IEnumerable<SourceRoleDataContract> GetSourceRoleDataContracts(Context context, List<SourceRole> sourceRoles)
        {
            var models = sourceRoles.Select(item => SourceRoleConverter.Convert(item)).ToList();

            foreach (var role in models)
            {
                var sourceOrganizationIds = sourceRoles.FirstOrDefault(sr => sr.Id == role.Id).Organizations.Select(o => o.Id);
                var ascomIds = context.RelationalMaps
                    .Where(rm => rm.Kind == RelationalMapKind.Organization && sourceOrganizationIds.Any(id => id.ToString() == rm.RemoteId))
                    .Select(rm => rm.AscomId).Distinct();
                role.Organizations = context.Organizations.Where(o => ascomIds.Any(id => id == o.Id.ToString())).ToList().Select(o => OrganizationConverter.Convert(o)).ToList(); ;
            }

            return models;
        }



        /// <summary>
        /// Returns the module's devices, with their module, main location and that location's host
        /// included for conversion. The Any check turns an empty table into an empty list before
        /// the filtered query runs.
        /// </summary>
        public virtual IEnumerable<RelatedDeviceDataContract> GetRelatedDevicesByModule(int moduleId)
        {
            using var context = new Context(connectionString);
            var relatedDevices = context.RelatedDevices.Any() ? context.RelatedDevices.Include(a => a.Module).Include(rd => rd.SourceLocation).Include(rd => rd.SourceLocation.Host).Where(d => d.Module.Id == moduleId).ToList() : new List<RelatedDevice>();
            return relatedDevices.Select(a => RelatedDeviceConverter.Convert(a)).ToList();
        }

        /// <summary>
        /// Loads every device with module, main location and host, in one query.
        /// </summary>
        public virtual IEnumerable<RelatedDeviceDataContract> GetAllRelatedDevices()
        {
            using var context = new Context(connectionString);
            return context.RelatedDevices.Include(rd => rd.Module).Include(rd => rd.SourceLocation).Include(rd => rd.SourceLocation.Host).ToList().Select(a => RelatedDeviceConverter.Convert(a)).ToList();
        }

        /// <summary>
        /// Converts every need. Unlike the other need reads, organizations are not resolved here.
        /// </summary>
        public virtual IEnumerable<SourceNeedDataContract> GetAllSourceNeeds()
        {
            using var context = new Context(connectionString);
            return context.SourceNeeds.ToList().Select(a => SourceNeedConverter.Convert(a)).ToList();
        }

        /// <summary>
        /// Loads all of the module's devices into memory, then pages them there, ordered by Id. For
        /// example, with 25 devices, index 20 and batch 10, the page returns 5 rows, Index is 25
        /// and TotalCount is 25. An index past the end gives no rows and leaves Index unchanged.
        /// </summary>
        public virtual RelatedDeviceResultDataContract GetRelatedDevices(int moduleId, int index, int batchCount)
        {
            var limitedBatchCount = LimitBatchCount(batchCount);

            using var context = new Context(connectionString);
            var relatedDevices = context.RelatedDevices.Any() ? context.RelatedDevices.Where(d => d.Module.Id == moduleId).ToList() : new List<RelatedDevice>();
            var relatedDevicesSelected = relatedDevices.OrderBy(item => item.Id).Skip(index).Take(limitedBatchCount);

            var result = new RelatedDeviceResultDataContract
            {
                Index = index + relatedDevicesSelected.Count(),
                TotalCount = relatedDevices.Count(),
                BatchCount = limitedBatchCount,
                Result = relatedDevicesSelected.ToList().Select(item => RelatedDeviceConverter.Convert(item)).ToList()
            };

            return result;
        }

        /// <summary>
        /// Finds the device whose SourceId as text equals consoleId and whose main location's host
        /// has a UniqueSourceIdString equal to deviceId as text. Guid.ToString gives the hyphenated
        /// lowercase form. No match gives an empty string, and several matches throw.
        /// </summary>
        public virtual string GetRelatedDeviceDescription(Guid deviceId, string consoleId)
        {
            using var context = new Context(connectionString);
            var relatedDevice = context.RelatedDevices.SingleOrDefault(rd => rd.SourceId.ToString() == consoleId && rd.SourceLocation.Host.UniqueSourceIdString == deviceId.ToString());
            return relatedDevice?.Description ?? string.Empty;
        }

        /// <summary>
        /// Caps the requested size and never raises it. For example, 1500 becomes 1000 and 200
        /// stays 200 with the default cap. Zero or negative requests pass through unchanged.
        /// </summary>
        private int LimitBatchCount(int batchCount)
        {
            return Math.Min(maxBatchCount, batchCount);
        }
    }
}
