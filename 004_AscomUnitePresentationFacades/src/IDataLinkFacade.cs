using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Presentation.Facades
{
    public interface IDataLinkFacade
    {
        /// <summary>
        /// Creates a link between a Unite User and another type of user in an external system.
        /// </summary>
        /// <param name="userId">The identifier for the unite user to be linked.</param>
        /// <param name="foreignObjectType">Name of the foreign type for the link.</param>
        /// <param name="foreignId">Identifier used to link with a foreign type instance.</param>
        /// <param name="applicationIdentifier">GUID that represents the module's application identifier.</param>
        /// <param name="linkKind">The type of link to be created.</param>
        /// <param name="endpoint">The endpoint definition for validating the link when possible.</param>
        /// <param name="error">The action delegate to invoke when an error occurs. It takes an Exception as a parameter and returning a boolean indicating wheter or not to stop the exception propagation.</param>
        Task AddLinkToUser(int userId, string foreignObjectType, string foreignId, Guid applicationIdentifier, DataLinkKindDataContract linkKind, ServerEndpointDataContract endpoint, Func<Exception, bool> error = null);

        /// <summary>
        /// Creates a link between a Unite Organization and another type of user in an external system.
        /// </summary>
        /// <param name="organizationId">The identifier for the unite organization to be linked.</param>
        /// <param name="foreignObjectType">Name of the foreign type for the link.</param>
        /// <param name="foreignId">Identifier used to link with a foreign type instance.</param>
        /// <param name="applicationIdentifier">GUID that represents the module's application identifier.</param>
        /// <param name="linkKind">The type of link to be created.</param>
        /// <param name="endpoint">The endpoint definition for validating the link when possible.</param>
        /// <param name="error">The action delegate to invoke when an error occurs. It takes an Exception as a parameter and returning a boolean indicating wheter or not to stop the exception propagation.</param>
        Task AddLinkToOrganization(int organizationId, string foreignObjectType, string foreignId, Guid applicationIdentifier, DataLinkKindDataContract linkKind, ServerEndpointDataContract endpoint, Func<Exception, bool> error = null);

        /// <summary>
        /// Creates a link between a Unite Location and another type of location in an external system.
        /// </summary>
        /// <param name="locationId">The identifier for the unite location to be linked.</param>
        /// <param name="foreignObjectType">Name of the foreign type for the link.</param>
        /// <param name="foreignId">Identifier used to link with a foreign type instance.</param>
        /// <param name="applicationIdentifier">GUID that represents the module's application identifier.</param>
        /// <param name="linkKind">The type of link to be created.</param>
        /// <param name="endpoint">The endpoint definition for validating the link when possible.</param>
        /// <param name="error">The action delegate to invoke when an error occurs. It takes an Exception as a parameter and returning a boolean indicating wheter or not to stop the exception propagation.</param>
        Task AddLinkToLocation(int locationId, string foreignObjectType, string foreignId, Guid applicationIdentifier, DataLinkKindDataContract linkKind, ServerEndpointDataContract endpoint, Func<Exception, bool> error = null);

        /// <summary>
        /// Creates a link between a Unite MessagingGroup and another type of MessagingGroup in an external system.
        /// </summary>
        /// <param name="messageGroupId">The identifier for the unite MessagingGroup to be linked.</param>
        /// <param name="foreignObjectType">Name of the foreign type for the link.</param>
        /// <param name="foreignId">Identifier used to link with a foreign type instance.</param>
        /// <param name="applicationIdentifier">GUID that represents the module's application identifier.</param>
        /// <param name="linkKind">The type of link to be created.</param>
        /// <param name="endpoint">The endpoint definition for validating the link when possible.</param>
        /// <param name="error">The action delegate to invoke when an error occurs. It takes an Exception as a parameter and returning a boolean indicating wheter or not to stop the exception propagation.</param>
        Task AddLinkToMessagingGroup(int messageGroupId, string foreignObjectType, string foreignId, Guid applicationIdentifier, DataLinkKindDataContract linkKind, ServerEndpointDataContract endpoint, Func<Exception, bool> error = null);

        /// <summary>
        /// Creates a link between a Unite device address and another type of device address in an external system.
        /// </summary>
        /// <param name="deviceAddressId">The identifier for the unite device address to be linked.</param>
        /// <param name="foreignObjectType">Name of the foreign type for the link.</param>
        /// <param name="foreignId">Identifier used to link with a foreign type instance.</param>
        /// <param name="applicationIdentifier">GUID that represents the module's application identifier.</param>
        /// <param name="linkKind">The type of link to be created.</param>
        /// <param name="endpoint">The endpoint definition for validating the link when possible.</param>
        /// <param name="error">The action delegate to invoke when an error occurs. It takes an Exception as a parameter and returning a boolean indicating wheter or not to stop the exception propagation.</param>
        Task AddLinkToDeviceAddress(int deviceAddressId, string foreignObjectType, string foreignId, Guid applicationIdentifier, DataLinkKindDataContract linkKind, ServerEndpointDataContract endpoint, Func<Exception, bool> error = null);

        /// <summary>
        /// Creates a link between a Unite event kind and another type of event kind in an external system.
        /// </summary>
        /// <param name="eventKindId">The identifier for the unite event kind to be linked.</param>
        /// <param name="foreignObjectType">Name of the foreign event kinds for the link.</param>
        /// <param name="foreignId">Identifier used to link with a foreign type instance.</param>
        /// <param name="applicationIdentifier">GUID that represents the module's application identifier.</param>
        /// <param name="linkKind">The type of link to be created.</param>
        /// <param name="endpoint">The endpoint definition for validating the link when possible.</param>
        /// <param name="error">The action delegate to invoke when an error occurs. It takes an Exception as a parameter and returning a boolean indicating wheter or not to stop the exception propagation.</param>
        Task AddLinkToEventKind(Guid eventKindId, string foreignObjectType, string foreignId, Guid applicationIdentifier, DataLinkKindDataContract linkKind, ServerEndpointDataContract endpoint, Func<Exception, bool> error = null);

        /// <summary>
        /// Removes a link between a Unite User and an external system's user.
        /// </summary>
        /// <param name="userId">The identifier for the Unite User to be unlinked.</param>
        /// <param name="applicationIdentifier">GUID that represents the module's application identifier.</param>
        /// <param name="endpoint">The endpoint definition for validating the unlink when possible.</param>
        /// <param name="error">The action delegate to invoke when an error occurs. It takes an Exception as a parameter and returning a boolean indicating wheter or not to stop the exception propagation.</param>
        Task RemoveLinkFromUser(int userId, Guid applicationIdentifier, ServerEndpointDataContract endpoint, Func<Exception, bool> error = null);

        /// <summary>
        /// Removes a link between a Unite organization and an external system's organization.
        /// </summary>
        /// <param name="organizationId">The identifier for the Unite User to be unlinked.</param>
        /// <param name="applicationIdentifier">GUID that represents the module's application identifier.</param>
        /// <param name="endpoint">The endpoint definition for validating the unlink when possible.</param>
        /// <param name="error">The action delegate to invoke when an error occurs. It takes an Exception as a parameter and returning a boolean indicating wheter or not to stop the exception propagation.</param>
        Task RemoveLinkFromOrganization(int organizationId, Guid applicationIdentifier, ServerEndpointDataContract endpoint, Func<Exception, bool> error = null);

        /// <summary>
        /// Removes a link between a Unite location and an external system's location.
        /// </summary>
        /// <param name="locationId">The identifier for the Unite location to be unlinked.</param>
        /// <param name="applicationIdentifier">GUID that represents the module's application identifier.</param>
        /// <param name="endpoint">The endpoint definition for validating the unlink when possible.</param>
        /// <param name="error">The action delegate to invoke when an error occurs. It takes an Exception as a parameter and returning a boolean indicating wheter or not to stop the exception propagation.</param>
        Task RemoveLinkFromLocation(int locationId, Guid applicationIdentifier, ServerEndpointDataContract endpoint, Func<Exception, bool> error = null);

        /// <summary>
        /// Removes a link between a Unite MessagingGroup and an external system's MessagingGroup.
        /// </summary>
        /// <param name="messageGroupId">The identifier for the Unite MessagingGroup to be unlinked.</param>
        /// <param name="applicationIdentifier">GUID that represents the module's application identifier.</param>
        /// <param name="endpoint">The endpoint definition for validating the unlink when possible.</param>
        /// <param name="error">The action delegate to invoke when an error occurs. It takes an Exception as a parameter and returning a boolean indicating wheter or not to stop the exception propagation.</param>
        Task RemoveLinkFromMessagingGroup(int messageGroupId, Guid applicationIdentifier, ServerEndpointDataContract endpoint, Func<Exception, bool> error = null);

        /// <summary>
        /// Removes a link between a Unite device address and an external system's device address.
        /// </summary>
        /// <param name="deviceAddressId">The identifier for the Unite device address to be unlinked.</param>
        /// <param name="applicationIdentifier">GUID that represents the module's application identifier.</param>
        /// <param name="endpoint">The endpoint definition for validating the unlink when possible.</param>
        /// <param name="error">The action delegate to invoke when an error occurs. It takes an Exception as a parameter and returning a boolean indicating wheter or not to stop the exception propagation.</param>
        Task RemoveLinkFromDeviceAddress(int deviceAddressId, Guid applicationIdentifier, ServerEndpointDataContract endpoint, Func<Exception, bool> error = null);

        /// <summary>
        /// Removes a link between a Unite event kind and an external system's event kind.
        /// </summary>
        /// <param name="eventKindId">The identifier for the Unite event kind to be unlinked.</param>
        /// <param name="applicationIdentifier">GUID that represents the module's application identifier.</param>
        /// <param name="endpoint">The endpoint definition for validating the unlink when possible.</param>
        /// <param name="error">The action delegate to invoke when an error occurs. It takes an Exception as a parameter and returning a boolean indicating wheter or not to stop the exception propagation.</param>
        Task RemoveLinkFromEventKind(Guid eventKindId, Guid applicationIdentifier, ServerEndpointDataContract endpoint, Func<Exception, bool> error = null);

        /// <summary>
        /// Removes a link between a Unite element and an's external system synchronized element.
        /// </summary>
        /// <param name="foreignObjectType">Name of the foreign type for the link.</param>
        /// <param name="foreignId">Identifier used to link with a foreign type instance.</param>
        /// <param name="applicationIdentifier">GUID that represents the module's application identifier.</param>
        /// <param name="endpoint">The endpoint definition for validating the unlink when possible.</param>
        /// <param name="error">The action delegate to invoke when an error occurs. It takes an Exception as a parameter and returning a boolean indicating wheter or not to stop the exception propagation.</param>
        Task RemoveLink(string foreignObjectType, string foreignId, Guid applicationIdentifier, ServerEndpointDataContract endpoint, Func<Exception, bool> error = null);

        /// <summary>
        /// Retrieves the Unite user linked with the foreign object underlying the given parameters.
        /// </summary>
        /// <param name="foreignObjectType">Name of the foreign type for the link.</param>
        /// <param name="foreignId">Identifier used to link with a foreign type instance.</param>
        /// <param name="applicationIdentifier">GUID that represents the instance away of communicating module's application identifier.</param>
        /// <param name="endpoint">The endpoint definition for validating the foreign object when possible.</param>
        /// <param name="error">The action delegate to invoke when an error occurs. It takes an Exception as a parameter and returning a boolean indicating wheter or not to stop the exception propagation.</param>
        Task<UserDataContract> GetUserByLink(string foreignObjectType, string foreignId, Guid applicationIdentifier, ServerEndpointDataContract endpoint, Func<Exception, bool> error = null);

        /// <summary>
        /// Retrieves the Unite organization linked with the foreign object underlying the given parameters.
        /// </summary>
        /// <param name="foreignObjectType">Name of the foreign type for the link.</param>
        /// <param name="foreignId">Identifier used to link with a foreign type instance.</param>
        /// <param name="applicationIdentifier">GUID that represents the instance away of communicating module's application identifier.</param>
        /// <param name="endpoint">The endpoint definition for validating the foreign object when possible.</param>
        /// <param name="error">The action delegate to invoke when an error occurs. It takes an Exception as a parameter and returning a boolean indicating wheter or not to stop the exception propagation.</param>
        Task<OrganizationDataContract> GetOrganizationByLink(string foreignObjectType, string foreignId, Guid applicationIdentifier, ServerEndpointDataContract endpoint, Func<Exception, bool> error = null);

        /// <summary>
        /// Retrieves the Unite location linked with the foreign object underlying the given parameters.
        /// </summary>
        /// <param name="foreignObjectType">Name of the foreign type for the link.</param>
        /// <param name="foreignId">Identifier used to link with a foreign type instance.</param>
        /// <param name="applicationIdentifier">GUID that represents the instance away of communicating module's application identifier.</param>
        /// <param name="endpoint">The endpoint definition for validating the foreign object when possible.</param>
        /// <param name="error">The action delegate to invoke when an error occurs. It takes an Exception as a parameter and returning a boolean indicating wheter or not to stop the exception propagation.</param>
        Task<LocationDataContract> GetLocationByLink(string foreignObjectType, string foreignId, Guid applicationIdentifier, ServerEndpointDataContract endpoint, Func<Exception, bool> error = null);

        /// <summary>
        /// Retrieves the Unite messaging group linked with the foreign object underlying the given parameters.
        /// </summary>
        /// <param name="foreignObjectType">Name of the foreign type for the link.</param>
        /// <param name="foreignId">Identifier used to link with a foreign type instance.</param>
        /// <param name="applicationIdentifier">GUID that represents the instance away of communicating module's application identifier.</param>
        /// <param name="endpoint">The endpoint definition for validating the foreign object when possible.</param>
        /// <param name="error">The action delegate to invoke when an error occurs. It takes an Exception as a parameter and returning a boolean indicating wheter or not to stop the exception propagation.</param>
        Task<MessagingGroupDataContract> GetMessagingGroupByLink(string foreignObjectType, string foreignId, Guid applicationIdentifier, ServerEndpointDataContract endpoint, Func<Exception, bool> error = null);

        /// <summary>
        /// Retrieves the Unite device address linked with the foreign object underlying the given parameters.
        /// </summary>
        /// <param name="foreignObjectType">Name of the foreign type for the link.</param>
        /// <param name="foreignId">Identifier used to link with a foreign type instance.</param>
        /// <param name="applicationIdentifier">GUID that represents the instance away of communicating module's application identifier.</param>
        /// <param name="endpoint">The endpoint definition for validating the foreign object when possible.</param>
        /// <param name="error">The action delegate to invoke when an error occurs. It takes an Exception as a parameter and returning a boolean indicating wheter or not to stop the exception propagation.</param>
        Task<DeviceAddressDataContract> GetDeviceAddressByLink(string foreignObjectType, string foreignId, Guid applicationIdentifier, ServerEndpointDataContract endpoint, Func<Exception, bool> error = null);

        /// <summary>
        /// Retrieves the Unite event kind linked with the foreign object underlying the given parameters.
        /// </summary>
        /// <param name="foreignObjectType">Name of the foreign type for the link.</param>
        /// <param name="foreignId">Identifier used to link with a foreign type instance.</param>
        /// <param name="applicationIdentifier">GUID that represents the instance away of communicating module's application identifier.</param>
        /// <param name="endpoint">The endpoint definition for validating the foreign object when possible.</param>
        /// <param name="error">The action delegate to invoke when an error occurs. It takes an Exception as a parameter and returning a boolean indicating wheter or not to stop the exception propagation.</param>
        Task<EventKindDataContract> GetEventKindByLink(string foreignObjectType, string foreignId, Guid applicationIdentifier, ServerEndpointDataContract endpoint, Func<Exception, bool> error = null);

        /// <summary>
        /// Retrieves the broken links matching the given parameters.
        /// </summary>
        /// <param name="foreignObjectType">Name of the foreign type for the link.</param>
        /// <param name="applicationIdentifier">GUID that represents the module's application identifier.</param>
        /// <param name="endpoint">The endpoint definition for validating the foreign object when possible.</param>
        /// <param name="error">The action delegate to invoke when an error occurs. It takes an Exception as a parameter and returning a boolean indicating wheter or not to stop the exception propagation.</param>
        Task<IEnumerable<DataLinkDataContract>> GetBrokenLinks(string foreignObjectType, Guid applicationIdentifier, ServerEndpointDataContract endpoint, Func<Exception, bool> error = null);

        /// <summary>
        /// Gets the linked platform user ids linked to all foreign user ids using a given foreignObjectType and an application identifier. 
        /// </summary>
        /// <param name="applicationIdentifier">A unique identifier of an application.</param>
        /// <param name="foreignObjectType">The foreign object type name for the links.</param>
        /// <param name="endpoint">The special endpoint definition to query the specific module instance.</param>
        /// <param name="error">The action delegate to invoke when an error occurs. It takes an Exception as a parameter and returning a boolean indicating wheter or not to stop the exception propagation.</param>
        /// <returns></returns>
        Task<IEnumerable<int>> GetLinkedPlatformUserIdsByApplicationIdentifier(Guid applicationIdentifier, string foreignObjectType, ServerEndpointDataContract endpoint, Func<Exception, bool> error = null);

        /// <summary>
        /// Gets the linked platform location ids linked to all foreign location ids using a given foreignObjectType and an application identifier. 
        /// </summary>
        /// <param name="applicationIdentifier">A unique identifier of an application.</param>
        /// <param name="foreignObjectType">The foreign object type name for the links.</param>
        /// <param name="endpoint">The special endpoint definition to query the specific module instance.</param>
        /// <param name="error">The action delegate to invoke when an error occurs. It takes an Exception as a parameter and returning a boolean indicating wheter or not to stop the exception propagation.</param>
        /// <returns></returns>
        Task<IEnumerable<int>> GetLinkedPlatformLocationIdsByApplicationIdentifier(Guid applicationIdentifier, string foreignObjectType, ServerEndpointDataContract endpoint, Func<Exception, bool> error = null);

        /// <summary>
        /// Gets the linked platform organization ids linked to all foreign organization ids using a given foreignObjectType and an application identifier. 
        /// </summary>
        /// <param name="applicationIdentifier">A unique identifier of an application.</param>
        /// <param name="foreignObjectType">The foreign object type name for the links.</param>
        /// <param name="endpoint">The special endpoint definition to query the specific module instance.</param>
        /// <param name="error">The action delegate to invoke when an error occurs. It takes an Exception as a parameter and returning a boolean indicating wheter or not to stop the exception propagation.</param>
        /// <returns></returns>
        Task<IEnumerable<int>> GetLinkedPlatformOrganizationIdsByApplicationIdentifier(Guid applicationIdentifier, string foreignObjectType, ServerEndpointDataContract endpoint, Func<Exception, bool> error = null);

        /// <summary>
        /// Gets the linked platform messagingGroup ids linked to all foreign messagingGroup ids using a given foreignObjectType and an application identifier. 
        /// </summary>
        /// <param name="applicationIdentifier">A unique identifier of an application.</param>
        /// <param name="foreignObjectType">The foreign object type name for the links.</param>
        /// <param name="endpoint">The special endpoint definition to query the specific module instance.</param>
        /// <param name="error">The action delegate to invoke when an error occurs. It takes an Exception as a parameter and returning a boolean indicating wheter or not to stop the exception propagation.</param>
        /// <returns></returns>
        Task<IEnumerable<int>> GetLinkedPlatformMessagingGroupIdsByApplicationIdentifier(Guid applicationIdentifier, string foreignObjectType, ServerEndpointDataContract endpoint, Func<Exception, bool> error = null);

        /// <summary>
        /// Gets the linked platform device address ids linked to all foreign device address ids using a given foreignObjectType and an application identifier. 
        /// </summary>
        /// <param name="applicationIdentifier">A unique identifier of an application.</param>
        /// <param name="foreignObjectType">The foreign object type name for the links.</param>
        /// <param name="endpoint">The special endpoint definition to query the specific module instance.</param>
        /// <param name="error">The action delegate to invoke when an error occurs. It takes an Exception as a parameter and returning a boolean indicating wheter or not to stop the exception propagation.</param>
        /// <returns></returns>
        Task<IEnumerable<int>> GetLinkedPlatformDeviceAddressIdsByApplicationIdentifier(Guid applicationIdentifier, string foreignObjectType, ServerEndpointDataContract endpoint, Func<Exception, bool> error = null);

        /// <summary>
        /// Gets the linked platform event kind ids linked to all foreign event kind ids using a given foreignObjectType and an application identifier. 
        /// </summary>
        /// <param name="applicationIdentifier">A unique identifier of an application.</param>
        /// <param name="foreignObjectType">The foreign object type name for the links.</param>
        /// <param name="endpoint">The special endpoint definition to query the specific module instance.</param>
        /// <param name="error">The action delegate to invoke when an error occurs. It takes an Exception as a parameter and returning a boolean indicating wheter or not to stop the exception propagation.</param>
        /// <returns></returns>
        Task<IEnumerable<Guid>> GetLinkedPlatformEventKindIdsByApplicationIdentifier(Guid applicationIdentifier, string foreignObjectType, ServerEndpointDataContract endpoint, Func<Exception, bool> error = null);

        /// <summary>
        /// Gets the linked platform assignment area ids linked to all foreign assignment area ids using a given foreignObjectType and an application identifier. 
        /// </summary>
        /// <param name="applicationIdentifier">A unique identifier of an application.</param>
        /// <param name="foreignObjectType">The foreign object type name for the links.</param>
        /// <param name="endpoint">The special endpoint definition to query the specific module instance.</param>
        /// <param name="error">The action delegate to invoke when an error occurs. It takes an Exception as a parameter and returning a boolean indicating wheter or not to stop the exception propagation.</param>
        /// <returns></returns>
        Task<IEnumerable<int>> GetLinkedPlatformAssignmentAreaIdsByApplicationIdentifier(Guid applicationIdentifier, string foreignObjectType, ServerEndpointDataContract endpoint, Func<Exception, bool> error = null);

        /// <summary>
        /// Creates a link between a Unite Event and another type of Event in an external system.
        /// </summary>
        /// <param name="eventId">The identifier for the unite Event to be linked.</param>
        /// <param name="foreignObjectType">Name of the foreign type for the link.</param>
        /// <param name="foreignId">Identifier used to link with a foreign type instance.</param>
        /// <param name="applicationIdentifier">GUID that represents the module's application identifier.</param>
        /// <param name="linkKind">The type of link to be created.</param>
        /// <param name="endpoint">The endpoint definition for validating the link when possible.</param>
        /// <param name="error">The action delegate to invoke when an error occurs. It takes an Exception as a parameter and returning a boolean indicating wheter or not to stop the exception propagation.</param>
        Task AddLinkToEvent(int eventId, string foreignObjectType, string foreignId, Guid applicationIdentifier, DataLinkKindDataContract linkKind, ServerEndpointDataContract endpoint, Func<Exception, bool> error = null);

        /// <summary>
        /// Removes a link between a Unite Event and an external system's Event.
        /// </summary>
        /// <param name="eventId">The identifier for the Unite Event to be unlinked.</param>
        /// <param name="applicationIdentifier">GUID that represents the module's application identifier.</param>
        /// <param name="endpoint">The endpoint definition for validating the unlink when possible.</param>
        /// <param name="error">The action delegate to invoke when an error occurs. It takes an Exception as a parameter and returning a boolean indicating wheter or not to stop the exception propagation.</param>
        Task RemoveLinkFromEvent(int eventId, Guid applicationIdentifier, ServerEndpointDataContract endpoint, Func<Exception, bool> error = null);

        /// <summary>
        /// Creates a link between a Unite MessageTemplate and another type of MessageTemplate in an external system.
        /// </summary>
        /// <param name="messageTemplateId">The identifier for the unite messageTemplate to be linked.</param>
        /// <param name="foreignObjectType">Name of the foreign type for the link.</param>
        /// <param name="foreignId">Identifier used to link with a foreign type instance.</param>
        /// <param name="applicationIdentifier">GUID that represents the module's application identifier.</param>
        /// <param name="linkKind">The type of link to be created.</param>
        /// <param name="endpoint">The endpoint definition for validating the link when possible.</param>
        /// <param name="error">The action delegate to invoke when an error occurs. It takes an Exception as a parameter and returning a boolean indicating wheter or not to stop the exception propagation.</param>
        Task AddLinkToMessageTemplate(Guid messageTemplateId, string foreignObjectType, string foreignId, Guid applicationIdentifier, DataLinkKindDataContract linkKind, ServerEndpointDataContract endpoint, Func<Exception, bool> error = null);

        /// <summary>
        /// Removes a link between a Unite MessageTemplate and an external system's MessageTemplate.
        /// </summary>
        /// <param name="messageTemplateId">The identifier for the Unite MessageTemplate to be unlinked.</param>
        /// <param name="applicationIdentifier">GUID that represents the module's application identifier.</param>
        /// <param name="endpoint">The endpoint definition for validating the unlink when possible.</param>
        /// <param name="error">The action delegate to invoke when an error occurs. It takes an Exception as a parameter and returning a boolean indicating wheter or not to stop the exception propagation.</param>
        Task RemoveLinkFromMessageTemplate(Guid messageTemplateId, Guid applicationIdentifier, ServerEndpointDataContract endpoint, Func<Exception, bool> error = null);
    }
}
