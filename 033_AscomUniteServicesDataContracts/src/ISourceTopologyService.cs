/*
 * Declares the synchronous source topology contract: per-module reads of events, locations and
 * organizations; imports of source organizations; and lookups of related modules, devices and
 * hosts. It also serves GetVersions, GetEnvironment and GetStatus through the contracts it
 * extends. Every operation may return a LicenseValidationServiceFault. Reads carry a
 * SourceTopologyRead claim attribute, and the two imports carry a SourceTopologyCreate one.
 */
using Ascom.Unite.Services.Authorization;
using Ascom.Unite.Services.DataContracts.ServiceFaults;
using System.Collections.Generic;
using System.ServiceModel;

namespace Ascom.Unite.Services.DataContracts
{
    [ServiceContract(Namespace = "http://ascom.com/Unite")]
    public interface ISourceTopologyService : IServiceMetadata, IServiceSupervision
    {
        /// <summary>
        /// The three per-module reads share one shape: a module id plus an index and a batchCount.
        /// Each returns its own result contract type rather than a bare list.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim("urn:claim:unite/service", "SourceTopologyRead", false)]
        SourceEventResultDataContract GetSourceEventsByModule(int moduleId, int index, int batchCount);

        [OperationContract]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim("urn:claim:unite/service", "SourceTopologyRead", false)]
        SourceLocationResultDataContract GetSourceLocationsByModule(int moduleId, int index, int batchCount);

        [OperationContract]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim("urn:claim:unite/service", "SourceTopologyRead", false)]
        SourceOrganizationResultDataContract GetSourceOrganizationsByModule(int moduleId, int index, int batchCount);

        /// <summary>
        /// This read takes a list of module ids instead of one, yet returns the same organization
        /// result type as GetSourceOrganizationsByModule.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim("urn:claim:unite/service", "SourceTopologyRead", false)]
        SourceOrganizationResultDataContract GetSourceOrganizationsWithoutChildren(IEnumerable<int> moduleIdList, int index, int batchCount);

        /// <summary>
        /// Import adds organizations, so it is guarded by the SourceTopologyCreate claim. It returns
        /// nothing, so success shows only as the absence of a fault.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim("urn:claim:unite/service", "SourceTopologyCreate", false)]
        void ImportSourceOrganization(IEnumerable<int> sourceOrganizationIds, SiteDataContract site);

        /// <summary>
        /// Works like ImportSourceOrganization with an extra destinationDepartmentId, and likewise
        /// returns nothing.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim("urn:claim:unite/service", "SourceTopologyCreate", false)]
        void ImportSourceOrganizationToDepartment(IEnumerable<int> sourceOrganizationIds, int destinationDepartmentId, SiteDataContract site);

        /// <summary>
        /// It returns a single organization, but it still takes an index and a batchCount like the
        /// list reads.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim("urn:claim:unite/service", "SourceTopologyRead", false)]
        SourceOrganizationDataContract GetSourceOrganizationById(int id, int index, int batchCount);

        [OperationContract]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim("urn:claim:unite/service", "SourceTopologyRead", false)]
        IEnumerable<int> GetRelatedModuleIdsByModuleIds(IEnumerable<int> moduleIds);

        [OperationContract]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim("urn:claim:unite/service", "SourceTopologyRead", false)]
        IEnumerable<RelatedDeviceDataContract> GetAllRelatedDevices();

        /// <summary>
        /// Identifies a device by a Guid plus a console id string and returns a plain string.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim("urn:claim:unite/service", "SourceTopologyRead", false)]
        string GetRelatedDeviceDescription(System.Guid deviceId, string consoleId);

        [OperationContract]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim("urn:claim:unite/service", "SourceTopologyRead", false)]
        IEnumerable<SourceHostDataContract> GetSourceHosts(int moduleId);
    }
}
