/*
 * Keeps a shared in-memory cache of source organizations, grouped by module, that is filled
 * through SourceTopologyFacade and handed out only as copies. One SemaphoreSlim serializes every
 * lookup and reload, so the organization list and the set of fully loaded module ids always change
 * together. A lookup by module fetches each module not yet marked loaded. A lookup by id fetches
 * just that organization when it is absent. A topology update notification reloads the named
 * module, and if that reload throws, the module is dropped so that the next lookup fetches it
 * again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.Services.DataContracts.Notification;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Cache
{
    /// <summary>
    /// Cache class for storing available SourceOrganizations for configuration. 
    /// </summary>
    public class SourceTopologyCache
    {
        /// <summary>
        /// The count of one lets a single caller at a time touch sourceOrganizations and
        /// loadedModuleIds; the semaphore is not reentrant, so code that already holds it calls
        /// LoadAllSourceOrganizationsForModule directly rather than a public method.
        /// </summary>
        private readonly SemaphoreSlim sourceOrgSemaphore = new SemaphoreSlim(1);
        private static SourceTopologyCache instance;
        /// <summary>
        /// Stops Initialize from subscribing more than once for the same instance.
        /// </summary>
        private bool isInitialized;

        private readonly List<SourceOrganizationDataContract> sourceOrganizations = new List<SourceOrganizationDataContract>();

        /// <summary>
        /// Holds only modules whose full list was fetched; an organization added by
        /// GetSourceOrganizationById leaves its module out of this set.
        /// </summary>
        private readonly HashSet<int> loadedModuleIds = new HashSet<int>();

        public SourceTopologyCache()
        {
            this.Initialize();
        }

        public static SourceTopologyCache Instance
        {
            // Builds the shared instance on the first read; assigning null through the setter
            // makes the next read build a fresh one.
            get { return instance ?? (instance = new SourceTopologyCache()); }
            set { instance = value; }
        }
        
        public void Initialize()
        {
            if (this.isInitialized)
            {
                return;
            }

            // The flag is set after subscribing, so later calls from the constructor or elsewhere
            // add no second handler.
            PublishSubscribeFacade.Instance.Subscribe("SourceTopologyDataUpdated 56196a58-5a12-4286-a73d-c3d78809650b", this.OnSourceTopologyDataUpdated, false);
            this.isInitialized = true;
        }

        public async Task<IEnumerable<SourceOrganizationDataContract>> GetSourceOrganizationsWithoutChildren(IEnumerable<int> moduleIds)
        {
            await this.sourceOrgSemaphore.WaitAsync();
            try
            {
                foreach (var moduleId in moduleIds)
                {
                    // A module counts as cached only once its full list was fetched; entries
                    // loaded partly by id lookup are replaced by that list.
                    if (!this.loadedModuleIds.Contains(moduleId))
                    {
                        await this.LoadAllSourceOrganizationsForModule(moduleId);
                    }
                }

                // Entries with a null Module never match; for requested ids {1, 2} and cached
                // modules 1, 2 and 3, only the entries of 1 and 2 are kept. ToList takes the
                // snapshot while the semaphore is held, but the Select that clones is lazy and
                // runs when the caller enumerates.
                return this.sourceOrganizations.Where(o => moduleIds.Any(m => m == o.Module?.Id)).ToList().Select(o =>
                {
                    return this.Clone(o);
                });
            }
            finally
            {
                this.sourceOrgSemaphore.Release();
            }
        }

        public async Task<SourceOrganizationDataContract> GetSourceOrganizationById(int sourceOrgId)
        {
            await this.sourceOrgSemaphore.WaitAsync();
            try
            {
                // Only this one organization is fetched and its module is not marked loaded, so a
                // later lookup by module replaces it with the full list.
                if (!this.sourceOrganizations.Any(o => o.Id == sourceOrgId))
                {
                    var organizations = await SourceTopologyFacade.Instance.GetSourceOrganizationById(sourceOrgId);
                    this.sourceOrganizations.Add(organizations);
                }
                var chache = this.sourceOrganizations.FirstOrDefault(o => o.Id == sourceOrgId);

                // The caller gets a copy, so editing it leaves the cached entry unchanged.
                return this.Clone(chache);
            }
            finally
            {
                this.sourceOrgSemaphore.Release();
            }
        }

        #region Private methods

        /// <summary>
        /// Reads the module id from the notification and then waits for the semaphore like any
        /// other caller, so a reload never runs in the middle of a lookup.
        /// </summary>
        private async void OnSourceTopologyDataUpdated(NotificationData data)
        {
            var notificationMessage = ModuleSyncNotification.Parse(data);
            await this.RefreshAllSourceOrganizationsForModule(notificationMessage.ModuleId);
        }

        private async Task RefreshAllSourceOrganizationsForModule(int moduleId)
        {
            await this.sourceOrgSemaphore.WaitAsync();
            try
            {
                await this.LoadAllSourceOrganizationsForModule(moduleId);
            }
            catch (Exception)
            {
                // After a failed fetch the module is forgotten, so the next module lookup fetches
                // it again instead of reusing what was cached.
                this.sourceOrganizations.RemoveAll(o => o.Module?.Id == moduleId);
                this.loadedModuleIds.Remove(moduleId);
            }
            finally
            {
                this.sourceOrgSemaphore.Release();
            }
        }
        
        /// <summary>
        /// Replaces the module's entries with its full list and marks the module as loaded. The
        /// caller holds the semaphore.
        /// </summary>
        private async Task LoadAllSourceOrganizationsForModule(int moduleId)
        {
            // The fetch completes before anything is removed, so if it throws, the cached entries
            // are still intact.
            var organizations = await SourceTopologyFacade.Instance.GetSourceOrganizationsByModule(moduleId);
            this.sourceOrganizations.RemoveAll(o => o.Module?.Id == moduleId);
            this.sourceOrganizations.AddRange(organizations);
            this.loadedModuleIds.Add(moduleId);
        }

        /// <summary>
        /// Builds a new organization with new location and event lists; all copied children share
        /// one new ModuleDataContract made from source.Module, which must therefore be non-null,
        /// while the copy's own Module is source.Module itself.
        /// </summary>
        private SourceOrganizationDataContract Clone(SourceOrganizationDataContract source)
        {
            var module = new ModuleDataContract()
            {
                Id = source.Module.Id,
                Name = source.Module.Name,
                Kind = source.Module.Kind,
            };
            var newObject = new SourceOrganizationDataContract()
            {
                Id = source.Id,
                SourceId = source.SourceId,
                Description = source.Description,
                Module = source.Module
            };
            if (source.Locations != null)
            {
                newObject.Locations = source.Locations.Select(l =>
                {
                    return this.Clone(l, module);
                }).ToList();
            }

            if (source.Events != null)
            {
                newObject.Events = source.Events.Select(l =>
                {
                    return this.Clone(l, module);
                }).ToList();
            }
            return newObject;
        }
        
        /// <summary>
        /// Copies the location's own fields and attaches the module passed in, not its original
        /// Module.
        /// </summary>
        private SourceLocationDataContract Clone(SourceLocationDataContract sourceLocation, ModuleDataContract module)
        {
            return new SourceLocationDataContract()
            {
                Id = sourceLocation.Id,
                SourceId = sourceLocation.SourceId,
                ParentSourceId = sourceLocation.ParentSourceId,
                Description = sourceLocation.Description,
                Module = module,
                Type = sourceLocation.Type,
            };
        }

        /// <summary>
        /// Copies the event's fields and attaches the module passed in.
        /// </summary>
        private SourceEventDataContract Clone(SourceEventDataContract sourceEvent, ModuleDataContract module)
        {
            return new SourceEventDataContract()
            {
                Id = sourceEvent.Id,
                SourceId = sourceEvent.SourceId,
                Description = sourceEvent.Description,
                Module = module,
            };
        }

        #endregion
    }
}
