using System.Linq;
using Ascom.Unite.Services.Data.Converters;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.Services.Exceptions;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System;
using System.Collections.Generic;

namespace Ascom.Unite.Services.Data.Repositories
{
    public partial class SystemSetupRepository : Repository
    {
        /// <summary>
        /// Adds a module
        /// </summary>
        /// <param name="module">the module</param>
        /// <returns>the added module</returns>
        public virtual ModuleDataContract AddModule(ModuleDataContract module)
        {
            using (var context = new Context(connectionString))
            {
                // A new module always starts in the RegisteredOffline state, whatever state the
                // caller passes; the converter runs afterwards and may copy other fields.
                var modelModule = new Module { State = context.ModuleStates.Single(item => item.Value == (int)ModuleStateDataContract.RegisteredOffline) };
                ModuleConverter.Populate(modelModule, module);
                // The site must already exist; an unknown site id makes Single throw, and nothing
                // is saved.
                var site = context.Sites.Single(item => item.Id == module.Site.Id);
                modelModule.Site = site;
                context.Modules.Add(modelModule);
                context.SaveChanges();
                // Converted after SaveChanges so database-generated values such as the id are
                // present in the result.
                return ModuleConverter.Convert(modelModule);
            }
        }

        /// <summary>
        /// Gets a paginated module list
        /// </summary>
        /// <param name="siteId">The site ID.</param>
        /// <param name="index">the index of the first module in the sequence</param>
        /// <param name="batchCount">the size of the requested sequence</param>
        /// <returns>the modules</returns>
        public virtual ModuleResultDataContract GetModulesBySite(int siteId, int index, int batchCount)
        {
            // The requested batch size is capped before querying, and the capped value is reported
            // back as BatchCount.
            var batchCountLimited = LimitBatchCount(batchCount);
            using (var context = new Context(connectionString))
            {
                var modulesUnordered = context.Modules.Where(module => module.Site.Id == siteId);
                // Ordering by Id gives Skip/Take a stable page order. Index is the position after
                // this page: with index 20 and 7 rows returned, the next request starts at 20 + 7
                // = 27. TotalCount counts the whole filtered set, ignoring paging.
                var modules = modulesUnordered.OrderBy(item => item.Id).Skip(index).Take(batchCountLimited);

                return new ModuleResultDataContract
                {
                    Index = index + modules.Count(),
                    TotalCount = modulesUnordered.Count(),
                    BatchCount = batchCountLimited,
                    Result = modules.ToList().Select(item => ModuleConverter.Convert(item)).ToList()
                };
            }
        }

        /// <summary>
        /// gets a paginated list of modules by location
        /// </summary>
        /// <param name="locationId">the location id</param>
        /// <param name="index">the index</param>
        /// <param name="batchCount">the batch count</param>
        /// <returns>a paginated module list</returns>
        public virtual ModuleResultDataContract GetModulesByLocation(int locationId, int index, int batchCount)
        {
            var batchCountLimited = LimitBatchCount(batchCount);
            using (var context = new Context(connectionString))
            {
                // Paging runs over location conditions rather than modules, so a module linked to
                // the location through several conditions appears once per condition, and
                // TotalCount counts conditions.
                var moduleConditionsUnordered = context.LocationConditions.Include(lc => lc.Location)
                    .Include(i => i.Integration.Module).Where(lc => lc.Location.Id == locationId);
                var moduleConditions = moduleConditionsUnordered.OrderBy(item => item.Id).Skip(index).Take(batchCountLimited);

                return new ModuleResultDataContract
                {
                    Index = index + moduleConditions.Count(),
                    TotalCount = moduleConditionsUnordered.Count(),
                    BatchCount = batchCountLimited,
                    Result = moduleConditions.ToList().Select(item => ModuleConverter.Convert(item.Integration.Module)).ToList()
                };
            }
        }

        /// <summary>
        /// Tries to get the deterministic parameters of a module.
        /// </summary>
        /// <param name="hostname">the module hostname</param>
        /// <param name="siteId">the site id</param>
        /// <param name="module">the module</param>
        /// <returns><c>true</c> if the module was found; otherwise <c>false</c></returns>
        public virtual bool TryGetModuleByHostnameAndSite(string hostname, int siteId, out ModuleDataContract module)
        {
            using (var context = new Context(connectionString))
            {
                // Contains is only a coarse filter the database can run; the exact match compares
                // the parsed URI host, ignoring case, in memory. A URL that Uri cannot parse
                // throws here, and two matching modules on the same site make SingleOrDefault
                // throw rather than return false.
                var modelModule = context.Modules.Where(item => item.Url.Contains(hostname) && item.Site.Id == siteId).ToList().SingleOrDefault(item => new Uri(item.Url).Host.Equals(hostname, StringComparison.OrdinalIgnoreCase));
                if (modelModule != null)
                {
                    module = ModuleConverter.Convert(modelModule);
                    return true;
                }
                module = null;
                return false;
            }
        }

        /// <inheritdoc />
        public virtual IEnumerable<ModuleDataContract> GetModulesByModuleKeyAndSite(string moduleKey, int siteId)
        {
            using (var context = new Context(connectionString))
            {
                // Leading zeros are ignored on both sides, so "00123" and "123" name the same key.
                // The database filter only narrows candidates; the in-memory comparison decides. A
                // null moduleKey throws here.
                var trimmedModuleKey = moduleKey.TrimStart('0');
                // A module without a capability or module key compares as an empty string after
                // trimming, so it can match only when the trimmed key is also empty.
                return context.Modules.Where(item => item.Capability.UniteCapability.ModuleKey.Contains(trimmedModuleKey) && item.Site.Id == siteId)
                    .ToList()
                    .Where(item => (item.Capability?.UniteCapability?.ModuleKey ?? string.Empty).TrimStart('0') == trimmedModuleKey)
                    .Select(item => ModuleConverter.Convert(item))
                    .ToList();
            }
        }

        /// <summary>
        /// Updates a module
        /// </summary>
        /// <param name="module">the module</param>
        /// <returns>the updated module</returns>
        public virtual ModuleDataContract UpdateModule(ModuleDataContract module)
        {
            using (var context = new Context(connectionString))
            {
                var modelModule = context.Modules.Single(item => item.Id == module.Id);
                // Optimistic concurrency check: the caller's timestamp must match the stored one
                // byte for byte, otherwise the module changed after the caller read it and the
                // update is refused before any property is copied.
                if (!modelModule.Timestamp.SequenceEqual(module.Timestamp))
                {
                    // The module has been updated since the request was made
                    throw new UpdateConflictException(typeof(Module), module.Id, module.Timestamp, modelModule.Timestamp);
                }

                ModuleConverter.Populate(modelModule, module);
                context.SaveChanges();
                return ModuleConverter.Convert(modelModule);
            }
        }

        /// <summary>
        /// Sets the state of a module.
        /// </summary>
        /// <param name="moduleId">the module ID</param>
        /// <param name="state">the state</param>
        /// <returns>the updated module</returns>
        public virtual ModuleDataContract SetModuleState(int moduleId, ModuleStateDataContract state)
        {
            using (var context = new Context(connectionString))
            {
                var module = context.Modules.Single(item => item.Id == moduleId);
                module.State = context.ModuleStates.Single(item => item.Value == (int)state);
                try
                {
                    context.SaveChanges();
                }
                catch (DbUpdateException)
                {
                    // Client modules usually uses WLL for updating the state, but it could happen the module use a synchronized call. In this case the
                    // State property is part of the model and is sent back to the module. Therefore update will succeed, but because no property has
                    // been changed, it will report an error. Unite.Modules.Utilities.JsonSerializer will ignore this error.
                }

                // The software name is not included in this response, unlike other methods that
                // use Convert.
                return ModuleConverter.ConvertWithoutSoftwareName(module);
            }
        }


        /// <summary>
        /// Sets the licensing role of a module.
        /// </summary>
        public virtual void SetModuleLicensingRole(int moduleId, LicensingRoleDataContract licensingRole)
        {
            using (var context = new Context(connectionString))
            {
                var module = context.Modules.Single(item => item.Id == moduleId);
                // The licensing role is stored as its integer value; no check is made that the
                // value is defined.
                module.LicensingRole = (int)licensingRole;
                context.SaveChanges();
            }
        }

        /// <summary>
        /// Gets a paginated list of modules by licensing role paginated.
        /// </summary>
        /// <param name="licensingRole">the licensing role</param>
        /// <param name="siteId">the site id</param>
        /// <param name="index">the index in the entire collection</param>
        /// <param name="batchCount">the number of objects in a single paginated result</param>
        public virtual ModuleResultDataContract GetModulesByLicensingRole(LicensingRoleDataContract licensingRole, int siteId, int index, int batchCount)
        {
            var batchCountLimited = LimitBatchCount(batchCount);
            using (var context = new Context(connectionString))
            {
                // Both filters apply: site first, then licensing role compared as an integer.
                var modulesWithLicensingRoleUnordered = context.Modules.Where(module => module.Site.Id == siteId).Where(module => module.LicensingRole == (int)licensingRole);
                var modulesWithLicensingRole = modulesWithLicensingRoleUnordered.OrderBy(item => item.Id).Skip(index).Take(batchCountLimited);

                return new ModuleResultDataContract
                {
                    Index = index + modulesWithLicensingRole.Count(),
                    TotalCount = modulesWithLicensingRoleUnordered.Count(),
                    BatchCount = batchCountLimited,
                    Result = modulesWithLicensingRole.ToList().Select(item => ModuleConverter.Convert(item)).ToList()
                };
            }
        }

        /// <summary>
        /// Updates module capabilities
        /// </summary>
        /// <param name="moduleId">the module ID</param>
        /// <param name="capability">the capability</param>
        /// <returns>the updated module</returns>
        public virtual ModuleDataContract UpdateModuleCapability(int moduleId, CapabilityDataContract capability)
        {
            using (var context = new Context(connectionString))
            {
                var module = context.Modules.Single(item => item.Id == moduleId);
                // The key file is captured before the capabilities are deleted, because the
                // capability object that comes in does not carry it and it would otherwise be
                // lost.
                var keyFile = module.Capability?.UniteCapability?.ModuleKeyFile;
                // Existing capabilities are removed before repopulating, so the result reflects
                // only the new capability and no stale rows stay behind.
                DeleteCapabilities(module.Id, context);
                ModuleConverter.PopulateCapabilties(module, capability);

                // The key file is restored only when the new capability still has a Unite
                // capability; otherwise it is dropped.
                if (module.Capability?.UniteCapability != null)
                {
                    module.Capability.UniteCapability.ModuleKeyFile = keyFile;
                }

                context.SaveChanges();
                return ModuleConverter.Convert(module);
            }
        }

        /// <summary>
        /// Gets the capability.
        /// </summary>
        /// <param name="moduleId">the module ID</param>
        /// <returns>the capability</returns>
        public virtual CapabilityDataContract GetCapability(int moduleId)
        {
            using (var context = new Context(connectionString))
            {
                // Capability parts are loaded eagerly so the converter can read them after the
                // query; a module without a capability makes Single throw.
                return CapabilityConverter.Convert(context.Capabilities.Include(c => c.ModuleInformation).Include(c => c.ModuleApi).Include(c => c.UniteCapability).Include(c => c.IpDectCapability).Single(item => item.Module.Id == moduleId));
            }
        }

        /// <summary>
        /// Checks if a module has capabilities.
        /// </summary>
        /// <param name="moduleId">the module ID</param>
        public virtual bool HasCapability(int moduleId)
        {
            using (var context = new Context(connectionString))
            {
                // Returns false instead of throwing when no capability exists, unlike
                // GetCapability.
                return context.Capabilities.Any(item => item.Module.Id == moduleId);
            }
        }

        /// <summary>
        /// Returns the highest user API version the module declares, or 0 when it declares no user
        /// API. A capability is required; its absence throws.
        /// </summary>
        public virtual int GetMaxSupportedUserApiVersion(int moduleId)
        {
            var result = 0;

            using (var context = new Context(connectionString))
            {
                var capability = context.Capabilities.Single(item => item.Module.Id == moduleId);

                if (capability.ModuleApi != null && capability.ModuleApi.User != null && capability.ModuleApi.User.Any())
                {
                    // An empty but non-null User collection is skipped, because Max has no
                    // element to return.
                    result = capability.ModuleApi.User.Max(item => item.Version);
                }
            }

            return result;
        }

        public virtual ModuleSynchronizationDataContract GetModuleSynchronization(int id)
        {
            using (var context = new Context(connectionString))
            {
                // An unknown id throws rather than returning null.
                return ModuleSynchronizationConverter.Convert(context.ModuleSynchronizations.Single(item => item.Id == id));
            }
        }

        /// <summary>
        /// Gets a paginated module synchronization list
        /// </summary>
        /// <param name="siteId">The site ID</param>
        /// <param name="index">the index of the first synchronization in the sequence</param>
        /// <param name="batchCount">the size of the requested sequence</param>
        /// <returns>the module synchronizations</returns>
        public virtual ModuleSynchronizationResultDataContract GetModuleSynchronizationsBySite(int siteId, int index, int batchCount)
        {
            var batchCountLimited = LimitBatchCount(batchCount);
            using (var context = new Context(connectionString))
            {
                // Synchronizations are filtered by the site of their module and paged in the same
                // way as modules.
                var synchronizationsUnordered = context.ModuleSynchronizations.Where(item => item.Module.Site.Id == siteId);
                var synchronizations = synchronizationsUnordered.OrderBy(item => item.Id).Skip(index).Take(batchCountLimited);

                return new ModuleSynchronizationResultDataContract
                {
                    Index = index + synchronizations.Count(),
                    TotalCount = synchronizationsUnordered.Count(),
                    BatchCount = batchCountLimited,
                    Result = synchronizations.ToList().Select(item => ModuleSynchronizationConverter.Convert(item)).ToList()
                };
            }
        }

        /// <summary>
        /// Gets a paginated module synchronization list
        /// </summary>
        /// <param name="moduleId">The module ID</param>
        /// <param name="index">the index of the first synchronization in the sequence</param>
        /// <param name="batchCount">the size of the requested sequence</param>
        /// <returns>the module synchronizations</returns>
        public virtual ModuleSynchronizationResultDataContract GetModuleSynchronizations(int moduleId, int index, int batchCount)
        {
            var batchCountLimited = LimitBatchCount(batchCount);
            using (var context = new Context(connectionString))
            {
                var synchronizationsUnordered = context.ModuleSynchronizations.Where(item => item.Module.Id == moduleId);
                var synchronizations = synchronizationsUnordered.OrderBy(item => item.Id).Skip(index).Take(batchCountLimited);

                return new ModuleSynchronizationResultDataContract
                {
                    Index = index + synchronizations.Count(),
                    TotalCount = synchronizationsUnordered.Count(),
                    BatchCount = batchCountLimited,
                    Result = synchronizations.ToList().Select(item => ModuleSynchronizationConverter.Convert(item)).ToList()
                };
            }
        }
    }
}
