/*
 * Declares the client-side asynchronous form of the relational mapping contract, using the
 * Begin/End pattern that WCF supports with AsyncPattern = true. Setting Name to
 * IRelationalMappingService gives it the same contract name as the synchronous interface, so a
 * proxy built from it calls the same operations. A caller invokes BeginX with the usual arguments
 * plus an AsyncCallback and a state object. It then passes the returned IAsyncResult to EndX,
 * which yields the result or raises a declared fault. The interface extends only
 * IServiceMetadataAsync, so GetVersions and GetEnvironment are reachable through it but GetStatus
 * is not.
 */
using Ascom.Unite.Services.DataContracts.ServiceFaults;
using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace Ascom.Unite.Services.DataContracts
{
    [ServiceContract(Namespace = "http://ascom.com/Unite", Name = "IRelationalMappingService")]
    public interface IRelationalMappingServiceAsync : IServiceMetadataAsync
    {
        /// <summary>
        /// Only the Begin methods carry OperationContract and FaultContract. WCF pairs each one
        /// with the End method of the same name, so the End methods take no attributes of their
        /// own.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        IAsyncResult BeginGetMapsByKind(int ownerId, MapKind kind, int index, int batchCount, AsyncCallback callback, Object asyncState);
        MapResultDataContract EndGetMapsByKind(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        IAsyncResult BeginGetMapsByOwner(int ownerId, int index, int batchCount, AsyncCallback callback, Object asyncState);
        MapResultDataContract EndGetMapsByOwner(IAsyncResult result);

        /// <summary>
        /// As in the synchronous contract, only the four map writes list MapOwnerVersionFault; that
        /// fault surfaces when the matching End method is called.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(MapOwnerVersionFault))]
        IAsyncResult BeginAddMaps(IEnumerable<RelationalMapDataContract> mapsToAdd, MapOwnerDataContract mapOwner, int organizationId, AsyncCallback callback, Object asyncState);
        MapResultDataContract EndAddMaps(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(MapOwnerVersionFault))]
        IAsyncResult BeginAddMapsByIntegrationId(IEnumerable<RelationalMapDataContract> mapsToAdd, MapOwnerDataContract mapOwner, int organizationId, int integrationId, AsyncCallback callback, Object asyncState);
        MapResultDataContract EndAddMapsByIntegrationId(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(MapOwnerVersionFault))]
        IAsyncResult BeginDeleteMaps(IEnumerable<int> mapIdList, MapOwnerDataContract mapOwner, AsyncCallback callback, Object asyncState);
        MapResultDataContract EndDeleteMaps(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(MapOwnerVersionFault))]
        IAsyncResult BeginDeleteMapsByIntegrationId(IEnumerable<int> mapIdList, MapOwnerDataContract mapOwner, int integrationId, AsyncCallback callback, Object asyncState);
        MapResultDataContract EndDeleteMapsByIntegrationId(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        IAsyncResult BeginGetOwnerById(int ownerId, AsyncCallback callback, Object asyncState);
        MapOwnerDataContract EndGetOwnerById(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        IAsyncResult BeginGetOwnerByName(String ownerName, AsyncCallback callback, Object asyncState);
        MapOwnerDataContract EndGetOwnerByName(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        IAsyncResult BeginAddOwner(String ownerName, AsyncCallback callback, Object asyncState);
        MapOwnerDataContract EndAddOwner(IAsyncResult result);

        /// <summary>
        /// EndDeleteOwner returns void, but it must still be called to complete the call and to
        /// observe any fault.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        IAsyncResult BeginDeleteOwner(int ownerId, AsyncCallback callback, Object asyncState);
        void EndDeleteOwner(IAsyncResult result);
    }
}
