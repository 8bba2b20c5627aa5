namespace Ascom.Unite.Services.DataContracts
{
    using System;
    using System.Collections.Generic;
    using System.ServiceModel;

    using Ascom.Unite.Services.DataContracts.ServiceFaults;

    /// <summary>
    /// DataLink service provides service methods covering linking foreign solution system objects to Unite
    /// and managing these links. It also allows deciding which objects are "Broken".
    /// </summary>
    [ServiceContract(Namespace = "http://ascom.com/Unite", Name = "IDataLinkService")]
    public interface IDataLinkServiceAsync : IServiceMetadataAsync
    {
        #region ADD

        /// <summary>
        /// Assign a <see cref="UserDataContract"/> to a <see cref="ForeignObjectIdentifierDataContract"/>.
        /// </summary>
        /// <param name="userId">The platform user id.</param>
        /// <param name="foreignObjectType">The type of foreign object</param>
        /// <param name="foreignId">The id of foreign object.</param>
        /// <param name="applicationIdentifier">The GUID assigned to an API-client application.</param>
        /// <returns>Task object.</returns>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        IAsyncResult BeginAddLinkToUser(int userId, string foreignObjectType, string foreignId, Guid applicationIdentifier, DataLinkKindDataContract linkKind, ServerEndpointDataContract endpoint, AsyncCallback callback, Object asyncState);

        /// <summary>
        /// Ends Async method.
        /// </summary>
        /// <param name="result"></param>
        void EndAddLinkToUser(IAsyncResult result);

        /// <summary>
        /// Assign an <see cref="OrganizationDataContract"/> to a <see cref="ForeignObjectIdentifierDataContract"/>.
        /// </summary>
        /// <param name="organizationId">The organization id.</param>
        /// <param name="foreignObjectType">The type of foreign object.</param>
        /// <param name="foreignId">The id of foreign object.</param>
        /// <param name="applicationIdentifier">The GUID assigned to an API-client application.</param>
        /// <returns>Task object</returns>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        IAsyncResult BeginAddLinkToOrganization(int organizationId, string foreignObjectType, string foreignId, Guid applicationIdentifier, DataLinkKindDataContract linkKind, ServerEndpointDataContract endpoint, AsyncCallback callback, Object asyncState);

        /// <summary>
        /// Ends Async method.
        /// </summary>
        /// <param name="result"></param>
        void EndAddLinkToOrganization(IAsyncResult result);

        /// <summary>
        /// Assign an <see cref="LocationDataContract"/> to a <see cref="ForeignObjectIdentifierDataContract"/>.
        /// </summary>
        /// <param name="locationId">The location id.</param>
        /// <param name="foreignObjectType">See other operations in this interface</param>
        /// <param name="foreignId">See other operations in this interface</param>
        /// <param name="applicationIdentifier">See other operations in this interface</param>
        /// <returns>Task object.</returns>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        IAsyncResult BeginAddLinkToLocation(int locationId, string foreignObjectType, string foreignId, Guid applicationIdentifier, DataLinkKindDataContract linkKind, ServerEndpointDataContract endpoint, AsyncCallback callback, Object asyncState);

        /// <summary>
        /// Ends Async method.
        /// </summary>
        /// <param name="result"></param>
        void EndAddLinkToLocation(IAsyncResult result);

        /// <summary>
        /// Assign an <see cref="MessagingGroupDataContract"/> to a <see cref="ForeignObjectIdentifierDataContract"/>.
        /// </summary>
        /// <param name="messageGroupId">The message group id.</param>
        /// <param name="foreignObjectType">See other operations in this interface.</param>
        /// <param name="foreignId">See other operations in this interface.</param>
        /// <param name="applicationIdentifier">See other operations in this interface.</param>
        /// <returns>Task object.</returns>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        IAsyncResult BeginAddLinkToMessagingGroup(int messageGroupId, string foreignObjectType, string foreignId, Guid applicationIdentifier, DataLinkKindDataContract linkKind, ServerEndpointDataContract endpoint, AsyncCallback callback, Object asyncState);

        /// <summary>
        /// Ends Async method.
        /// </summary>
        /// <param name="result"></param>
        void EndAddLinkToMessagingGroup(IAsyncResult result);

        /// <summary>
        /// Assign a <see cref="DeviceAddressDataContract"/> to a <see cref="ForeignObjectIdentifierDataContract"/>.
        /// </summary>
        /// <param name="deviceAddressId">The device address id.</param>
        /// <param name="foreignObjectType">See other operations in this interface.</param>
        /// <param name="foreignId">See other operations in this interface.</param>
        /// <param name="applicationIdentifier">See other operations in this interface.</param>
        /// <returns>Task object.</returns>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        IAsyncResult BeginAddLinkToDeviceAddress(int deviceAddressId, string foreignObjectType, string foreignId, Guid applicationIdentifier, DataLinkKindDataContract linkKind, ServerEndpointDataContract endpoint, AsyncCallback callback, Object asyncState);

        /// <summary>
        /// Ends Async method.
        /// </summary>
        /// <param name="result"></param>
        void EndAddLinkToDeviceAddress(IAsyncResult result);

        /// <summary>
        /// Assign an <see cref="EventKindDataContract"/> to a <see cref="ForeignObjectIdentifierDataContract"/>.
        /// </summary>
        /// <param name="eventKindId">The event kind identifier.</param>
        /// <param name="foreignObjectType">See other operations in this interface.</param>
        /// <param name="foreignId">See other operations in this interface.</param>
        /// <param name="applicationIdentifier">See other operations in this interface.</param>
        /// <returns>Task object.</returns>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        IAsyncResult BeginAddLinkToEventKind(Guid eventKindId, string foreignObjectType, string foreignId, Guid applicationIdentifier, DataLinkKindDataContract linkKind, ServerEndpointDataContract endpoint, AsyncCallback callback, Object asyncState);

        /// <summary>
        /// Ends Async method.
        /// </summary>
        /// <param name="result"></param>
        void EndAddLinkToEventKind(IAsyncResult result);

        #endregion

        #region REMOVE

        /// <summary>
        /// Remove a link between <see cref="UserDataContract"/> and a <see cref="ForeignObjectIdentifierDataContract"/>.
        /// </summary>
        /// <param name="userId">The id of platform user.s</param>
        /// <param name="applicationIdentifier">The GUID assigned to an API-client application.</param>
        /// <returns>Task object.</returns>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        IAsyncResult BeginRemoveLinkFromUser(int userId, Guid applicationIdentifier, ServerEndpointDataContract endpoint, AsyncCallback callback, Object asyncState);

        /// <summary>
        /// Ends Async method.
        /// </summary>
        /// <param name="result"></param>
        void EndRemoveLinkFromUser(IAsyncResult result);

        /// <summary>
        /// Remove a link between <see cref="OrganizationDataContract"/> and a <see cref="ForeignObjectIdentifierDataContract"/>.
        /// </summary>
        /// <param name="organizationId">The id of platform organization.</param>
        /// <param name="applicationIdentifier">The GUID assigned to an API-client application.</param>
        /// <returns>Task object.</returns>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        IAsyncResult BeginRemoveLinkFromOrganization(int organizationId, Guid applicationIdentifier, ServerEndpointDataContract endpoint, AsyncCallback callback, Object asyncState);

        /// <summary>
        /// Ends Async method.
        /// </summary>
        /// <param name="result"></param>
        void EndRemoveLinkFromOrganization(IAsyncResult result);

        /// <summary>
        /// Remove a link between <see cref="LocationDataContract"/> and a <see cref="ForeignObjectIdentifierDataContract"/>.
        /// </summary>
        /// <param name="locationId">The id of platform location.</param>
        /// <param name="applicationIdentifier">The GUID assigned to an API-client application.</param>
        /// <returns>Task object.</returns>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        IAsyncResult BeginRemoveLinkFromLocation(int locationId, Guid applicationIdentifier, ServerEndpointDataContract endpoint, AsyncCallback callback, Object asyncState);

        /// <summary>
        /// Ends Async method.
        /// </summary>
        /// <param name="result"></param>
        void EndRemoveLinkFromLocation(IAsyncResult result);

        /// <summary>
        /// Remove a link between <see cref="MessagingGroupDataContract"/> and a <see cref="ForeignObjectIdentifierDataContract"/>.
        /// </summary>
        /// <param name="messageGroupId">The id of platform messaging group.</param>
        /// <param name="applicationIdentifier">The GUID assigned to an API-client application.</param>
        /// <returns>Task object.</returns>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        IAsyncResult BeginRemoveLinkFromMessagingGroup(int messageGroupId, Guid applicationIdentifier, ServerEndpointDataContract endpoint, AsyncCallback callback, Object asyncState);

        /// <summary>
        /// Ends Async method.
        /// </summary>
        /// <param name="result"></param>
        void EndRemoveLinkFromMessagingGroup(IAsyncResult result);

        /// <summary>
        /// Remove a link between <see cref="DeviceAddressDataContract"/> and a <see cref="ForeignObjectIdentifierDataContract"/>.
        /// </summary>
        /// <param name="deviceAddressId">The id of platform device address.</param>
        /// <param name="applicationIdentifier">The GUID assigned to an API-client application.</param>
        /// <returns>Task object.</returns>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        IAsyncResult BeginRemoveLinkFromDeviceAddress(int deviceAddressId, Guid applicationIdentifier, ServerEndpointDataContract endpoint, AsyncCallback callback, Object asyncState);

        /// <summary>
        /// Ends Async method.
        /// </summary>
        /// <param name="result"></param>
        void EndRemoveLinkFromDeviceAddress(IAsyncResult result);

        /// <summary>
        /// Remove a link between <see cref="EventKindDataContract"/> and a <see cref="ForeignObjectIdentifierDataContract"/>.
        /// </summary>
        /// <param name="eventKindId">The id of event kind.</param>
        /// <param name="applicationIdentifier">The GUID assigned to an API-client application.</param>
        /// <returns>Task object.</returns>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        IAsyncResult BeginRemoveLinkFromEventKind(Guid eventKindId, Guid applicationIdentifier, ServerEndpointDataContract endpoint, AsyncCallback callback, Object asyncState);

        /// <summary>
        /// Ends Async method.
        /// </summary>
        /// <param name="result"></param>
        void EndRemoveLinkFromEventKind(IAsyncResult result);

        /// <summary>
        /// Remove a link with a <see cref="ForeignObjectIdentifierDataContract"/>.
        /// </summary>
        /// <param name="foreignObjectType">See other operations in this interface.</param>
        /// <param name="foreignId">See other operations in this interface.</param>
        /// <param name="applicationIdentifier">See other operations in this interface.</param>
        /// <returns>Task object.</returns>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        IAsyncResult BeginRemoveLink(string foreignObjectType, string foreignId, Guid applicationIdentifier, ServerEndpointDataContract endpoint, AsyncCallback callback, Object asyncState);

        /// <summary>
        /// Ends Async method.
        /// </summary>
        /// <param name="result"></param>
        void EndRemoveLink(IAsyncResult result);
        #endregion

        #region GET

        /// <summary>
        /// Gets the user data contract assigned to a foreign object (i.e. "link").
        /// </summary>
        /// <param name="foreignObjectType">See other operations in this interface.</param>
        /// <param name="foreignId">See other operations in this interface.</param>
        /// <param name="applicationIdentifier">See other operations in this interface.</param>
        /// <returns>The platform user assigned to a foreign object identifier.</returns>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        IAsyncResult BeginGetUserByLink(string foreignObjectType, string foreignId, Guid applicationIdentifier, ServerEndpointDataContract endpoint, AsyncCallback callback, Object asyncState);

        /// <summary>
        /// Ends Async method.
        /// </summary>
        /// <param name="result"></param>
        UserDataContract EndGetUserByLink(IAsyncResult result);

        /// <summary>
        /// Gets the organization data contract assigned to a foreign object (i.e. "link").
        /// </summary>
        /// <param name="foreignObjectType">See other operations in this interface.</param>
        /// <param name="foreignId">See other operations in this interface.</param>
        /// <param name="applicationIdentifier">See other operations in this interface.</param>
        /// <returns>The platform organization assigned to a foreign object identifier.</returns>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        IAsyncResult BeginGetOrganizationByLink(string foreignObjectType, string foreignId, Guid applicationIdentifier, ServerEndpointDataContract endpoint, AsyncCallback callback, Object asyncState);

        /// <summary>
        /// Ends Async method.
        /// </summary>
        /// <param name="result"></param>
        OrganizationDataContract EndGetOrganizationByLink(IAsyncResult result);

        /// <summary>
        /// Gets the location data contract assigned to a foreign object (i.e. "link").
        /// </summary>
        /// <param name="foreignObjectType">See other operations in this interface.</param>
        /// <param name="foreignId">See other operations in this interface.</param>
        /// <param name="applicationIdentifier">See other operations in this interface.</param>
        /// <returns>The platform location assigned to a foreign object identifier.</returns>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        IAsyncResult BeginGetLocationByLink(string foreignObjectType, string foreignId, Guid applicationIdentifier, ServerEndpointDataContract endpoint, AsyncCallback callback, Object asyncState);

        /// <summary>
        /// Ends Async method.
        /// </summary>
        /// <param name="result"></param>
        LocationDataContract EndGetLocationByLink(IAsyncResult result);

        /// <summary>
        /// Gets the messaging group data contract assigned to a foreign object identifier.
        /// </summary>
        /// <param name="foreignObjectType">See other operations in this interface.</param>
        /// <param name="foreignId">See other operations in this interface.</param>
        /// <param name="applicationIdentifier">See other operations in this interface.</param>
        /// <returns>The platform messaging group assigned to a foreign object identifier.</returns>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        IAsyncResult BeginGetMessagingGroupByLink(string foreignObjectType, string foreignId, Guid applicationIdentifier, ServerEndpointDataContract endpoint, AsyncCallback callback, Object asyncState);

        /// <summary>
        /// Ends Async method.
        /// </summary>
        /// <param name="result"></param>
        MessagingGroupDataContract EndGetMessagingGroupByLink(IAsyncResult result);

        /// <summary>
        /// Gets the device address data contract assigned to a foreign object (i.e. "link").
        /// </summary>
        /// <param name="foreignObjectType">See other operations in this interface.</param>
        /// <param name="foreignId">See other operations in this interface.</param>
        /// <param name="applicationIdentifier">See other operations in this interface.</param>
        /// <returns>The platform device address assigned to a foreign object identifier.</returns>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        IAsyncResult BeginGetDeviceAddressByLink(string foreignObjectType, string foreignId, Guid applicationIdentifier, ServerEndpointDataContract endpoint, AsyncCallback callback, Object asyncState);

        /// <summary>
        /// Ends Async method.
        /// </summary>
        /// <param name="result"></param>
        DeviceAddressDataContract EndGetDeviceAddressByLink(IAsyncResult result);

        /// <summary>
        /// Gets the event kind assigned to a foreign object identifier.
        /// </summary>
        /// <param name="foreignObjectType">See other operations in this interface.</param>
        /// <param name="foreignId">See other operations in this interface.</param>
        /// <param name="applicationIdentifier">See other operations in this interface.</param>
        /// <returns>The platform event kind assigned to a foreign object identifier.</returns>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        IAsyncResult BeginGetEventKindByLink(string foreignObjectType, string foreignId, Guid applicationIdentifier, ServerEndpointDataContract endpoint, AsyncCallback callback, Object asyncState);

        /// <summary>
        /// Ends Async method.
        /// </summary>
        /// <param name="result"></param>
        EventKindDataContract EndGetEventKindByLink(IAsyncResult result);

        #endregion

        #region BROKEN

        /// <summary>
        /// Returns all broken links.
        /// </summary>
        /// <param name="applicationIdentifier">See other operations in this interface.</param>
        /// <param name="foreignObjectType">See other operations in this interface.</param>
        /// <returns>Collection of data links</returns>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        IAsyncResult BeginGetBrokenLinks(string foreignObjectType, Guid applicationIdentifier, ServerEndpointDataContract endpoint, AsyncCallback callback, Object asyncState);

        /// <summary>
        /// Ends Async method.
        /// </summary>
        /// <param name="result"></param>
        IEnumerable<DataLinkDataContract> EndGetBrokenLinks(IAsyncResult result);

        #endregion

        #region GetAll
        /// <summary>
        /// Returns all linked platform user ids.
        /// </summary>
        /// <param name="applicationIdentifier">See other operations in this interface.</param>
        /// <param name="foreignObjectType">See other operations in this interface.</param>
        /// <returns>Collection of linked platform user ids</returns>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        IAsyncResult BeginGetLinkedPlatformUserIdsByApplicationIdentifier(Guid applicationIdentifier, string foreignObjectType, ServerEndpointDataContract endpoint, AsyncCallback callback, Object asyncState);

        /// <summary>
        /// Ends Async method.
        /// </summary>
        /// <param name="result"></param>
        IEnumerable<int> EndGetLinkedPlatformUserIdsByApplicationIdentifier(IAsyncResult result);

        /// <summary>
        /// Returns all linked platform location ids.
        /// </summary>
        /// <param name="applicationIdentifier">See other operations in this interface.</param>
        /// <param name="foreignObjectType">See other operations in this interface.</param>
        /// <returns>Collection of linked platform location ids</returns>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        IAsyncResult BeginGetLinkedPlatformLocationIdsByApplicationIdentifier(Guid applicationIdentifier, string foreignObjectType, ServerEndpointDataContract endpoint, AsyncCallback callback, Object asyncState);

        /// <summary>
        /// Ends Async method.
        /// </summary>
        /// <param name="result"></param>
        IEnumerable<int> EndGetLinkedPlatformLocationIdsByApplicationIdentifier(IAsyncResult result);

        /// <summary>
        /// Returns all linked platform organization ids.
        /// </summary>
        /// <param name="applicationIdentifier">See other operations in this interface.</param>
        /// <param name="foreignObjectType">See other operations in this interface.</param>
        /// <returns>Collection of linked platform organization ids</returns>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        IAsyncResult BeginGetLinkedPlatformOrganizationIdsByApplicationIdentifier(Guid applicationIdentifier, string foreignObjectType, ServerEndpointDataContract endpoint, AsyncCallback callback, Object asyncState);

        /// <summary>
        /// Ends Async method.
        /// </summary>
        /// <param name="result"></param>
        IEnumerable<int> EndGetLinkedPlatformOrganizationIdsByApplicationIdentifier(IAsyncResult result);

        /// <summary>
        /// Returns all linked platform messaging group ids.
        /// </summary>
        /// <param name="applicationIdentifier">See other operations in this interface.</param>
        /// <param name="foreignObjectType">See other operations in this interface.</param>
        /// <returns>Collection of linked platform messaging group ids</returns>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        IAsyncResult BeginGetLinkedPlatformMessagingGroupIdsByApplicationIdentifier(Guid applicationIdentifier, string foreignObjectType, ServerEndpointDataContract endpoint, AsyncCallback callback, Object asyncState);

        /// <summary>
        /// Ends Async method.
        /// </summary>
        /// <param name="result"></param>
        IEnumerable<int> EndGetLinkedPlatformMessagingGroupIdsByApplicationIdentifier(IAsyncResult result);

        /// <summary>
        /// Returns all linked platform device address ids.
        /// </summary>
        /// <param name="applicationIdentifier">See other operations in this interface.</param>
        /// <param name="foreignObjectType">See other operations in this interface.</param>
        /// <returns>Collection of linked platform device address ids</returns>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        IAsyncResult BeginGetLinkedPlatformDeviceAddressIdsByApplicationIdentifier(Guid applicationIdentifier, string foreignObjectType, ServerEndpointDataContract endpoint, AsyncCallback callback, Object asyncState);

        /// <summary>
        /// Ends Async method.
        /// </summary>
        /// <param name="result"></param>
        IEnumerable<int> EndGetLinkedPlatformDeviceAddressIdsByApplicationIdentifier(IAsyncResult result);

        /// <summary>
        /// Returns all linked platform event kind ids.
        /// </summary>
        /// <param name="applicationIdentifier">See other operations in this interface.</param>
        /// <param name="foreignObjectType">See other operations in this interface.</param>
        /// <returns>Collection of linked platform event kind ids</returns>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        IAsyncResult BeginGetLinkedPlatformEventKindIdsByApplicationIdentifier(Guid applicationIdentifier, string foreignObjectType, ServerEndpointDataContract endpoint, AsyncCallback callback, Object asyncState);

        /// <summary>
        /// Ends Async method.
        /// </summary>
        /// <param name="result"></param>
        IEnumerable<Guid> EndGetLinkedPlatformEventKindIdsByApplicationIdentifier(IAsyncResult result);

        /// <summary>
        /// Returns all linked platform assignment area ids.
        /// </summary>
        /// <param name="applicationIdentifier">See other operations in this interface.</param>
        /// <param name="foreignObjectType">See other operations in this interface.</param>
        /// <returns>Collection of linked platform assignment area ids</returns>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        IAsyncResult BeginGetLinkedPlatformAssignmentAreaIdsByApplicationIdentifier(Guid applicationIdentifier, string foreignObjectType, ServerEndpointDataContract endpoint, AsyncCallback callback, Object asyncState);

        /// <summary>
        /// Ends Async method.
        /// </summary>
        /// <param name="result"></param>
        IEnumerable<int> EndGetLinkedPlatformAssignmentAreaIdsByApplicationIdentifier(IAsyncResult result);
        #endregion

        #region EHR-specific links

        #region ADD

        /// <summary>
        /// Assign an <see cref="EventDataContract"/> to a <see cref="ForeignObjectIdentifierDataContract"/>.
        /// </summary>
        /// <param name="eventId">The event id.</param>
        /// <param name="foreignObjectType">See other operations in this interface.</param>
        /// <param name="foreignId">See other operations in this interface.</param>
        /// <param name="applicationIdentifier">See other operations in this interface.</param>
        /// <returns>Task object.</returns>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        IAsyncResult BeginAddLinkToEvent(int eventId, string foreignObjectType, string foreignId, Guid applicationIdentifier, DataLinkKindDataContract linkKind, ServerEndpointDataContract endpoint, AsyncCallback callback, Object asyncState);

        /// <summary>
        /// Ends Async method.
        /// </summary>
        /// <param name="result"></param>
        void EndAddLinkToEvent(IAsyncResult result);

        /// <summary>
        /// Assign an <see cref="MessageTemplateDataContract"/> to a <see cref="ForeignObjectIdentifierDataContract"/>.
        /// </summary>
        /// <param name="messageTemplateId">The message template id.</param>
        /// <param name="foreignObjectType">See other operations in this interface.</param>
        /// <param name="foreignId">See other operations in this interface.</param>
        /// <param name="applicationIdentifier">See other operations in this interface.</param>
        /// <returns>Task object.</returns>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        IAsyncResult BeginAddLinkToMessageTemplate(Guid messageTemplateId, string foreignObjectType, string foreignId, Guid applicationIdentifier, DataLinkKindDataContract linkKind, ServerEndpointDataContract endpoint, AsyncCallback callback, Object asyncState);

        /// <summary>
        /// Ends Async method.
        /// </summary>
        /// <param name="result"></param>
        void EndAddLinkToMessageTemplate(IAsyncResult result);

        #endregion

        #region REMOVE

        /// <summary>
        /// Remove a link between <see cref="EventDataContract"/> and a <see cref="ForeignObjectIdentifierDataContract"/>.
        /// </summary>
        /// <param name="eventId">The id of platform event.</param>
        /// <param name="applicationIdentifier">See other operations in this interface.</param>
        /// <returns>Task object.</returns>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        IAsyncResult BeginRemoveLinkFromEvent(int eventId, Guid applicationIdentifier, ServerEndpointDataContract endpoint, AsyncCallback callback, Object asyncState);

        /// <summary>
        /// Ends Async method.
        /// </summary>
        /// <param name="result"></param>
        void EndRemoveLinkFromEvent(IAsyncResult result);

        /// <summary>
        /// Remove a link between <see cref="MessageTemplateDataContract"/> and a <see cref="ForeignObjectIdentifierDataContract"/>.
        /// </summary>
        /// <param name="messageTemplateId">The id of platform message template.</param>
        /// <param name="applicationIdentifier">See other operations in this interface.</param>
        /// <returns>Task object.</returns>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(EndpointNotFoundServiceFault))]
        IAsyncResult BeginRemoveLinkFromMessageTemplate(Guid messageTemplateId, Guid applicationIdentifier, ServerEndpointDataContract endpoint, AsyncCallback callback, Object asyncState);

        /// <summary>
        /// Ends Async method.
        /// </summary>
        /// <param name="result"></param>
        void EndRemoveLinkFromMessageTemplate(IAsyncResult result);

        #endregion

        #endregion
    }
}
