/*
 * Wraps module, module synchronization, module fault and module role operations of an asynchronous
 * system-setup service client as Task-returning facade methods. Each method hands FromAsync two
 * lambdas. The first converts presentation models (modules, sites, roles) into service data
 * contracts and starts the Begin call. The second finishes the matching End call and converts the
 * reply back into models. Paged list reads ask for offset 0 with int.MaxValue as the count and
 * unwrap the reply's Result collection, and most write and delete methods pass an optional error
 * callback to FromAsync unchanged.
 */
namespace Ascom.Unite.Presentation.Facades {
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Ascom.Unite.Presentation.Facades.Converters;
    using Ascom.Unite.Presentation.Facades.Models;
    using Ascom.Unite.Services.DataContracts;
    
    public partial class SystemSetupFacadeWeb : FacadeWeb<ISystemSetupServiceAsync>, ISystemSetupFacade, IFacadeBase {
        /// <summary>
        /// Requests the site's modules as one page from 0 with int.MaxValue as the size, then
        /// projects the reply's Result through ModuleConverter. Select is deferred, so conversion
        /// runs each time the returned sequence is enumerated, not when the task completes.
        /// </summary>
        public virtual Task<IEnumerable<ModuleModel>> GetModules(SiteModel site) {
            return this.FromAsync<IEnumerable<ModuleModel>>((client, callback) => client.BeginGetModules(SiteConverter.Convert(site), 0, int.MaxValue, callback, null), (client, asyncResult) => client.EndGetModules(asyncResult).Result.Select(item => ModuleConverter.Convert(item)));
        }

        /// <summary>
        /// The returned model is built by converting the service's reply, not the argument passed
        /// in, so callers should take the result rather than reuse their own instance.
        /// </summary>
        public virtual Task<ModuleModel> AddModule(ModuleModel module, System.Func<System.Exception, bool> error = null) {
            return this.FromAsync<ModuleModel>((client, callback) => client.BeginAddModule(ModuleConverter.Convert(module), callback, null), (client, asyncResult) => ModuleConverter.Convert(client.EndAddModule(asyncResult)), error);
        }

        /// <summary>
        /// Same round trip as AddModule against the update operation; the error callback, when
        /// given, goes to FromAsync untouched.
        /// </summary>
        public virtual Task<ModuleModel> UpdateModule(ModuleModel module, System.Func<System.Exception, bool> error = null) {
            return this.FromAsync<ModuleModel>((client, callback) => client.BeginUpdateModule(ModuleConverter.Convert(module), callback, null), (client, asyncResult) => ModuleConverter.Convert(client.EndUpdateModule(asyncResult)), error);
        }

        /// <summary>
        /// Identifies the module by id plus the converted site; the End result is not returned, so
        /// the task only signals completion or failure.
        /// </summary>
        public virtual Task DeleteModule(int moduleId, SiteModel site, System.Func<System.Exception, bool> error = null) {
            return this.FromAsync((client, callback) => client.BeginDeleteModule(moduleId, SiteConverter.Convert(site), callback, null), (client, asyncResult) => client.EndDeleteModule(asyncResult), error);
        }

        /// <summary>
        /// Same shape as DeleteModule but calls the separate without-disconnect service operation.
        /// </summary>
        public virtual Task DeleteModuleWithoutDisconnect(int moduleId, SiteModel site, System.Func<System.Exception, bool> error = null) {
            return this.FromAsync((client, callback) => client.BeginDeleteModuleWithoutDisconnect(moduleId, SiteConverter.Convert(site), callback, null), (client, asyncResult) => client.EndDeleteModuleWithoutDisconnect(asyncResult), error);
        }

        /// <summary>
        /// FromAsync is typed with ModuleDataContract, so the task's inner result is the raw End
        /// reply with no ModuleConverter step; because the method is declared as plain Task,
        /// callers see only completion.
        /// </summary>
        public virtual Task UpdateModuleWithCapability(ModuleModel module, System.Func<System.Exception, bool> error = null) {
            return this.FromAsync<ModuleDataContract>((client, callback) => client.BeginUpdateModuleWithCapability(ModuleConverter.Convert(module), callback, null), (client, asyncResult) => client.EndUpdateModuleWithCapability(asyncResult), error);
        }

        /// <summary>
        /// Sends the converted module and completes when the End call finishes; no synchronization
        /// record is returned here.
        /// </summary>
        public virtual Task InitiateModuleSynchronization(ModuleModel module, System.Func<System.Exception, bool> error = null) {
            return this.FromAsync((client, callback) => client.BeginInitiateModuleSynchronization(ModuleConverter.Convert(module), callback, null), (client, asyncResult) => client.EndInitiateModuleSynchronization(asyncResult), error);
        }

        /// <summary>
        /// Passes the converted module to the fault operation; as with the other untyped calls,
        /// completion of the End call is the only outcome.
        /// </summary>
        public virtual Task FaultModule(ModuleModel module, System.Func<System.Exception, bool> error = null) {
            return this.FromAsync((client, callback) => client.BeginFaultModule(ModuleConverter.Convert(module), callback, null), (client, asyncResult) => client.EndFaultModule(asyncResult), error);
        }
        /// <summary>
        /// Looks up one synchronization record by id within the given site and converts it with
        /// ModuleSynchronizationConverter.
        /// </summary>
        public virtual Task<ModuleSynchronizationModel> GetModuleSynchronization(int id, SiteModel site) {
            return this.FromAsync<ModuleSynchronizationModel>((client, callback) => client.BeginGetModuleSynchronization(id, SiteConverter.Convert(site), callback, null), (client, asyncResult) => ModuleSynchronizationConverter.Convert(client.EndGetModuleSynchronization(asyncResult)));
        }

        /// <summary>
        /// Effectively unpaged through offset 0 and count int.MaxValue; the reply's Result is
        /// converted lazily, as in GetModules.
        /// </summary>
        public virtual Task<IEnumerable<ModuleSynchronizationModel>> GetModuleSynchronizations(ModuleModel module) {
            return this.FromAsync<IEnumerable<ModuleSynchronizationModel>>((client, callback) => client.BeginGetModuleSynchronizations(ModuleConverter.Convert(module), 0, int.MaxValue, callback, null), (client, asyncResult) => client.EndGetModuleSynchronizations(asyncResult).Result.Select(item => ModuleSynchronizationConverter.Convert(item)));
        }
        /// <summary>
        /// Same as GetModuleSynchronizations but scoped by the converted site instead of a module.
        /// </summary>
        public virtual Task<IEnumerable<ModuleSynchronizationModel>> GetModuleSynchronizationsBySite(SiteModel site) {
            return this.FromAsync<IEnumerable<ModuleSynchronizationModel>>((client, callback) => client.BeginGetModuleSynchronizationsBySite(SiteConverter.Convert(site), 0, int.MaxValue, callback, null), (client, asyncResult) => client.EndGetModuleSynchronizationsBySite(asyncResult).Result.Select(item => ModuleSynchronizationConverter.Convert(item)));
        }

        /// <summary>
        /// Looks up a single fault by id within a site and converts it with ModuleFaultConverter.
        /// </summary>
        public virtual Task<ModuleFaultModel> GetModuleFault(int id, SiteModel site) {
            return this.FromAsync<ModuleFaultModel>((client, callback) => client.BeginGetModuleFault(id, SiteConverter.Convert(site), callback, null), (client, asyncResult) => ModuleFaultConverter.Convert(client.EndGetModuleFault(asyncResult)));
        }

        /// <summary>
        /// Same paging pattern as the other list reads, converting each fault lazily on
        /// enumeration.
        /// </summary>
        public virtual Task<IEnumerable<ModuleFaultModel>> GetModuleFaults(ModuleModel module) {
            return this.FromAsync<IEnumerable<ModuleFaultModel>>((client, callback) => client.BeginGetModuleFaults(ModuleConverter.Convert(module), 0, int.MaxValue, callback, null), (client, asyncResult) => client.EndGetModuleFaults(asyncResult).Result.Select(item => ModuleFaultConverter.Convert(item)));
        }
        /// <summary>
        /// Site-scoped counterpart of GetModuleFaults with the same 0 to int.MaxValue request.
        /// </summary>
        public virtual Task<IEnumerable<ModuleFaultModel>> GetModuleFaultsBySite(SiteModel site) {
            return this.FromAsync<IEnumerable<ModuleFaultModel>>((client, callback) => client.BeginGetModuleFaultsBySite(SiteConverter.Convert(site), 0, int.MaxValue, callback, null), (client, asyncResult) => client.EndGetModuleFaultsBySite(asyncResult).Result.Select(item => ModuleFaultConverter.Convert(item)));
        }

        /// <summary>
        /// Unlike the paged reads, the role operations take no paging arguments, and their End call
        /// returns the collection itself, so Select applies directly with no Result property to
        /// unwrap.
        /// </summary>
        public virtual Task<IEnumerable<ModuleRoleModel>> GetModuleRoles(ModuleModel module) {
            return this.FromAsync<IEnumerable<ModuleRoleModel>>((client, callback) => client.BeginGetModuleRoles(ModuleConverter.Convert(module), callback, null), (client, asyncResult) => client.EndGetModuleRoles(asyncResult).Select(item => ModuleRoleConverter.Convert(item)));
        }

        /// <summary>
        /// roleKey is passed to the service as given, with no conversion or null check here; the
        /// projection is deferred like the others.
        /// </summary>
        public virtual Task<IEnumerable<ModuleRoleModel>> GetModuleRolesBySiteAndRoleKey(SiteModel site, string roleKey) {
            return this.FromAsync<IEnumerable<ModuleRoleModel>>((client, callback) => client.BeginGetModuleRolesBySiteAndRoleKey(SiteConverter.Convert(site), roleKey, callback, null), (client, asyncResult) => client.EndGetModuleRolesBySiteAndRoleKey(asyncResult).Select(item => ModuleRoleConverter.Convert(item)));
        }

        /// <summary>
        /// Returns every role the service reports for the converted site, mapped lazily through
        /// ModuleRoleConverter.
        /// </summary>
        public virtual Task<IEnumerable<ModuleRoleModel>> GetModuleRolesBySite(SiteModel site) {
            return this.FromAsync<IEnumerable<ModuleRoleModel>>((client, callback) => client.BeginGetModuleRolesBySite(SiteConverter.Convert(site), callback, null), (client, asyncResult) => client.EndGetModuleRolesBySite(asyncResult).Select(item => ModuleRoleConverter.Convert(item)));
        }

        /// <summary>
        /// Converts both role and site, and returns the service's reply converted back to a model;
        /// this variant and the remove-from-existing one share identical plumbing and differ only
        /// in the service operation called. Neither takes an error callback.
        /// </summary>
        public virtual Task<ModuleRoleModel> AddOrUpdateModuleRoleMultipleAllowed(ModuleRoleModel moduleRole, SiteModel site) {
            return this.FromAsync<ModuleRoleModel>((client, callback) => client.BeginAddOrUpdateModuleRoleMultipleAllowed(ModuleRoleConverter.Convert(moduleRole), SiteConverter.Convert(site), callback, null), (client, asyncResult) => ModuleRoleConverter.Convert(client.EndAddOrUpdateModuleRoleMultipleAllowed(asyncResult)));
        }

        /// <summary>
        /// Same conversions and return path as AddOrUpdateModuleRoleMultipleAllowed, routed to the
        /// remove-from-existing operation.
        /// </summary>
        public virtual Task<ModuleRoleModel> AddOrUpdateModuleRoleRemoveFromExisting(ModuleRoleModel moduleRole, SiteModel site) {
            return this.FromAsync<ModuleRoleModel>((client, callback) => client.BeginAddOrUpdateModuleRoleRemoveFromExisting(ModuleRoleConverter.Convert(moduleRole), SiteConverter.Convert(site), callback, null), (client, asyncResult) => ModuleRoleConverter.Convert(client.EndAddOrUpdateModuleRoleRemoveFromExisting(asyncResult)));
        }

        /// <summary>
        /// Needs the site along with the role; nothing is returned beyond completion, and no error
        /// callback is passed.
        /// </summary>
        public virtual Task DeleteModuleRole(ModuleRoleModel moduleRole, SiteModel site) {
            return this.FromAsync((client, callback) => client.BeginDeleteModuleRole(ModuleRoleConverter.Convert(moduleRole), SiteConverter.Convert(site), callback, null), (client, asyncResult) => client.EndDeleteModuleRole(asyncResult));
        }

        /// <summary>
        /// The End result is returned as is with no converter, since it is already a sequence of
        /// strings; moduleId and newPrefix go to the service unchanged.
        /// </summary>
        public virtual Task<IEnumerable<string>> GetConflictingDeviceAddressesIfPrefixIsChangedForModule(SiteModel site, int moduleId, string newPrefix) {
            return this.FromAsync<IEnumerable<string>>((client, callback) => client.BeginGetConflictingDeviceAddressesIfPrefixIsChangedForModule(SiteConverter.Convert(site), moduleId, newPrefix, callback, null), (client, asyncResult) => client.EndGetConflictingDeviceAddressesIfPrefixIsChangedForModule(asyncResult));
        }
    }
}
