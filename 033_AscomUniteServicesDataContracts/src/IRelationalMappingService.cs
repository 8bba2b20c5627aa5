/*
 * Declares the synchronous WCF contract for relational maps and their owners: reads of an owner's
 * maps, optionally by MapKind; bulk adds and deletes of maps; and lookup, creation and deletion of
 * owners. Because it extends IServiceMetadata and IServiceSupervision, an endpoint for it also
 * serves GetVersions, GetEnvironment and GetStatus. Every operation may return a
 * LicenseValidationServiceFault. Reads carry a RelationalMappingRead claim attribute and writes a
 * RelationalMappingWrite one. The async interface below declares the same ten operations under the
 * same contract name.
 */
using Ascom.Unite.Services.Authorization;
using Ascom.Unite.Services.DataContracts.ServiceFaults;
using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace Ascom.Unite.Services.DataContracts
{
    [ServiceContract(Namespace = "http://ascom.com/Unite")]
    public interface IRelationalMappingService : IServiceMetadata, IServiceSupervision
    {
        /// <summary>
        /// Both map reads return a MapResultDataContract and take an index and a batchCount beside
        /// the owner id; GetMapsByKind adds a MapKind argument.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim("urn:claim:unite/service", "RelationalMappingRead", false)]
        MapResultDataContract GetMapsByKind(int ownerId, MapKind kind, int index, int batchCount);

        [OperationContract]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim("urn:claim:unite/service", "RelationalMappingRead", false)]
        MapResultDataContract GetMapsByOwner(int ownerId, int index, int batchCount);

        /// <summary>
        /// Map writes pass the owner as a whole MapOwnerDataContract rather than an id. Only these
        /// four operations declare MapOwnerVersionFault, so a client adding or deleting maps must
        /// handle that typed fault as well as the license fault.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(MapOwnerVersionFault))]
        [RequireClaim("urn:claim:unite/service", "RelationalMappingWrite", false)]
        MapResultDataContract AddMaps(IEnumerable<RelationalMapDataContract> mapsToAdd, MapOwnerDataContract mapOwner, int organizationId);

        [OperationContract]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(MapOwnerVersionFault))]
        [RequireClaim("urn:claim:unite/service", "RelationalMappingWrite", false)]
        MapResultDataContract DeleteMaps(IEnumerable<int> mapIdList, MapOwnerDataContract mapOwner);

        /// <summary>
        /// The ByIntegrationId variants take the same arguments as AddMaps and DeleteMaps plus an
        /// integrationId, and declare the same faults and write claim.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(MapOwnerVersionFault))]
        [RequireClaim("urn:claim:unite/service", "RelationalMappingWrite", false)]
        MapResultDataContract AddMapsByIntegrationId(IEnumerable<RelationalMapDataContract> mapsToAdd, MapOwnerDataContract mapOwner, int organizationId, int integrationId);

        [OperationContract]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(MapOwnerVersionFault))]
        [RequireClaim("urn:claim:unite/service", "RelationalMappingWrite", false)]
        MapResultDataContract DeleteMapsByIntegrationId(IEnumerable<int> mapIdList, MapOwnerDataContract mapOwner, int integrationId);

        [OperationContract]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim("urn:claim:unite/service", "RelationalMappingRead", false)]
        MapOwnerDataContract GetOwnerById(int ownerId);

        [OperationContract]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim("urn:claim:unite/service", "RelationalMappingRead", false)]
        MapOwnerDataContract GetOwnerByName(String ownerName);

        [OperationContract]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim("urn:claim:unite/service", "RelationalMappingWrite", false)]
        MapOwnerDataContract AddOwner(String ownerName);

        [OperationContract]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim("urn:claim:unite/service", "RelationalMappingWrite", false)]
        void DeleteOwner(int ownerId);
    }
}
