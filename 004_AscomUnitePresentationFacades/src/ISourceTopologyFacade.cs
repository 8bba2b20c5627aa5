using Ascom.Unite.Services.DataContracts;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Ascom.Unite.Presentation.Facades
{
    /// <summary>
    /// Contract for topology imported from source modules. It inherits the dialog and exception
    /// helpers of IFacadeBase. GetSourceLocationsByModule has two overloads: one returns every
    /// location, and the other returns a window starting at index and holding at most batchCount
    /// items. To page through the results, advance index by batchCount on each call. For example,
    /// index 0 with a batchCount of 100, then index 100, and so on, until a batch comes back short.
    /// GetRelatedDeviceDescription takes the console id as a string, while the device id is a Guid.
    /// The import members return a plain Task and take no error callback, so a failed import faults
    /// the Task.
    /// </summary>
    public interface ISourceTopologyFacade : IFacadeBase
    {
        /// <summary>
        /// Gets the source events by module identifier.
        /// </summary>
        /// <param name="moduleId">The module identifier.</param>
        /// <returns>List of sources topology events.</returns>
        Task<IEnumerable<SourceEventDataContract>> GetSourceEventsByModule(int moduleId);

        /// <summary>
        /// Gets the source locations by module identifier.
        /// </summary>
        /// <param name="moduleId">The module identifier.</param>
        /// <returns>List of source locations that match with the module identifier</returns>
        Task<IEnumerable<SourceLocationDataContract>> GetSourceLocationsByModule(int moduleId);

        /// <summary>
        /// Gets the source locations by module identifier.
        /// </summary>
        /// <param name="moduleId">The module identifier.</param>
        /// <param name="index">The (starting from) index position to retrieve with in the collection.</param>
        /// <param name="batchCount">The number of source locations to return with in the batch window.</param>
        /// <returns>List of source locations that match with the module identifier with in the requested range and count.</returns>
        /// <returns>Source location result that contains the list of source locations in a batch that match with the module identifier.</returns>
        Task<SourceLocationResultDataContract> GetSourceLocationsByModule(int moduleId, int index, int batchCount);

        /// <summary>
        /// Gets the source organizations by module identifier.
        /// </summary>
        /// <param name="moduleId">The module identifier.</param>
        /// <returns>List of source organizations</returns>
        Task<IEnumerable<SourceOrganizationDataContract>> GetSourceOrganizationsByModule(int moduleId);

        /// <summary>
        /// Gets the source organizations by module identifier.
        /// </summary>
        /// <param name="moduleIdList">The list of module identifiers.</param>
        /// <returns>List of source organizations that match with the list of module identifiers</returns>
        Task<IEnumerable<SourceOrganizationDataContract>> GetSourceOrganizationsWithoutChildren(
            IEnumerable<int> moduleIdList);

        /// <summary>
        /// Gets the source organization by identifier.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns>A source organization that match with the identifier</returns>
        Task<SourceOrganizationDataContract> GetSourceOrganizationById(int id);

        /// <summary>
        /// Gets the related module ids by module ids.
        /// </summary>
        /// <param name="moduleIds">The list of module identifiers.</param>
        /// <returns>List of module ids that related with the list of module identifiers</returns>
        Task<IEnumerable<int>> GetRelatedModuleIdsByModuleIds(IEnumerable<int> moduleIds);

        /// <summary>
        /// Imports the source organization.
        /// </summary>
        /// <param name="sourceOrganizationIds">The source organization identifier.</param>
        /// <param name="site">The site.</param>
        Task ImportSourceOrganization(IEnumerable<int> sourceOrganizationIds, SiteDataContract site);

        /// <summary>
        /// Imports the source organization to department.
        /// </summary>
        /// <param name="sourceOrganizationIds">The source organization identifier.</param>
        /// <param name="site">The site.</param>
        Task ImportSourceOrganizationToDepartment(IEnumerable<int> sourceOrganizationIds, int destinationDepartmentId, SiteDataContract site);

        /// <summary>
        /// Gets the source hosts by module ids.
        /// </summary>
        /// <param name="moduleId">The module identifier.</param>
        /// <returns>The list of source hosts</returns>
        Task<IEnumerable<SourceHostDataContract>> GetSourceHosts(int moduleId);

        /// <summary>
        /// Gets the relatedDevice list from the list of module ids
        /// </summary>
        /// <returns>The list of related devices</returns>
        Task<IEnumerable<RelatedDeviceDataContract>> GetAllRelatedDevices();

        /// <summary>
        /// Gets the device description
        /// </summary>
        /// /// <param name="deviceId">GUID of the Device</param>
        /// /// <param name="consoleId">GUID of the console</param>
        /// <returns>The device description of the device from the DCM device</returns>
        Task<string> GetRelatedDeviceDescription(Guid deviceId, string consoleId);
    }
}
