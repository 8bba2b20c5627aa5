using System;
using System.Collections.Generic;
using System.ServiceModel;
using Ascom.Unite.Services.Authorization;

namespace Ascom.Unite.Services.DataContracts
{
    /// <summary>
    /// WCF service interface to the data link database tables
    /// </summary>
    [ServiceContract(Namespace = "http://ascom.com/Unite")]
    public interface IDataLinkService : IServiceMetadata, IServiceBase, IServiceSupervision
    {
        #region Add links

        /// <summary>
        /// Adds a link
        /// </summary>
        /// <param name="userId">User identifier on the Platform</param>
        /// <param name="foreignObjectType">Type of foreign object</param>
        /// <param name="foreignId">Object identifier of the foreign object (id/serial number/...)</param>
        /// <param name="applicationIdentifier">GUID identifying the application</param>
        /// <param name="linkKind">Enumeration - <see cref="DataLinkKindDataContract" /></param>
        /// <param name="endpoint">Configuration of access to the linking application's data links service</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaults.ServiceFault))]
        [FaultContract(typeof(ServiceFaults.EndpointNotFoundServiceFault))]
        [RequireClaim("urn:claim:unite/service", "DataIntegrationWrite", false)]
        void AddLinkToUser(int userId, string foreignObjectType, string foreignId,
            Guid applicationIdentifier, DataLinkKindDataContract linkKind, ServerEndpointDataContract endpoint);

        /// <summary>
        /// Adds a link
        /// </summary>
        /// <param name="organizationId">Organization identifier on the Platform</param>
        /// <param name="foreignObjectType">Type of foreign object</param>
        /// <param name="foreignId">Object identifier of the foreign object (id/serial number/...)</param>
        /// <param name="applicationIdentifier">GUID identifying the application</param>
        /// <param name="linkKind">Enumeration - <see cref="DataLinkKindDataContract" /></param>
        /// <param name="endpoint">Configuration of access to the linking application's data links service</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaults.ServiceFault))]
        [FaultContract(typeof(ServiceFaults.EndpointNotFoundServiceFault))]
        [RequireClaim("urn:claim:unite/service", "DataIntegrationWrite", false)]
        void AddLinkToOrganization(int organizationId, string foreignObjectType, string foreignId,
            Guid applicationIdentifier, DataLinkKindDataContract linkKind, ServerEndpointDataContract endpoint);

        /// <summary>
        /// Adds a link
        /// </summary>
        /// <param name="locationId">Location identifier on the Platform</param>
        /// <param name="foreignObjectType">Type of foreign object</param>
        /// <param name="foreignId">Object identifier of the foreign object (id/serial number/...)</param>
        /// <param name="applicationIdentifier">GUID identifying the application</param>
        /// <param name="linkKind">Enumeration - <see cref="DataLinkKindDataContract" /></param>
        /// <param name="endpoint">Configuration of access to the linking application's data links service</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaults.ServiceFault))]
        [FaultContract(typeof(ServiceFaults.EndpointNotFoundServiceFault))]
        [RequireClaim("urn:claim:unite/service", "DataIntegrationWrite", false)]
        void AddLinkToLocation(int locationId, string foreignObjectType, string foreignId,
            Guid applicationIdentifier, DataLinkKindDataContract linkKind, ServerEndpointDataContract endpoint);

        /// <summary>
        /// Adds a link
        /// </summary>
        /// <param name="messageGroupId">Message/messaging group identifier on the Platform</param>
        /// <param name="foreignObjectType">Type of foreign object</param>
        /// <param name="foreignId">Object identifier of the foreign object (id/serial number/...)</param>
        /// <param name="applicationIdentifier">GUID identifying the application</param>
        /// <param name="linkKind">Enumeration - <see cref="DataLinkKindDataContract" /></param>
        /// <param name="endpoint">Configuration of access to the linking application's data links service</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaults.ServiceFault))]
        [FaultContract(typeof(ServiceFaults.EndpointNotFoundServiceFault))]
        [RequireClaim("urn:claim:unite/service", "DataIntegrationWrite", false)]
        void AddLinkToMessagingGroup(int messageGroupId, string foreignObjectType, string foreignId,
            Guid applicationIdentifier, DataLinkKindDataContract linkKind, ServerEndpointDataContract endpoint);

        /// <summary>
        /// Adds a link
        /// </summary>
        /// <param name="deviceAddressId">Device address identifier on the Platform</param>
        /// <param name="foreignObjectType">Type of foreign object</param>
        /// <param name="foreignId">Object identifier of the foreign object (id/serial number/...)</param>
        /// <param name="applicationIdentifier">GUID identifying the application</param>
        /// <param name="linkKind">Enumeration - <see cref="DataLinkKindDataContract" /></param>
        /// <param name="endpoint">Configuration of access to the linking application's data links service</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaults.ServiceFault))]
        [FaultContract(typeof(ServiceFaults.EndpointNotFoundServiceFault))]
        [RequireClaim("urn:claim:unite/service", "DataIntegrationWrite", false)]
        void AddLinkToDeviceAddress(int deviceAddressId, string foreignObjectType, string foreignId,
            Guid applicationIdentifier, DataLinkKindDataContract linkKind, ServerEndpointDataContract endpoint);

        /// <summary>
        /// Adds a link
        /// </summary>
        /// <param name="eventKindId">Event kind identifier on the Platform</param>
        /// <param name="foreignObjectType">Type of foreign object</param>
        /// <param name="foreignId">Object identifier of the foreign object (id/serial number/...)</param>
        /// <param name="applicationIdentifier">GUID identifying the application</param>
        /// <param name="linkKind">Enumeration - <see cref="DataLinkKindDataContract" /></param>
        /// <param name="endpoint">Configuration of access to the linking application's data links service</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaults.ServiceFault))]
        [FaultContract(typeof(ServiceFaults.EndpointNotFoundServiceFault))]
        [RequireClaim("urn:claim:unite/service", "DataIntegrationWrite", false)]
        void AddLinkToEventKind(Guid eventKindId, string foreignObjectType, string foreignId,
            Guid applicationIdentifier, DataLinkKindDataContract linkKind, ServerEndpointDataContract endpoint);

        /// <summary>
        /// Adds a link
        /// </summary>
        /// <param name="assignmentAreaId">Assignment area identifier on the Platform</param>
        /// <param name="foreignObjectType">Type of foreign object</param>
        /// <param name="foreignId">Object identifier of the foreign object (id/serial number/...)</param>
        /// <param name="applicationIdentifier">GUID identifying the application</param>
        /// <param name="linkKind">Enumeration - <see cref="DataLinkKindDataContract" /></param>
        /// <param name="endpoint">Configuration of access to the linking application's data links service</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaults.ServiceFault))]
        [FaultContract(typeof(ServiceFaults.EndpointNotFoundServiceFault))]
        [RequireClaim("urn:claim:unite/service", "DataIntegrationWrite", false)]
        void AddLinkToAssignmentArea(int assignmentAreaId, string foreignObjectType, string foreignId,
            Guid applicationIdentifier, DataLinkKindDataContract linkKind, ServerEndpointDataContract endpoint);

        /// <summary>
        /// Adds a link
        /// </summary>
        /// <param name="integrationId">Integration identifier on the Platform</param>
        /// <param name="foreignObjectType">Type of foreign object</param>
        /// <param name="foreignId">Object identifier of the foreign object (id/serial number/...)</param>
        /// <param name="applicationIdentifier">GUID identifying the application</param>
        /// <param name="linkKind">Enumeration - <see cref="DataLinkKindDataContract" /></param>
        /// <param name="endpoint">Configuration of access to the linking application's data links service</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaults.ServiceFault))]
        [FaultContract(typeof(ServiceFaults.EndpointNotFoundServiceFault))]
        [RequireClaim("urn:claim:unite/service", "DataIntegrationWrite", false)]
        void AddLinkToIntegration(int integrationId, string foreignObjectType, string foreignId,
            Guid applicationIdentifier, DataLinkKindDataContract linkKind, ServerEndpointDataContract endpoint);

        /// <summary>
        /// Adds a link
        /// </summary>
        /// <param name="eventId">Event identifier on the Platform</param>
        /// <param name="foreignObjectType">Type of foreign object</param>
        /// <param name="foreignId">Object identifier of the foreign object (id/serial number/...)</param>
        /// <param name="applicationIdentifier">GUID identifying the application</param>
        /// <param name="linkKind">Enumeration - <see cref="DataLinkKindDataContract" /></param>
        /// <param name="endpoint">Configuration of access to the linking application's data links service</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaults.ServiceFault))]
        [FaultContract(typeof(ServiceFaults.EndpointNotFoundServiceFault))]
        [RequireClaim("urn:claim:unite/service", "DataIntegrationWrite", false)]
        void AddLinkToEvent(int eventId, string foreignObjectType, string foreignId,
            Guid applicationIdentifier, DataLinkKindDataContract linkKind, ServerEndpointDataContract endpoint);

        /// <summary>
        /// Adds a link
        /// </summary>
        /// <param name="messageTemplateId">Message template identifier on the Platform</param>
        /// <param name="foreignObjectType">Type of foreign object</param>
        /// <param name="foreignId">Object identifier of the foreign object (id/serial number/...)</param>
        /// <param name="applicationIdentifier">GUID identifying the application</param>
        /// <param name="linkKind">Enumeration - <see cref="DataLinkKindDataContract" /></param>
        /// <param name="endpoint">Configuration of access to the linking application's data links service</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaults.ServiceFault))]
        [FaultContract(typeof(ServiceFaults.EndpointNotFoundServiceFault))]
        [RequireClaim("urn:claim:unite/service", "DataIntegrationWrite", false)]
        void AddLinkToMessageTemplate(Guid messageTemplateId, string foreignObjectType, string foreignId,
            Guid applicationIdentifier, DataLinkKindDataContract linkKind, ServerEndpointDataContract endpoint);

        #endregion

        #region Remove links

        /// <summary>
        /// Removes a link
        /// </summary>
        /// <param name="userId">User identifier on the Platform</param>
        /// <param name="applicationIdentifier">GUID identifying the application</param>
        /// <param name="endpoint">Configuration of access to the linking application's data links service</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaults.ServiceFault))]
        [FaultContract(typeof(ServiceFaults.EndpointNotFoundServiceFault))]
        [RequireClaim("urn:claim:unite/service", "DataIntegrationWrite", false)]
        void RemoveLinkFromUser(int userId, Guid applicationIdentifier, ServerEndpointDataContract endpoint);

        /// <summary>
        /// Removes a link
        /// </summary>
        /// <param name="organizationId">Organization identifier on the Platform</param>
        /// <param name="applicationIdentifier">GUID identifying the application</param>
        /// <param name="endpoint">Configuration of access to the linking application's data links service</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaults.ServiceFault))]
        [FaultContract(typeof(ServiceFaults.EndpointNotFoundServiceFault))]
        [RequireClaim("urn:claim:unite/service", "DataIntegrationWrite", false)]
        void RemoveLinkFromOrganization(int organizationId, Guid applicationIdentifier, ServerEndpointDataContract endpoint);

        /// <summary>
        /// Removes a link
        /// </summary>
        /// <param name="locationId">Location identifier on the Platform</param>
        /// <param name="applicationIdentifier">GUID identifying the application</param>
        /// <param name="endpoint">Configuration of access to the linking application's data links service</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaults.ServiceFault))]
        [FaultContract(typeof(ServiceFaults.EndpointNotFoundServiceFault))]
        [RequireClaim("urn:claim:unite/service", "DataIntegrationWrite", false)]
        void RemoveLinkFromLocation(int locationId, Guid applicationIdentifier, ServerEndpointDataContract endpoint);

        /// <summary>
        /// Removes a link
        /// </summary>
        /// <param name="messageGroupId">Message/messaging group identifier on the Platform</param>
        /// <param name="applicationIdentifier">GUID identifying the application</param>
        /// <param name="endpoint">Configuration of access to the linking application's data links service</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaults.ServiceFault))]
        [FaultContract(typeof(ServiceFaults.EndpointNotFoundServiceFault))]
        [RequireClaim("urn:claim:unite/service", "DataIntegrationWrite", false)]
        void RemoveLinkFromMessagingGroup(int messageGroupId, Guid applicationIdentifier, ServerEndpointDataContract endpoint);

        /// <summary>
        /// Removes a link
        /// </summary>
        /// <param name="deviceAddressId">Device address identifier on the Platform</param>
        /// <param name="applicationIdentifier">GUID identifying the application</param>
        /// <param name="endpoint">Configuration of access to the linking application's data links service</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaults.ServiceFault))]
        [FaultContract(typeof(ServiceFaults.EndpointNotFoundServiceFault))]
        [RequireClaim("urn:claim:unite/service", "DataIntegrationWrite", false)]
        void RemoveLinkFromDeviceAddress(int deviceAddressId, Guid applicationIdentifier, ServerEndpointDataContract endpoint);

        /// <summary>
        /// Removes a link
        /// </summary>
        /// <param name="eventKindId">Event kind identifier on the Platform</param>
        /// <param name="applicationIdentifier">GUID identifying the application</param>
        /// <param name="endpoint">Configuration of access to the linking application's data links service</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaults.ServiceFault))]
        [FaultContract(typeof(ServiceFaults.EndpointNotFoundServiceFault))]
        [RequireClaim("urn:claim:unite/service", "DataIntegrationWrite", false)]
        void RemoveLinkFromEventKind(Guid eventKindId, Guid applicationIdentifier, ServerEndpointDataContract endpoint);

        /// <summary>
        /// Removes a link
        /// </summary>
        /// <param name="assignmentAreaId">Assignment area identifier on the Platform</param>
        /// <param name="applicationIdentifier">GUID identifying the application</param>
        /// <param name="endpoint">Configuration of access to the linking application's data links service</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaults.ServiceFault))]
        [FaultContract(typeof(ServiceFaults.EndpointNotFoundServiceFault))]
        [RequireClaim("urn:claim:unite/service", "DataIntegrationWrite", false)]
        void RemoveLinkFromAssignmentArea(int assignmentAreaId, Guid applicationIdentifier, ServerEndpointDataContract endpoint);

        /// <summary>
        /// Removes a link
        /// </summary>
        /// <param name="integrationId">Integration identifier on the Platform</param>
        /// <param name="applicationIdentifier">GUID identifying the application</param>
        /// <param name="endpoint">Configuration of access to the linking application's data links service</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaults.ServiceFault))]
        [FaultContract(typeof(ServiceFaults.EndpointNotFoundServiceFault))]
        [RequireClaim("urn:claim:unite/service", "DataIntegrationWrite", false)]
        void RemoveLinkFromIntegration(int integrationId, Guid applicationIdentifier, ServerEndpointDataContract endpoint);

        /// <summary>
        /// Removes a link
        /// </summary>
        /// <param name="eventId">Event identifier on the Platform</param>
        /// <param name="applicationIdentifier">GUID identifying the application</param>
        /// <param name="endpoint">Configuration of access to the linking application's data links service</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaults.ServiceFault))]
        [FaultContract(typeof(ServiceFaults.EndpointNotFoundServiceFault))]
        [RequireClaim("urn:claim:unite/service", "DataIntegrationWrite", false)]
        void RemoveLinkFromEvent(int eventId, Guid applicationIdentifier, ServerEndpointDataContract endpoint);

        /// <summary>
        /// Removes a link
        /// </summary>
        /// <param name="messageTemplateId">Message template identifier on the Platform</param>
        /// <param name="applicationIdentifier">GUID identifying the application</param>
        /// <param name="endpoint">Configuration of access to the linking application's data links service</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaults.ServiceFault))]
        [FaultContract(typeof(ServiceFaults.EndpointNotFoundServiceFault))]
        [RequireClaim("urn:claim:unite/service", "DataIntegrationWrite", false)]
        void RemoveLinkFromMessageTemplate(Guid messageTemplateId, Guid applicationIdentifier, ServerEndpointDataContract endpoint);

        /// <summary>
        /// Removes a link by identifiers
        /// </summary>
        /// <param name="foreignObjectType">Foreign object type</param>
        /// <param name="foreignId">Foreign object identifier</param>
        /// <param name="applicationIdentifier">GUID identifying the application</param>
        /// <param name="endpoint">Configuration of access to the linking application's data links service</param>
        [OperationContract]
        [FaultContract(typeof(ServiceFaults.ServiceFault))]
        [FaultContract(typeof(ServiceFaults.EndpointNotFoundServiceFault))]
        [RequireClaim("urn:claim:unite/service", "DataIntegrationWrite", false)]
        void RemoveLink(string foreignObjectType, string foreignId, Guid applicationIdentifier, ServerEndpointDataContract endpoint);

        #endregion

        #region Get foreign data
        /// <summary>
        /// Retrieves the link by foreign object identification
        /// </summary>
        /// <param name="foreignObjectType">Type of foreign object</param>
        /// <param name="foreignId">Identifier of foreign object instance</param>
        /// <param name="applicationIdentifier">GUID identifying the application</param>
        /// <param name="endpoint">Configuration of access to the linking application's data links service</param>
        /// <returns>The user associated with the link</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaults.ServiceFault))]
        [FaultContract(typeof(ServiceFaults.EndpointNotFoundServiceFault))]
        [RequireClaim("urn:claim:unite/service", "UserRead", false)]
        UserDataContract GetUserByLink(string foreignObjectType, string foreignId, Guid applicationIdentifier, ServerEndpointDataContract endpoint);

        /// <summary>
        /// Retrieves the link by foreign object identification
        /// </summary>
        /// <param name="foreignObjectType">Type of foreign object</param>
        /// <param name="foreignId">Identifier of foreign object instance</param>
        /// <param name="applicationIdentifier">GUID identifying the application</param>
        /// <param name="endpoint">Configuration of access to the linking application's data links service</param>
        /// <returns>The organization associated with the link</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaults.ServiceFault))]
        [FaultContract(typeof(ServiceFaults.EndpointNotFoundServiceFault))]
        [RequireClaim("urn:claim:unite/service", "OrganizationRead", false)]
        OrganizationDataContract GetOrganizationByLink(string foreignObjectType, string foreignId, Guid applicationIdentifier, ServerEndpointDataContract endpoint);

        /// <summary>
        /// Retrieves the location by foreign object identification
        /// </summary>
        /// <param name="foreignObjectType">Type of foreign object</param>
        /// <param name="foreignId">Identifier of foreign object instance</param>
        /// <param name="applicationIdentifier">GUID identifying the application</param>
        /// <param name="endpoint">Configuration of access to the linking application's data links service</param>
        /// <returns>The location associated with the link</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaults.ServiceFault))]
        [FaultContract(typeof(ServiceFaults.EndpointNotFoundServiceFault))]
        [RequireClaim("urn:claim:unite/service", "LocationRead", false)]
        LocationDataContract GetLocationByLink(string foreignObjectType, string foreignId, Guid applicationIdentifier, ServerEndpointDataContract endpoint);

        /// <summary>
        /// Retrieves the messaging group by foreign object identification
        /// </summary>
        /// <param name="foreignObjectType">Type of foreign object</param>
        /// <param name="foreignId">Identifier of foreign object instance</param>
        /// <param name="applicationIdentifier">GUID identifying the application</param>
        /// <param name="endpoint">Configuration of access to the linking application's data links service</param>
        /// <returns>The messaging group associated with the link</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaults.ServiceFault))]
        [FaultContract(typeof(ServiceFaults.EndpointNotFoundServiceFault))]
        [RequireClaim("urn:claim:unite/service", "MessagingGroupRead", false)]
        MessagingGroupDataContract GetMessagingGroupByLink(string foreignObjectType, string foreignId, Guid applicationIdentifier, ServerEndpointDataContract endpoint);

        /// <summary>
        /// Retrieves the device address by foreign object identification
        /// </summary>
        /// <param name="foreignObjectType">Type of foreign object</param>
        /// <param name="foreignId">Identifier of foreign object instance</param>
        /// <param name="applicationIdentifier">GUID identifying the application</param>
        /// <param name="endpoint">Configuration of access to the linking application's data links service</param>
        /// <returns>The device address associated with the link</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaults.ServiceFault))]
        [FaultContract(typeof(ServiceFaults.EndpointNotFoundServiceFault))]
        [RequireClaim("urn:claim:unite/service", "DeviceAddressRead", false)]
        DeviceAddressDataContract GetDeviceAddressByLink(string foreignObjectType, string foreignId, Guid applicationIdentifier, ServerEndpointDataContract endpoint);

        /// <summary>
        /// Retrieves the event kind by foreign object identification
        /// </summary>
        /// <param name="foreignObjectType">Type of foreign object</param>
        /// <param name="foreignId">Identifier of foreign object instance</param>
        /// <param name="applicationIdentifier">GUID identifying the application</param>
        /// <param name="endpoint">Configuration of access to the linking application's data links service</param>
        /// <returns>The event kind associated with the link</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaults.ServiceFault))]
        [FaultContract(typeof(ServiceFaults.EndpointNotFoundServiceFault))]
        [RequireClaim("urn:claim:unite/service", "EventKindRead", false)]
        EventKindDataContract GetEventKindByLink(string foreignObjectType, string foreignId, Guid applicationIdentifier, ServerEndpointDataContract endpoint);

        /// <summary>
        /// Retrieves the assignment area by foreign object identification
        /// </summary>
        /// <param name="foreignObjectType">Type of foreign object</param>
        /// <param name="foreignId">Identifier of foreign object instance</param>
        /// <param name="applicationIdentifier">GUID identifying the application</param>
        /// <param name="endpoint">Configuration of access to the linking application's data links service</param>
        /// <returns>The assignment area associated with the link</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaults.ServiceFault))]
        [FaultContract(typeof(ServiceFaults.EndpointNotFoundServiceFault))]
        [RequireClaim("urn:claim:unite/service", "AssignmentAreaRead", false)]
        AssignmentAreaDataContract GetAssignmentAreaByLink(string foreignObjectType, string foreignId, Guid applicationIdentifier, ServerEndpointDataContract endpoint);

        /// <summary>
        /// Retrieves the integration by foreign object identification
        /// </summary>
        /// <param name="foreignObjectType">Type of foreign object</param>
        /// <param name="foreignId">Identifier of foreign object instance</param>
        /// <param name="applicationIdentifier">GUID identifying the application</param>
        /// <param name="endpoint">Configuration of access to the linking application's data links service</param>
        /// <returns>The integration associated with the link</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaults.ServiceFault))]
        [FaultContract(typeof(ServiceFaults.EndpointNotFoundServiceFault))]
        [RequireClaim("urn:claim:unite/service", "IntegrationRead", false)]
        IntegrationDataContract GetIntegrationByLink(string foreignObjectType, string foreignId, Guid applicationIdentifier, ServerEndpointDataContract endpoint);
        #endregion

        #region General methods

        /// <summary>
        /// Get all broken links for specified foreign object type
        /// </summary>
        /// <param name="foreignObjectType">Type of foreign object</param>
        /// <param name="applicationIdentifier">GUID identifying the application</param>
        /// <param name="endpoint">Configuration of access to the linking application's data links service</param>
        /// <returns>Foreign object data links</returns>
        [OperationContract]
        [FaultContract(typeof(ServiceFaults.ServiceFault))]
        [FaultContract(typeof(ServiceFaults.EndpointNotFoundServiceFault))]
        [RequireAuthentication]
        IEnumerable<DataLinkDataContract> GetBrokenLinks(string foreignObjectType, Guid applicationIdentifier, ServerEndpointDataContract endpoint);

        /// <summary>
        /// Retrieves all linked entity identifiers (SerialNumbers and/or Ids)
        /// </summary>
        /// <param name="applicationIdentifier">GUID identifying the application</param>
        /// <param name="foreignObjectType">Foreign object type</param>
        /// <param name="endpoint">Configuration of access to the linking application's data links service</param>
        /// <remarks>Use then <see cref="IDataService"/> to retrieve the actual records</remarks>
        [OperationContract]
        [FaultContract(typeof(ServiceFaults.ServiceFault))]
        [FaultContract(typeof(ServiceFaults.EndpointNotFoundServiceFault))]
        [RequireClaim("urn:claim:unite/service", "UserRead", false)]
        IEnumerable<int> GetLinkedPlatformUserIdsByApplicationIdentifier(Guid applicationIdentifier, string foreignObjectType, ServerEndpointDataContract endpoint);

        /// <summary>
        /// Retrieves all linked entity identifiers (SerialNumbers and/or Ids)
        /// </summary>
        /// <param name="applicationIdentifier">GUID identifying the application</param>
        /// <param name="foreignObjectType">Foreign object type</param>
        /// <param name="endpoint">Configuration of access to the linking application's data links service</param>
        /// <remarks>Use then <see cref="IDataService"/> to retrieve the actual records</remarks>
        [OperationContract]
        [FaultContract(typeof(ServiceFaults.ServiceFault))]
        [FaultContract(typeof(ServiceFaults.EndpointNotFoundServiceFault))]
        [RequireClaim("urn:claim:unite/service", "LocationRead", false)]
        IEnumerable<int> GetLinkedPlatformLocationIdsByApplicationIdentifier(Guid applicationIdentifier, string foreignObjectType, ServerEndpointDataContract endpoint);

        /// <summary>
        /// Retrieves all linked entity identifiers (SerialNumbers and/or Ids)
        /// </summary>
        /// <param name="applicationIdentifier">GUID identifying the application</param>
        /// <param name="foreignObjectType">Foreign object type</param>
        /// <param name="endpoint">Configuration of access to the linking application's data links service</param>
        /// <remarks>Use then <see cref="IDataService"/> to retrieve the actual records</remarks>
        [OperationContract]
        [FaultContract(typeof(ServiceFaults.ServiceFault))]
        [FaultContract(typeof(ServiceFaults.EndpointNotFoundServiceFault))]
        [RequireClaim("urn:claim:unite/service", "OrganizationRead", false)]
        IEnumerable<int> GetLinkedPlatformOrganizationIdsByApplicationIdentifier(Guid applicationIdentifier, string foreignObjectType, ServerEndpointDataContract endpoint);

        /// <summary>
        /// Retrieves all linked entity identifiers (SerialNumbers and/or Ids)
        /// </summary>
        /// <param name="applicationIdentifier">GUID identifying the application</param>
        /// <param name="foreignObjectType">Foreign object type</param>
        /// <param name="endpoint">Configuration of access to the linking application's data links service</param>
        /// <remarks>Use then <see cref="IDataService"/> to retrieve the actual records</remarks>
        [OperationContract]
        [FaultContract(typeof(ServiceFaults.ServiceFault))]
        [FaultContract(typeof(ServiceFaults.EndpointNotFoundServiceFault))]
        [RequireClaim("urn:claim:unite/service", "MessagingGroupRead", false)]
        IEnumerable<int> GetLinkedPlatformMessagingGroupIdsByApplicationIdentifier(Guid applicationIdentifier, string foreignObjectType, ServerEndpointDataContract endpoint);

        /// <summary>
        /// Retrieves all linked entity identifiers (SerialNumbers and/or Ids)
        /// </summary>
        /// <param name="applicationIdentifier">GUID identifying the application</param>
        /// <param name="foreignObjectType">Foreign object type</param>
        /// <param name="endpoint">Configuration of access to the linking application's data links service</param>
        /// <remarks>Use then <see cref="IDataService"/> to retrieve the actual records</remarks>
        [OperationContract]
        [FaultContract(typeof(ServiceFaults.ServiceFault))]
        [FaultContract(typeof(ServiceFaults.EndpointNotFoundServiceFault))]
        [RequireClaim("urn:claim:unite/service", "DeviceAddressRead", false)]
        IEnumerable<int> GetLinkedPlatformDeviceAddressIdsByApplicationIdentifier(Guid applicationIdentifier, string foreignObjectType, ServerEndpointDataContract endpoint);

        /// <summary>
        /// Retrieves all linked entity identifiers (SerialNumbers and/or Ids)
        /// </summary>
        /// <param name="applicationIdentifier">GUID identifying the application</param>
        /// <param name="foreignObjectType">Foreign object type</param>
        /// <param name="endpoint">Configuration of access to the linking application's data links service</param>
        /// <remarks>Use then <see cref="IDataService"/> to retrieve the actual records</remarks>
        [OperationContract]
        [FaultContract(typeof(ServiceFaults.ServiceFault))]
        [FaultContract(typeof(ServiceFaults.EndpointNotFoundServiceFault))]
        [RequireClaim("urn:claim:unite/service", "EventKindRead", false)]
        IEnumerable<Guid> GetLinkedPlatformEventKindIdsByApplicationIdentifier(Guid applicationIdentifier, string foreignObjectType, ServerEndpointDataContract endpoint);

        /// <summary>
        /// Retrieves all linked entity identifiers (SerialNumbers and/or Ids)
        /// </summary>
        /// <param name="applicationIdentifier">GUID identifying the application</param>
        /// <param name="foreignObjectType">Foreign object type</param>
        /// <param name="endpoint">Configuration of access to the linking application's data links service</param>
        /// <remarks>Use then <see cref="IDataService"/> to retrieve the actual records</remarks>
        [OperationContract]
        [FaultContract(typeof(ServiceFaults.ServiceFault))]
        [FaultContract(typeof(ServiceFaults.EndpointNotFoundServiceFault))]
        [RequireClaim("urn:claim:unite/service", "AssignmentAreaRead", false)]
        IEnumerable<int> GetLinkedPlatformAssignmentAreaIdsByApplicationIdentifier(Guid applicationIdentifier, string foreignObjectType, ServerEndpointDataContract endpoint);

        /// <summary>
        /// Retrieves all linked entity identifiers (SerialNumbers and/or Ids)
        /// </summary>
        /// <param name="applicationIdentifier">GUID identifying the application</param>
        /// <param name="foreignObjectType">Foreign object type</param>
        /// <param name="endpoint">Configuration of access to the linking application's data links service</param>
        /// <remarks>Use then <see cref="IDataService"/> to retrieve the actual records</remarks>
        [OperationContract]
        [FaultContract(typeof(ServiceFaults.ServiceFault))]
        [FaultContract(typeof(ServiceFaults.EndpointNotFoundServiceFault))]
        [RequireClaim("urn:claim:unite/service", "IntegrationRead", false)]
        IEnumerable<int> GetLinkedPlatformIntegrationIdsByApplicationIdentifier(Guid applicationIdentifier, string foreignObjectType, ServerEndpointDataContract endpoint);

        /// <summary>
        /// Retrieves all linked entity identifiers (SerialNumbers and/or Ids)
        /// </summary>
        /// <param name="applicationIdentifier">GUID identifying the application</param>
        /// <param name="foreignObjectType">Foreign object type</param>
        /// <param name="endpoint">Configuration of access to the linking application's data links service</param>
        /// <remarks>Use then <see cref="IDataService"/> to retrieve the actual records</remarks>
        [OperationContract]
        [FaultContract(typeof(ServiceFaults.ServiceFault))]
        [FaultContract(typeof(ServiceFaults.EndpointNotFoundServiceFault))]
        [RequireClaim("urn:claim:unite/service", "EventRead", false)]
        IEnumerable<int> GetLinkedPlatformEventIdsByApplicationIdentifier(Guid applicationIdentifier, string foreignObjectType, ServerEndpointDataContract endpoint);
        #endregion
    }
}
