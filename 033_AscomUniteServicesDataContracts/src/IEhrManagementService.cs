namespace Ascom.Unite.Services.DataContracts
{
    using System.Collections.Generic;
    using System.ServiceModel;

    using Ascom.Unite.Services.Authorization;
    using Ascom.Unite.Services.DataContracts.ServiceFaults;

    /// <summary>
    /// EHR Management service interface.
    /// </summary>
    [ServiceContract(Namespace = "http://ascom.com/Unite")]
    public interface IEhrManagementService : IServiceSupervision
    {
        #region Read methods

        /// <summary>
        /// Retrieve all existing, well-known message fields.
        /// </summary>
        /// <returns>List of message fields.</returns>
        [OperationContract]
        [RequireClaim("urn:claim:unite/service", "EhrManagementRead", false)]
        IEnumerable<MessageFieldDataContract> GetMessageFields();

        /// <summary>
        /// Retrieve a specific message field, by id.
        /// </summary>
        /// <param name="id">Message field id.</param>
        /// <returns>A message field.</returns>
        [OperationContract]
        [RequireClaim("urn:claim:unite/service", "EhrManagementRead", false)]
        MessageFieldDataContract GetMessageField(int id);

        /// <summary>
        /// Delete a message field.
        /// </summary>
        /// <param name="id">Id of the message field to delete.</param>
        [OperationContract]
        [RequireClaim("urn:claim:unite/service", "EhrManagementDelete", false)]
        void DeleteMessageField(int id);

        /// <summary>
        /// Add a message field.
        /// </summary>
        /// <param name="messageFieldDataContract">The message field to add.</param>
        /// <param name="parentId">The id of the parent message field, or 0.</param>
        /// <returns>The added message field.</returns>
        [OperationContract]
        [RequireClaim("urn:claim:unite/service", "EhrManagementWrite", false)]
        MessageFieldDataContract AddMessageField(MessageFieldDataContract messageFieldDataContract, int parentId);

        /// <summary>
        /// Add or update an EHR element.
        /// </summary>
        /// <param name="ehrElementDataContract">The EHR element data contract.</param>
        /// <returns>The EHR element, including the new values.</returns>
        [OperationContract]
        [RequireClaim("urn:claim:unite/service", "EhrManagementWrite", false)]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        EhrElementDataContract Save(EhrElementDataContract ehrElementDataContract);

        /// <summary>
        /// Retrieve a specific EHR mapping.
        /// </summary>
        /// <param name="id">Mapping id.</param>
        /// <returns>A mapping.</returns>
        [OperationContract]
        [RequireClaim("urn:claim:unite/service", "EhrManagementRead", false)]
        EhrMappingDataContract GetMapping(int id);

        /// <summary>
        /// Retrieve the integration config given the id.
        /// </summary>
        /// <param name="id">Integration id.</param>
        /// <returns>The integration data contract.</returns>
        [OperationContract]
        [RequireClaim("urn:claim:unite/service", "EhrManagementRead", false)]
        EhrIntegrationDataContract GetIntegration(int id);

        /// <summary>
        /// Check if the integration is EHR-mapped.
        /// </summary>
        /// <param name="integrationId">Integration id.</param>
        /// <returns>True if the integration is EHR-mapped.</returns>
        [OperationContract]
        [RequireClaim("urn:claim:unite/service", "EhrManagementRead", false)]
        bool IsIntegrationMappedToAnEhrSystem(int integrationId);

        /// <summary>
        /// Delete all configured mappings for the given integration.
        /// </summary>
        /// <param name="integrationId">The id of the integration for which mappings should be deleted.</param>
        [OperationContract]
        [RequireClaim("urn:claim:unite/service", "EhrManagementDelete", false)]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        void ClearMappings(int integrationId);
        #endregion
    }
}
