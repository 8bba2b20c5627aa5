namespace Ascom.Unite.Services.DataContracts
{
    /// <summary>Service interface that defines the ehr-management service operations.
    /// </summary>
    [System.ServiceModel.ServiceContractAttribute(Namespace = Ascom.Unite.Services.DataContracts.Namespaces.UniteServiceNamespace, Name = "IEhrManagementService")]
    public interface IEhrManagementServiceAsync : IServiceBase
    {
        # region Message Fields

        /// <summary>Used to get all message fields</summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true)]
        System.IAsyncResult BeginGetMessageFields(System.AsyncCallback callback, object asyncState);

        /// <summary>Used to end asynchronous to get all message fields</summary>
        System.Collections.Generic.IEnumerable<MessageFieldDataContract> EndGetMessageFields(System.IAsyncResult result);

        /// <summary>Used to get one message field</summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true)]
        System.IAsyncResult BeginGetMessageField(int id, System.AsyncCallback callback, object asyncState);

        /// <summary>Used to end asynchronous to get one message field</summary>
        MessageFieldDataContract EndGetMessageField(System.IAsyncResult result);

        /// <summary>Used to delete message field</summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true)]
        System.IAsyncResult BeginDeleteMessageField(int id, System.AsyncCallback callback, object asyncState);

        /// <summary>Used to end asynchronous to delete message field</summary>
        void EndDeleteMessageField(System.IAsyncResult result);

        /// <summary>Used to add message field</summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true)]
        System.IAsyncResult BeginAddMessageField(MessageFieldDataContract messageFieldDataContract, int parentId, System.AsyncCallback callback, object asyncState);

        /// <summary>Used to end asynchronous to add message field</summary>
        MessageFieldDataContract EndAddMessageField(System.IAsyncResult result);

        /// <summary>Used to update message field</summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true)]
        System.IAsyncResult BeginUpdateMessageField(MessageFieldDataContract messageFieldDataContract, System.AsyncCallback callback, object asyncState);

        /// <summary>Used to end asynchronous to update message field</summary>
        MessageFieldDataContract EndUpdateMessageField(System.IAsyncResult result);

        # endregion Message Fields

        # region Integration

        /// <summary>Used to create or modify the main Integration element for an ehr system.</summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true)]
        [System.ServiceModel.FaultContractAttribute(typeof(ServiceFaults.ModuleOperationServiceFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(ServiceFaults.ModuleCommunicationServiceFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(ServiceFaults.EndpointNotFoundServiceFault))]
        System.IAsyncResult BeginSave(EhrElementDataContract ehrElementDataContract, System.AsyncCallback callback, object asyncState);

        /// <summary>Used to end asynchronous save.</summary>
        EhrElementDataContract EndSave(System.IAsyncResult result);

        /// <summary>Used to get an integration entry by id.</summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true)]
        System.IAsyncResult BeginGetIntegration(int id, System.AsyncCallback callback, object asyncState);

        /// <summary>Used to end asynchronously get integration entry by id.</summary>
        EhrIntegrationDataContract EndGetIntegration(System.IAsyncResult result);

        /// <summary>
        /// Used to set the message prototype for integration.
        /// Contains around the message with all the message fields. The service will add
        /// everything or modify everything according for the complete message with all its
        /// fields. If some fields are not included into the complete message, these fields will
        /// be deleted. The communication must be complete.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true)]
        [System.ServiceModel.FaultContractAttribute(typeof(ServiceFaults.ModuleOperationServiceFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(ServiceFaults.ModuleCommunicationServiceFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(ServiceFaults.LicenseValidationServiceFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(ServiceFaults.InvalidIntegrationStateServiceFault))]
        System.IAsyncResult BeginSetMessagePrototype(IntegrationEngineDataContract integrationEngineData, System.AsyncCallback callback, object asyncState);

        /// <summary>Used to end asynchronous set message prototype.</summary>
        void EndSetMessagePrototype(System.IAsyncResult result);

        # endregion Integration

        #region translation

        /// <summary>
        /// Add a translation to an integration engine table.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true)]
        [System.ServiceModel.FaultContractAttribute(typeof(ServiceFaults.ModuleOperationServiceFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(ServiceFaults.ModuleCommunicationServiceFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(ServiceFaults.LicenseValidationServiceFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(ServiceFaults.InvalidIntegrationStateServiceFault))]
        System.IAsyncResult BeginAddTranslationTable(TranslationTableDataContract translationTableDataContract, System.AsyncCallback callback, object asyncState);
        /// End asynchronous add translation table
        void EndAddTranslationTable(System.IAsyncResult result);

        /// <summary>
        /// Delete the translation table
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true)]
        [System.ServiceModel.FaultContractAttribute(typeof(ServiceFaults.ModuleOperationServiceFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(ServiceFaults.ModuleCommunicationServiceFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(ServiceFaults.LicenseValidationServiceFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(ServiceFaults.InvalidIntegrationStateServiceFault))]
        System.IAsyncResult BeginDeleteTranslationTable(int id, System.AsyncCallback callback, object asyncState);
        /// End asynchronous delete translation table
        void EndDeleteTranslationTable(System.IAsyncResult result);

        /// <summary>Used to get translation table.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true)]
        [System.ServiceModel.FaultContractAttribute(typeof(ServiceFaults.ModuleOperationServiceFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(ServiceFaults.ModuleCommunicationServiceFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(ServiceFaults.LicenseValidationServiceFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(ServiceFaults.InvalidIntegrationStateServiceFault))]
        System.IAsyncResult BeginGetTranslationTable(int id, System.AsyncCallback callback, object asyncState);

        /// <summary>Used to end asynchronous get translation table.
        /// </summary>
        TranslationTableDataContract EndGetTranslationTable(System.IAsyncResult result);

        /// <summary>Used to get translation table id list.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true)]
        [System.ServiceModel.FaultContractAttribute(typeof(ServiceFaults.ModuleOperationServiceFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(ServiceFaults.ModuleCommunicationServiceFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(ServiceFaults.LicenseValidationServiceFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(ServiceFaults.InvalidIntegrationStateServiceFault))]
        System.IAsyncResult BeginGetTranslationTableIdList(System.AsyncCallback callback, object asyncState);

        /// <summary>Used to end asynchronous get translation table id list
        /// </summary>
        int[] EndGetTranslationTableIdList(System.IAsyncResult result);
        # endregion

        #region Context

        /// <summary>Check if the integration is mapped to an ehr context.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true)]
        [System.ServiceModel.FaultContractAttribute(typeof(ServiceFaults.ModuleOperationServiceFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(ServiceFaults.ModuleCommunicationServiceFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(ServiceFaults.LicenseValidationServiceFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(ServiceFaults.InvalidIntegrationStateServiceFault))]
        System.IAsyncResult BeginIsIntegrationMappedToAnEhrSystem(int integrationId, System.AsyncCallback callback, object asyncState);

        /// <summary>Used to end asynchronous check if the integration is mapped to an ehr context.</summary>
        bool EndIsIntegrationMappedToAnEhrSystem(System.IAsyncResult result);

        /// <summary>Clear the existing mappings of this integration to db (ehr) locations and organizations.</summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true)]
        [System.ServiceModel.FaultContractAttribute(typeof(ServiceFaults.ModuleOperationServiceFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(ServiceFaults.ModuleCommunicationServiceFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(ServiceFaults.LicenseValidationServiceFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(ServiceFaults.InvalidIntegrationStateServiceFault))]
        System.IAsyncResult BeginClearMappings(int integrationId, System.AsyncCallback callback, object asyncState);

        /// <summary>Used to end asynchronous clear the existing mappings.</summary>
        bool EndClearMappings(System.IAsyncResult result);
        #endregion
    }
}
