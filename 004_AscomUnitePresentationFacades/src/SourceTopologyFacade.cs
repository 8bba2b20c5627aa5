/*
 * Gives the presentation layer task-based access to the source topology service: events,
 * locations, organizations, hosts and related devices looked up by module, plus imports of source
 * organizations into a site or department. Each method pairs a Begin call with its End call
 * through FromAsync. Most lookups that ask for the whole range return the reply's Result property
 * rather than the reply itself. There are two accessors: SourceTopologyFacade.Instance, which is
 * created lazily and can be replaced, and SourceTopologyFacadeWeb.Instance, a fixed object built
 * when the type is initialized.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Presentation.Facades
{
    public class SourceTopologyFacade
    {
        private static ISourceTopologyFacade instance;

        public static ISourceTopologyFacade Instance
        {
            // Creates a new SourceTopologyFacadeWeb instead of reusing
            // SourceTopologyFacadeWeb.Instance, so the two accessors hand out different objects
            // unless one is assigned here.
            get => instance ?? (instance = new SourceTopologyFacadeWeb());
            set => instance = value;
        }
    }

    public class SourceTopologyFacadeWeb : FacadeWeb<ISourceTopologyServiceAsync>, ISourceTopologyFacade
    {
        private static readonly SourceTopologyFacadeWeb Facade = new SourceTopologyFacadeWeb();

        /// <summary>
        /// Passes 3 as a second base-constructor argument, which the relational mapping and rule
        /// management facades do not.
        /// </summary>
        public SourceTopologyFacadeWeb()
            : base(new Uri("Services/SourceTopologyServiceHost.svc", UriKind.Relative), 3)
        {
        }

        public static SourceTopologyFacadeWeb Instance
        {
            get { return Facade; }
        }

        # region Public Methods

        /// <summary>
        /// Index 0 and batch count int.MaxValue, as the paged overload below names them, ask for
        /// all events in one call. The reply's Result property is what the task yields.
        /// </summary>
        public virtual Task<IEnumerable<SourceEventDataContract>> GetSourceEventsByModule(int moduleId)
        {
            return this.FromAsync(
                (client, callback) => client.BeginGetSourceEventsByModule(moduleId, 0, int.MaxValue, callback, null),
                (client, asyncResult) => client.EndGetSourceEventsByModule(asyncResult).Result);
        }

        public virtual Task<IEnumerable<SourceLocationDataContract>> GetSourceLocationsByModule(int moduleId)
        {
            return this.FromAsync(
                (client, callback) => client.BeginGetSourceLocationsByModule(moduleId, 0, int.MaxValue, callback, null),
                (client, asyncResult) => client.EndGetSourceLocationsByModule(asyncResult).Result);
        }

        /// <summary>
        /// In this paged variant the caller picks index and batchCount, for example 100 and 50. It
        /// yields the whole SourceLocationResultDataContract instead of unwrapping Result, which is
        /// its only difference in handling from the overload above.
        /// </summary>
        public virtual Task<SourceLocationResultDataContract> GetSourceLocationsByModule(int moduleId, int index, int batchCount)
        {
            return this.FromAsync(
                (client, callback) => client.BeginGetSourceLocationsByModule(moduleId, index, batchCount, callback, null),
                (client, asyncResult) => client.EndGetSourceLocationsByModule(asyncResult));
        }

        public virtual Task<IEnumerable<SourceOrganizationDataContract>> GetSourceOrganizationsByModule(int moduleId)
        {
            return this.FromAsync(
                (client, callback) => client.BeginGetSourceOrganizationsByModule(moduleId, 0, int.MaxValue, callback, null),
                (client, asyncResult) => client.EndGetSourceOrganizationsByModule(asyncResult).Result);
        }

        /// <summary>
        /// Takes a list of module ids instead of one, but uses the same full-range request and
        /// Result unwrapping.
        /// </summary>
        public virtual Task<IEnumerable<SourceOrganizationDataContract>> GetSourceOrganizationsWithoutChildren(IEnumerable<int> moduleIdList)
        {
            return this.FromAsync(
                (client, callback) => client.BeginGetSourceOrganizationsWithoutChildren(moduleIdList, 0, int.MaxValue, callback, null),
                (client, asyncResult) => client.EndGetSourceOrganizationsWithoutChildren(asyncResult).Result);
        }

        /// <summary>
        /// Sends the organization ids with the site contract; the caller gets completion only, with
        /// no value.
        /// </summary>
        public virtual Task ImportSourceOrganization(IEnumerable<int> sourceOrganizationIds, SiteDataContract site)
        {
            return this.FromAsync(
                (client, callback) => client.BeginImportSourceOrganization(sourceOrganizationIds, site, callback, null),
                (client, asyncResult) => client.EndImportSourceOrganization(asyncResult));
        }

        /// <summary>
        /// Same as ImportSourceOrganization, with destinationDepartmentId sent between the ids and
        /// the site.
        /// </summary>
        public virtual Task ImportSourceOrganizationToDepartment(IEnumerable<int> sourceOrganizationIds, int destinationDepartmentId, SiteDataContract site)
        {
            return this.FromAsync(
                (client, callback) => client.BeginImportSourceOrganizationToDepartment(sourceOrganizationIds, destinationDepartmentId, site, callback, null),
                (client, asyncResult) => client.EndImportSourceOrganizationToDepartment(asyncResult));
        }

        /// <summary>
        /// Like the next two methods, this one is not virtual, so subclasses cannot override it. It
        /// sends no range pair and returns the End result as is.
        /// </summary>
        public Task<IEnumerable<SourceHostDataContract>> GetSourceHosts(int moduleId)
        {
            return this.FromAsync(
                (client, callback) => client.BeginGetSourceHosts(moduleId, callback, null),
                (client, asyncResult) => client.EndGetSourceHosts(asyncResult));
        }

        public Task<IEnumerable<RelatedDeviceDataContract>> GetAllRelatedDevices()
        {
            return this.FromAsync(
                (client, callback) => client.BeginGetAllRelatedDevices(callback, null), 
                (client, asyncResult) => client.EndGetAllRelatedDevices(asyncResult));
        }
        
        /// <summary>
        /// A device is identified by its Guid together with a console id, and the reply is a single
        /// description string.
        /// </summary>
        public Task<string> GetRelatedDeviceDescription(Guid deviceId, string consoleId)
        {
            return this.FromAsync(
                (client, callback) => client.BeginGetRelatedDeviceDescription(deviceId, consoleId, callback, null),
                (client, asyncResult) => client.EndGetRelatedDeviceDescription(asyncResult));
        }

        /// <summary>
        /// Sends the full-range pair even though a single organization comes back, and the End
        /// result is returned without Result unwrapping.
        /// </summary>
        public virtual Task<SourceOrganizationDataContract> GetSourceOrganizationById(int id)
        {
            return this.FromAsync(
                (client, callback) => client.BeginGetSourceOrganizationById(id, 0, int.MaxValue, callback, null),
                (client, asyncResult) => client.EndGetSourceOrganizationById(asyncResult));
        }

        /// <summary>
        /// A list of module ids goes in and a list of related module ids comes out, with no range
        /// pair.
        /// </summary>
        public virtual Task<IEnumerable<int>> GetRelatedModuleIdsByModuleIds(IEnumerable<int> moduleIds)
        {
            return this.FromAsync(
                (client, callback) => client.BeginGetRelatedModuleIdsByModuleIds(moduleIds, callback, null),
                (client, asyncResult) => client.EndGetRelatedModuleIdsByModuleIds(asyncResult));
        }

        #endregion
    }
}
