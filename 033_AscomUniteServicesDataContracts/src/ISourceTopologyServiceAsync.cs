/*
 * Declares the Begin/End form of the source topology contract under the name
 * ISourceTopologyService, so a proxy built from it calls the same eleven operations as the
 * synchronous interface. Each BeginX takes its operation's arguments plus an AsyncCallback and a
 * state object and returns an IAsyncResult. That IAsyncResult must be passed to the matching EndX,
 * which yields the result or raises a declared fault. Through IServiceMetadataAsync it also offers
 * the metadata calls, but not GetStatus.
 */
using Ascom.Unite.Services.DataContracts.ServiceFaults;
using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace Ascom.Unite.Services.DataContracts
{
    [ServiceContract(Namespace = "http://ascom.com/Unite", Name = "ISourceTopologyService")]
    public interface ISourceTopologyServiceAsync : IServiceMetadataAsync
    {
        /// <summary>
        /// Each Begin method here declares only LicenseValidationServiceFault, as the synchronous
        /// operations do. Claim attributes appear only on the synchronous contract.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        IAsyncResult BeginGetSourceEventsByModule(int moduleId, int index, int batchCount, AsyncCallback callback, Object asyncState);
        SourceEventResultDataContract EndGetSourceEventsByModule(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        IAsyncResult BeginGetSourceLocationsByModule(int moduleId, int index, int batchCount, AsyncCallback callback, Object asyncState);
        SourceLocationResultDataContract EndGetSourceLocationsByModule(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        IAsyncResult BeginGetSourceOrganizationsByModule(int moduleId, int index, int batchCount, AsyncCallback callback, Object asyncState);
        SourceOrganizationResultDataContract EndGetSourceOrganizationsByModule(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        IAsyncResult BeginGetSourceOrganizationsWithoutChildren(IEnumerable<int> moduleIdList, int index, int batchCount, AsyncCallback callback, Object asyncState);
        SourceOrganizationResultDataContract EndGetSourceOrganizationsWithoutChildren(IAsyncResult result);

        /// <summary>
        /// The two import End methods return void. Calling them is still how the caller completes
        /// the call and learns of a fault, since the operation reports nothing else.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        IAsyncResult BeginImportSourceOrganization(IEnumerable<int> sourceOrganizationIds, SiteDataContract site, AsyncCallback callback, Object asyncState);
        void EndImportSourceOrganization(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        IAsyncResult BeginImportSourceOrganizationToDepartment(IEnumerable<int> sourceOrganizationIds, int destinationDepartmentId, SiteDataContract site, AsyncCallback callback, Object asyncState);
        void EndImportSourceOrganizationToDepartment(IAsyncResult result);

        /// <summary>
        /// EndGetSourceOrganizationById yields one organization, even though its Begin method takes
        /// an index and a batchCount.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        IAsyncResult BeginGetSourceOrganizationById(int id, int index, int batchCount, AsyncCallback callback, Object asyncState);
        SourceOrganizationDataContract EndGetSourceOrganizationById(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        IAsyncResult BeginGetRelatedModuleIdsByModuleIds(IEnumerable<int> moduleIds, AsyncCallback callback, Object asyncState);
        IEnumerable<int> EndGetRelatedModuleIdsByModuleIds(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        IAsyncResult BeginGetAllRelatedDevices(AsyncCallback callback, Object asyncState);
        IEnumerable<RelatedDeviceDataContract> EndGetAllRelatedDevices(IAsyncResult result);

        /// <summary>
        /// WCF matches these pairs to the synchronous operations by name. GetSourceHosts and
        /// GetRelatedDeviceDescription appear in a different order than in the synchronous
        /// interface, and that order has no effect on the matching.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        IAsyncResult BeginGetSourceHosts(int moduleId, AsyncCallback callback, Object asyncState);
        IEnumerable<SourceHostDataContract> EndGetSourceHosts(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        IAsyncResult BeginGetRelatedDeviceDescription(System.Guid deviceId, string consoleId, AsyncCallback callback, Object asyncState);
        string EndGetRelatedDeviceDescription(IAsyncResult result);
    }
}
