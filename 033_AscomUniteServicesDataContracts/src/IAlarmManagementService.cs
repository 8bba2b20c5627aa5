namespace Ascom.Unite.Services.DataContracts
{
    using System;
    using System.Collections.Generic;
    using System.ServiceModel;
    using Ascom.Unite.Services.Authorization;
    using Ascom.Unite.Services.DataContracts.ServiceFaults;

    /// <summary>
    /// Service interface for AlarmManagement.
    /// </summary>
    [ServiceContract(Namespace = "http://ascom.com/Unite")]
    public interface IAlarmManagementService : IServiceBase, IServiceSupervision
    {
        /// <summary>
        /// Gets all event elements.
        /// </summary>
        /// <returns>All event elements.</returns>
        /// <exception cref="ModuleOperationServiceFault">Could not fetch event elements due to problems with operation on module.</exception>
        /// <exception cref="ModuleCommunicationServiceFault">Could not fetch event elements due to problems with communication on module.</exception>
        /// <exception cref="LicenseValidationServiceFault">Could not fetch event elements due to problems with validation of license.</exception>
        [OperationContract]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(ClaimConstants.Service.ResourceId, ClaimConstants.Service.EventElementRead, false)]
        IEnumerable<EventElementDataContract> GetEventElements();

        /// <summary>
        /// Fetches all event kinds.
        /// </summary>
        /// <returns>All event kinds.</returns>
        /// <exception cref="ModuleOperationServiceFault">Could not fetch event kinds due to problems with operation on module.</exception>
        /// <exception cref="ModuleCommunicationServiceFault">Could not fetch event kinds due to problems with communication on module.</exception>
        /// <exception cref="LicenseValidationServiceFault">Could not fetch event kinds due to problems with validation of license.</exception>
        [OperationContract]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(ClaimConstants.Service.ResourceId, ClaimConstants.Service.EventRead, false)]
        IEnumerable<EventDataContract> GetModuleEventEventKinds();

        /// <summary>
        /// Gets locations with deviceId's and organization id's
        /// </summary>
        /// <exception cref="ModuleCommunicationServiceFault">Could not communicate with the service.</exception>
        /// <returns>Collection of tuple with deviceIds and organization id</returns>
        [OperationContract]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(ClaimConstants.Service.ResourceId, ClaimConstants.Service.LocationRead, false)]
        List<Tuple<int, int, int>> GetLocationWithOrganization();

        /// <summary>
        /// Fetches one event element.
        /// </summary>
        /// <param name="eventElementId">The event element id.</param>
        /// <returns>The event element.</returns>
        /// <exception cref="ModuleOperationServiceFault">Could not fetch event element due to problems with operation on module.</exception>
        /// <exception cref="ModuleCommunicationServiceFault">Could not fetch event element due to problems with communication on module.</exception>
        /// <exception cref="EventManagerCommunicationServiceFault">Could not fetch event element due to problems with communication with EventManager.</exception>
        /// <exception cref="LicenseValidationServiceFault">Could not fetch event element due to problems with validation of license.</exception>
        [OperationContract]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(EventManagerCommunicationServiceFault))]
        [RequireClaim(ClaimConstants.Service.ResourceId, ClaimConstants.Service.EventElementRead, false)]
        EventElementDataContract GetEventElement(int eventElementId);

        /// <summary>
        /// Adds a event element.
        /// </summary>
        /// <param name="serviceEventElement">The event element.</param>
        /// <returns>The saved event element.</returns>
        /// <exception cref="ModuleOperationServiceFault">Could not add event element due to problems with operation on module.</exception>
        /// <exception cref="ModuleCommunicationServiceFault">Could not add event element due to problems with communication on module.</exception>
        /// <exception cref="EventManagerCommunicationServiceFault">Could not add event element due to problems with communication with EventManager.</exception>
        /// <exception cref="LicenseValidationServiceFault">Could not add event element due to problems with validation of license.</exception>
        [OperationContract]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(EventManagerCommunicationServiceFault))]
        [RequireClaim(ClaimConstants.Service.ResourceId, ClaimConstants.Service.EventElementCreate, false)]
        EventElementDataContract AddEventElement(EventElementDataContract serviceEventElement);

        /// <summary>
        /// Updates a event element.
        /// </summary>
        /// <param name="serviceEventElement">The event element.</param>
        /// <returns>Updated event element.</returns>
        /// <exception cref="ModuleOperationServiceFault">Could not update event element due to problems with operation on module.</exception>
        /// <exception cref="ModuleCommunicationServiceFault">Could not update event element due to problems with communication on module.</exception>
        /// <exception cref="EventManagerCommunicationServiceFault">Could not update event element due to problems with communication with EventManager.</exception>
        /// <exception cref="LicenseValidationServiceFault">Could not update event element due to problems with validation of license.</exception>
        [OperationContract]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(EventManagerCommunicationServiceFault))]
        [RequireClaim(ClaimConstants.Service.ResourceId, ClaimConstants.Service.EventElementUpdate, false)]
        EventElementDataContract UpdateEventElement(EventElementDataContract serviceEventElement);

        /// <summary>
        /// Deletes a event element by id.
        /// </summary>
        /// <param name="id">The event element id.</param>
        /// <exception cref="ModuleOperationServiceFault">Could not delete event element due to problems with operation on module.</exception>
        /// <exception cref="ModuleCommunicationServiceFault">Could not delete event element due to problems with communication on module.</exception>
        /// <exception cref="EventManagerCommunicationServiceFault">Could not delete event element due to problems with communication with EventManager.</exception>
        /// <exception cref="LicenseValidationServiceFault">Could not delete event element due to problems with validation of license.</exception>
        [OperationContract]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(EventManagerCommunicationServiceFault))]
        [RequireClaim(ClaimConstants.Service.ResourceId, ClaimConstants.Service.EventElementDelete, false)]
        void DeleteEventElement(int id);

        /// <summary>
        /// Adds event assignments to a specific event.
        /// </summary>
        /// <param name="serviceEventAssignments">Event assignments.</param>
        /// <param name="integration">Integration data contract.</param>
        /// <returns>The saved event assignments.</returns>
        /// <exception cref="ModuleOperationServiceFault">Could not add event assignments due to problems with operation on module.</exception>
        /// <exception cref="ModuleCommunicationServiceFault">Could not add event assignments due to problems with communication on module.</exception>
        /// <exception cref="EventManagerCommunicationServiceFault">Could not add event assignments due to problems with communication with EventManager.</exception>
        /// <exception cref="LicenseValidationServiceFault">Could not add event assignments due to problems with validation of license.</exception>
        [OperationContract]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(EventManagerCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(ClaimConstants.Service.ResourceId, ClaimConstants.Service.EventCreate, false)]
        IEnumerable<EventAssignmentDataContract> AddEventAssignments(IEnumerable<EventAssignmentDataContract> serviceEventAssignments, IntegrationDataContract integration);

        /// <summary>
        /// Get assignments by event.
        /// </summary>
        /// <param name="eventId">Event id.</param>
        /// <returns>List or event assignment objects.</returns>
        [OperationContract]
        [RequireClaim(ClaimConstants.Service.ResourceId, ClaimConstants.Service.EventRead, false)]
        IEnumerable<EventAssignmentDataContract> GetEventAssignmentsByEvent(int eventId);

        /// <summary>
        /// Saves event assignments to a specific event.
        /// </summary>
        /// <param name="serviceEventAssignments">Event assignments.</param>
        /// <param name="eventId">Event id.</param>
        /// <param name="integration">Integration data contract.</param>
        /// <returns>The saved event assignments.</returns>
        /// <exception cref="ModuleOperationServiceFault">Could not save event assignments due to problems with operation on module.</exception>
        /// <exception cref="ModuleCommunicationServiceFault">Could not save event assignments due to problems with communication on module.</exception>
        /// <exception cref="LicenseValidationServiceFault">Could not save event assignments due to problems with validation of license.</exception>
        /// <exception cref="EventManagerCommunicationServiceFault">Could not save event assignments due to problems with communication with EventManager.</exception>
        /// <exception cref="UserAssignmentsExistForEventServiceFault">Could not save event assignments because user assignments exist for event. Delete all user assignments for event first.</exception>
        [OperationContract]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(EventManagerCommunicationServiceFault))]
        [FaultContract(typeof(UserAssignmentsExistForEventServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(ClaimConstants.Service.ResourceId, ClaimConstants.Service.EventCreate, false)]
        IEnumerable<EventAssignmentDataContract> SaveEventAssignments(IEnumerable<EventAssignmentDataContract> serviceEventAssignments, int eventId, IntegrationDataContract integration);

        /// <summary>
        /// Updates event assignments to a specific event.
        /// </summary>
        /// <param name="serviceEventAssignments">Event assignments.</param>
        /// <returns>The saved event assignments.</returns>
        /// <exception cref="ModuleOperationServiceFault">Could not update event assignments due to problems with operation on module.</exception>
        /// <exception cref="ModuleCommunicationServiceFault">Could not update event assignments due to problems with communication on module.</exception>
        /// <exception cref="EventManagerCommunicationServiceFault">Could not update event assignments due to problems with communication with EventManager.</exception>
        /// <exception cref="LicenseValidationServiceFault">Could not update event assignments due to problems with validation of license.</exception>
        [OperationContract]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(EventManagerCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(ClaimConstants.Service.ResourceId, ClaimConstants.Service.EventUpdate, false)]
        IEnumerable<EventAssignmentDataContract> UpdateEventAssignments(IEnumerable<EventAssignmentDataContract> serviceEventAssignments);

        /// <summary>
        /// Deletes a event assignment by its id.
        /// </summary>
        /// <param name="eventAssigns">The event assignments that will be deleted.</param>
        /// <exception cref="ModuleOperationServiceFault">Could not delete events due to problems with operation on module.</exception>
        /// <exception cref="ModuleCommunicationServiceFault">Could not delete events due to problems with communication on module.</exception>
        /// <exception cref="EventManagerCommunicationServiceFault">Could not delete events due to problems with communication with EventManager.</exception>
        /// <exception cref="LicenseValidationServiceFault">Could not delete events due to problems with validation of license.</exception>
        [OperationContract]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(EventManagerCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(ClaimConstants.Service.ResourceId, ClaimConstants.Service.EventDelete, false)]
        void DeleteEventAssignments(IEnumerable<EventAssignmentDataContract> eventAssigns);

        /// <summary>
        /// Fetches event issued by an integration.
        /// </summary>
        /// <param name="integrationId">Integration id.</param>
        /// <returns>Event.</returns>
        /// <exception cref="ModuleOperationServiceFault">Could not fetch events due to problems with operation on module.</exception>
        /// <exception cref="ModuleCommunicationServiceFault">Could not fetch events due to problems with communication on module.</exception>
        /// <exception cref="LicenseValidationServiceFault">Could not fetch events due to problems with validation of license.</exception>
        [OperationContract(Name = "GetEventsByIntegration")]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(ClaimConstants.Service.ResourceId, ClaimConstants.Service.EventRead, false)]
        IEnumerable<EventDataContract> GetEventsByIntegration(int integrationId);

        /// <summary>
        /// Gets events for site.
        /// </summary>
        /// <param name="siteId">Site id.</param>
        /// <returns>Data contract with information about event.</returns>
        [OperationContract(Name = "GetEventsBySite")]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(ClaimConstants.Service.ResourceId, ClaimConstants.Service.EventRead, false)]
        IEnumerable<EventLiteDataContract> GetEventsBySite(int siteId);

        /// <summary>
        /// Gets event ids by event kind.
        /// </summary>
        /// <param name="eventKind">Event kind.</param>
        /// <returns>Id of the requested event.</returns>
        [OperationContract(Name = "GetEventIdsByEventKind")]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(ClaimConstants.Service.ResourceId, ClaimConstants.Service.EventRead, false)]
        IEnumerable<int> GetEventIds(EventKindDataContract eventKind);

        /// <summary>
        /// Gets locations and event names with organization id's
        /// </summary>
        /// <exception cref="ModuleCommunicationServiceFault">Could not communicate with the service.</exception>
        /// <returns>Collection of locations and event names.</returns>
        [OperationContract]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(ClaimConstants.Service.ResourceId, ClaimConstants.Service.EventRead, false)]
        IEnumerable<LocationWithEventDataContract> GetLocationWithEventsByOrganization(int organizationId);

        /// <summary>
        /// Fetches lite information about all events.
        /// </summary>
        /// <returns>Lite information about all events.</returns>
        /// <exception cref="ModuleOperationServiceFault">Could not fetch events due to problems with operation on module.</exception>
        /// <exception cref="ModuleCommunicationServiceFault">Could not fetch events due to problems with communication on module.</exception>
        /// <exception cref="LicenseValidationServiceFault">Could not fetch events due to problems with validation of license.</exception>
        [OperationContract]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(ClaimConstants.Service.ResourceId, ClaimConstants.Service.EventRead, false)]
        IEnumerable<EventLiteWithLocationsLiteDataContract> GetEventLiteWithLocationsLite();

        /// <summary>
        /// Fetches an event.
        /// </summary>
        /// <param name="eventId">The id of the event to fetch.</param>
        /// <returns>The event.</returns>
        /// <exception cref="ModuleOperationServiceFault">Could not fetch events due to problems with operation on module.</exception>
        /// <exception cref="ModuleCommunicationServiceFault">Could not fetch events due to problems with communication on module.</exception>
        /// <exception cref="LicenseValidationServiceFault">Could not fetch events due to problems with validation of license.</exception>
        /// <exception cref="ItemNotFoundServiceFault">Could not fetch event since no event exists with provided identifier.</exception>
        [OperationContract]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(ItemNotFoundServiceFault))]
        [RequireClaim(ClaimConstants.Service.ResourceId, ClaimConstants.Service.EventRead, false)]
        EventDataContract GetEvent(int eventId);

        /// <summary>
        /// Fetches a lite event.
        /// </summary>
        /// <param name="eventId">The id of the event to fetch.</param>
        /// <returns>The lite event.</returns>
        /// <exception cref="ModuleOperationServiceFault">Could not fetch event due to problems with operation on module.</exception>
        /// <exception cref="ModuleCommunicationServiceFault">Could not fetch event due to problems with communication on module.</exception>
        /// <exception cref="LicenseValidationServiceFault">Could not fetch event due to problems with validation of license.</exception>
        /// <exception cref="ItemNotFoundServiceFault">Could not fetch event since no event exists with provided identifier.</exception>
        [OperationContract]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(ItemNotFoundServiceFault))]
        [RequireClaim(ClaimConstants.Service.ResourceId, ClaimConstants.Service.EventRead, false)]
        EventLiteWithLocationsLiteDataContract GetEventLite(int eventId);

        /// <summary>
        /// Adds an event.
        /// </summary>
        /// <param name="serviceEvent">The event to add.</param>
        /// <returns>The added event.</returns>
        /// <exception cref="ModuleOperationServiceFault">Could not add event due to problems with operation on module.</exception>
        /// <exception cref="ModuleCommunicationServiceFault">Could not add event due to problems with communication on module.</exception>
        /// <exception cref="LicenseValidationServiceFault">Could not add event due to problems with validation of license.</exception>
        /// <exception cref="EventManagerCommunicationServiceFault">Could not add event due to problems with communication with EventManager.</exception>
        [OperationContract]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(EventManagerCommunicationServiceFault))]
        [RequireClaim(ClaimConstants.Service.ResourceId, ClaimConstants.Service.EventCreate, false)]
        EventDataContract AddEvent(EventDataContract serviceEvent);

        /// <summary>
        /// Updates an event.
        /// </summary>
        /// <param name="serviceEvent">The event to update.</param>
        /// <returns>The updated event.</returns>
        /// <exception cref="ModuleOperationServiceFault">Could not update event due to problems with operation on module.</exception>
        /// <exception cref="ModuleCommunicationServiceFault">Could not update event due to problems with communication on module.</exception>
        /// <exception cref="LicenseValidationServiceFault">Could not update event due to problems with validation of license.</exception>
        /// <exception cref="IsMappedServiceFault">Could not update event since its event kind is mapped.</exception>
        /// <exception cref="UserAssignmentsExistForEventServiceFault">Could not update event since user assignments exist for event being updated. Delete all user assignments for event first.</exception>
        /// <exception cref="EventManagerCommunicationServiceFault">Could not update event due to problems with communication with EventManager.</exception>
        /// <exception cref="ItemNotFoundServiceFault">Could not update event since no existing event has the provided item.</exception>
        [OperationContract]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(IsMappedServiceFault))]
        [FaultContract(typeof(UserAssignmentsExistForEventServiceFault))]
        [FaultContract(typeof(EventManagerCommunicationServiceFault))]
        [FaultContract(typeof(ItemNotFoundServiceFault))]
        [RequireClaim(ClaimConstants.Service.ResourceId, ClaimConstants.Service.EventUpdate, false)]
        EventDataContract UpdateEvent(EventDataContract serviceEvent);

        /// <summary>
        /// Rebuilds an Integration when an Event is added
        /// </summary>
        /// <param name="event">The event being added.</param>
        /// <returns>The updated event.</returns>
        /// <exception cref="ModuleOperationServiceFault">Could not add event due to problems with operation on module.</exception>
        /// <exception cref="ModuleCommunicationServiceFault">Could not add event due to problems with communication on module.</exception>
        /// <exception cref="LicenseValidationServiceFault">Could not add event due to problems with validation of license.</exception>
        /// <exception cref="InvalidIntegrationStateServiceFault">Could not add event since event kind mapping does not exist.</exception>
        /// <exception cref="EventManagerCommunicationServiceFault">Could not add event due to problems with communication with EventManager.</exception>
        [OperationContract]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(InvalidIntegrationStateServiceFault))]
        [FaultContract(typeof(EventManagerCommunicationServiceFault))]
        [RequireClaim(ClaimConstants.Service.ResourceId, ClaimConstants.Service.IntegrationRebuild, false)]
        EventDataContract RebuildIntegrationByAddEvent(EventDataContract @event);

        /// <summary>
        /// Rebuilds an Integration when an Event is updated
        /// </summary>
        /// <param name="event">The event being updated.</param>
        /// <returns>The updated event.</returns>
        /// <exception cref="ModuleOperationServiceFault">Could not update event due to problems with operation on module.</exception>
        /// <exception cref="ModuleCommunicationServiceFault">Could not update event due to problems with communication on module.</exception>
        /// <exception cref="LicenseValidationServiceFault">Could not update event due to problems with validation of license.</exception>
        /// <exception cref="InvalidIntegrationStateServiceFault">Could not update event since event kind mapping does not exist.</exception>
        /// <exception cref="EventManagerCommunicationServiceFault">Could not update event due to problems with communication with EventManager.</exception>
        [OperationContract]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(InvalidIntegrationStateServiceFault))]
        [FaultContract(typeof(EventManagerCommunicationServiceFault))]
        [RequireClaim(ClaimConstants.Service.ResourceId, ClaimConstants.Service.IntegrationRebuild, false)]
        EventDataContract RebuildIntegrationByUpdateEvent(EventDataContract @event);

        /// <summary>
        /// Deletes an event by its id.
        /// </summary>
        /// <param name="eventId">The id of the event to delete.</param>
        /// <exception cref="ModuleOperationServiceFault">Could not delete event due to problems with operation on module.</exception>
        /// <exception cref="ModuleCommunicationServiceFault">Could not delete event due to problems with communication on module.</exception>
        /// <exception cref="LicenseValidationServiceFault">Could not delete event due to problems with validation of license.</exception>
        /// <exception cref="IsMappedServiceFault">Could not delete event since its event kind is mapped.</exception>
        /// <exception cref="UserAssignmentsExistForEventServiceFault">Could not delete event since user assignments exist for event being deleted. Delete all user assignments for event first.</exception>
        /// <exception cref="EventManagerCommunicationServiceFault">Could not delete event due to problems with communication with EventManager.</exception>
        /// <exception cref="DeleteProhibitedServiceFault">The event cannot be deleted.</exception>
        [OperationContract]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(IsMappedServiceFault))]
        [FaultContract(typeof(UserAssignmentsExistForEventServiceFault))]
        [FaultContract(typeof(EventManagerCommunicationServiceFault))]
        [FaultContract(typeof(DeleteProhibitedServiceFault))]
        [RequireClaim(ClaimConstants.Service.ResourceId, ClaimConstants.Service.EventDelete, false)]
        void DeleteEvent(int eventId);

        /// <summary>
        /// Adds a event kind.
        /// </summary>
        /// <param name="eventKind">The event kind.</param>
        /// <returns>The saved event kind.</returns>
        /// <exception cref="ModuleOperationServiceFault">Could not add event kind due to problems with operation on module.</exception>
        /// <exception cref="ModuleCommunicationServiceFault">Could not add event kind due to problems with communication on module.</exception>
        /// <exception cref="LicenseValidationServiceFault">Could not add event kind due to problems with validation of license.</exception>
        [OperationContract]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(ClaimConstants.Service.ResourceId, ClaimConstants.Service.EventKindCreate, false)]
        EventKindDataContract AddEventKind(EventKindDataContract eventKind);

        /// <summary>
        /// Updates a event kind.
        /// </summary>
        /// <param name="eventKind">The event kind.</param>
        /// <returns>The updated event kind.</returns>
        /// <exception cref="ModuleOperationServiceFault">Could not update event kind due to problems with operation on module.</exception>
        /// <exception cref="ModuleCommunicationServiceFault">Could not update event kind due to problems with communication on module.</exception>
        /// <exception cref="LicenseValidationServiceFault">Could not update event kind due to problems with validation of license.</exception>
        [OperationContract]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(ClaimConstants.Service.ResourceId, ClaimConstants.Service.EventKindUpdate, false)]
        EventKindDataContract UpdateEventKind(EventKindDataContract eventKind);

        /// <summary>
        /// Deletes a event kind by its id.
        /// </summary>
        /// <param name="id">The event kind id.</param>
        /// <exception cref="ModuleOperationServiceFault">Could not delete event kind due to problems with operation on module.</exception>
        /// <exception cref="ModuleCommunicationServiceFault">Could not delete event kind due to problems with communication on module.</exception>
        /// <exception cref="LicenseValidationServiceFault">Could not delete event kind due to problems with validation of license.</exception>
        /// <exception cref="DeleteProhibitedServiceFault">The event kind cannot be deleted.</exception>
        [OperationContract]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(DeleteProhibitedServiceFault))]
        [RequireClaim(ClaimConstants.Service.ResourceId, ClaimConstants.Service.EventKindDelete, false)]
        void DeleteEventKind(Guid id);

        /// <summary>
        /// Fetches all event kinds.
        /// </summary>
        /// <returns>All event kinds.</returns>
        /// <exception cref="ModuleOperationServiceFault">Could not fetch event kinds due to problems with operation on module.</exception>
        /// <exception cref="ModuleCommunicationServiceFault">Could not fetch event kinds due to problems with communication on module.</exception>
        /// <exception cref="LicenseValidationServiceFault">Could not fetch event kinds due to problems with validation of license.</exception>
        [OperationContract]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(ClaimConstants.Service.ResourceId, ClaimConstants.Service.EventKindRead, false)]
        IEnumerable<EventKindDataContract> GetEventKinds();

        /// <summary>
        /// Fetches event kinds by organization ids and site id
        /// </summary>
        /// <param name="organizationIds">Ids of the organization parents to fetch for</param>
        /// <param name="siteId">Id of a site.</param>
        /// <returns>The event kinds.</returns>
        /// <exception cref="ModuleOperationServiceFault">Could not fetch event kinds due to problems with operation on module.</exception>
        /// <exception cref="ModuleCommunicationServiceFault">Could not fetch event kinds due to problems with communication on module.</exception>
        /// <exception cref="LicenseValidationServiceFault">Could not fetch event kinds due to problems with validation of license.</exception>
        [OperationContract]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(ClaimConstants.Service.ResourceId, ClaimConstants.Service.EventKindRead, false)]
        IEnumerable<EventKindDataContract> GetEventKindsByOrganizationsAndSite(IEnumerable<int> organizationIds, int siteId);

        /// <summary>
        /// Gets an integration.
        /// </summary>
        /// <param name="id">Integration id.</param>
        /// <returns>An integration.</returns>
        /// <exception cref="ModuleOperationServiceFault">Could not fetch integration due to problems with operation on module.</exception>
        /// <exception cref="ModuleCommunicationServiceFault">Could not fetch integration due to problems with communication on module.</exception>
        /// <exception cref="PluginUnavailableFault">Could not fetch integration due to problems with plugin setup and availability.</exception>
        /// <exception cref="LicenseValidationServiceFault">Could not fetch integration due to problems with validation of license.</exception>
        [OperationContract]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(PluginUnavailableFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(ClaimConstants.Service.ResourceId, ClaimConstants.Service.IntegrationRead, false)]
        IntegrationDataContract GetIntegration(int id);

        /// <summary>
        /// Gets integrations for a site.
        /// </summary>
        /// <param name="siteId">Site id.</param>
        /// <returns>Collection of integrations.</returns>
        /// <exception cref="ModuleOperationServiceFault">Could not fetch integrations due to problems with operation on module.</exception>
        /// <exception cref="ModuleCommunicationServiceFault">Could not fetch integrations due to problems with communication on module.</exception>
        /// <exception cref="LicenseValidationServiceFault">Could not fetch integrations due to problems with validation of license.</exception>
        [OperationContract]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(ClaimConstants.Service.ResourceId, ClaimConstants.Service.IntegrationRead, false)]
        IEnumerable<IntegrationDataContract> GetIntegrationsBySite(int siteId);

        /// <summary>
        /// Adds an integration.
        /// </summary>
        /// <param name="integration">Integration.</param>
        /// <returns>The saved integration.</returns>
        /// <exception cref="ModuleOperationServiceFault">Could not add integration due on module.</exception>
        /// <exception cref="ModuleCommunicationServiceFault">Could not add integration due to problems with communication on module.</exception>
        /// <exception cref="EventManagerUnavailableFault">Could not add integration due to EventManager being unavailable.</exception>
        /// <exception cref="PluginUnavailableFault">Could not add integration due to plugin being unavailable.</exception>
        /// <exception cref="LicenseValidationServiceFault">Could not add integration due to problems with validation of license.</exception>
        /// <exception cref="EventManagerOperationServiceFault">Could not add integration due to problems with operation on EventManager.</exception>
        /// <exception cref="EventManagerDriverServiceFault">Could not add integration due to problems with EventManager driver.</exception>
        /// <exception cref="EventManagerCommunicationServiceFault">Could not add integration due to problems with communication with EventManager.</exception>
        [OperationContract]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(EventManagerUnavailableFault))]
        [FaultContract(typeof(PluginUnavailableFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(EventManagerOperationServiceFault))]
        [FaultContract(typeof(EventManagerDriverServiceFault))]
        [FaultContract(typeof(EventManagerCommunicationServiceFault))]
        [RequireClaim(ClaimConstants.Service.ResourceId, ClaimConstants.Service.IntegrationCreate, false)]
        IntegrationDataContract AddIntegration(IntegrationDataContract integration);

        /// <summary>
        /// Updates the integration to the latest template.
        /// </summary>
        /// <param name="integrationId">Integration id.</param>
        /// <exception cref="ModuleOperationServiceFault">Could not update integration due to problems with operation on module.</exception>
        /// <exception cref="ModuleCommunicationServiceFault">Could not update integration due to problems with communication on module.</exception>
        /// <exception cref="LicenseValidationServiceFault">Could not update integration due to problems with validation of license.</exception>
        /// <exception cref="EventManagerCommunicationServiceFault">Could not update integration due to problems with communication with EventManager.</exception>
        [OperationContract]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(EventManagerCommunicationServiceFault))]
        [RequireClaim(ClaimConstants.Service.ResourceId, ClaimConstants.Service.IntegrationUpdate, false)]
        void UpdateIntegrationToLatestTemplate(int integrationId);

        /// <summary>
        /// Updates an integration.
        /// </summary>
        /// <param name="integration">Integration.</param>
        /// <returns>The saved integration.</returns>
        /// <exception cref="ModuleOperationServiceFault">Could not update integration due to problems with operation on module.</exception>
        /// <exception cref="ModuleCommunicationServiceFault">Could not update integration due to problems with communication on module.</exception>
        /// <exception cref="LicenseValidationServiceFault">Could not update integration due to problems with validation of license.</exception>
        /// <exception cref="EventManagerCommunicationServiceFault">Could not update integration due to problems with communication with EventManager.</exception>
        [OperationContract]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(EventManagerCommunicationServiceFault))]
        [RequireClaim(ClaimConstants.Service.ResourceId, ClaimConstants.Service.IntegrationUpdate, false)]
        IntegrationDataContract UpdateIntegration(IntegrationDataContract integration);

        /// <summary>
        /// Resets an integration.
        /// </summary>
        /// <param name="integration">Integration.</param>
        /// <returns>The reset integration.</returns>
        /// <exception cref="ModuleOperationServiceFault">Could not reset integration due to problems with operation on module.</exception>
        /// <exception cref="ModuleCommunicationServiceFault">Could not reset integration due to problems with communication on module.</exception>
        /// <exception cref="PluginUnavailableFault">Could not reset integration due to plugin being unavailable.</exception>
        /// <exception cref="LicenseValidationServiceFault">Could not reset integration due to problems with validation of license.</exception>
        /// <exception cref="EventManagerCommunicationServiceFault">Could not reset integration due to problems with communication with EventManager.</exception>
        /// <exception cref="DeleteProhibitedServiceFault">The integration cannot be reset.</exception>
        [OperationContract]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(PluginUnavailableFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(EventManagerCommunicationServiceFault))]
        [FaultContract(typeof(DeleteProhibitedServiceFault))]
        [RequireClaim(ClaimConstants.Service.ResourceId, ClaimConstants.Service.IntegrationReset, false)]
        IntegrationDataContract ResetIntegration(IntegrationDataContract integration);

        /// <summary>
        /// Deletes an integration
        /// </summary>
        /// <param name="integrationId">Integration id.</param>
        /// <exception cref="ModuleOperationServiceFault">Could not delete integration due to problems with operation on module.</exception>
        /// <exception cref="ModuleCommunicationServiceFault">Could not delete integration due to problems with communication on module.</exception>
        /// <exception cref="PluginUnavailableFault">Could not delete integration due to plugin being unavailable.</exception>
        /// <exception cref="LicenseValidationServiceFault">Could not delete integration due to problems with validation of license.</exception>
        /// <exception cref="BadgesAssignedToIntegrationServiceFault">Could not delete integration due to still assigned badges.</exception>
        /// <exception cref="EventManagerCommunicationServiceFault">Could not delete integration due to problems with communication with EventManager.</exception>
        /// <exception cref="DeleteProhibitedServiceFault">The integration cannot be deleted.</exception>
        [OperationContract]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(PluginUnavailableFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(BadgesAssignedToIntegrationServiceFault))]
        [FaultContract(typeof(EventManagerCommunicationServiceFault))]
        [FaultContract(typeof(DeleteProhibitedServiceFault))]
        [RequireClaim(ClaimConstants.Service.ResourceId, ClaimConstants.Service.IntegrationDelete, false)]
        void DeleteIntegration(int integrationId);

        /// <summary>
        /// Builds an integration.
        /// </summary>
        /// <param name="organizationIds">Ids of the organization parents to fetch for</param>
        /// <param name="integrationId">Id of integration.</param>
        /// <exception cref="ModuleOperationServiceFault">Could not build integration due to problems with operation on module.</exception>
        /// <exception cref="ModuleCommunicationServiceFault">Could not build integration due to problems with communication on module.</exception>
        /// <exception cref="EventManagerCommunicationServiceFault">Could not build integration due to problems with communication with EventManager.</exception>
        /// <exception cref="InvalidIntegrationStateServiceFault">Could not build integration due to if not all organizations are mapped.</exception>
        /// <exception cref="LicenseValidationServiceFault">Could not build integration due to problems with validation of license.</exception>
        [OperationContract]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(EventManagerCommunicationServiceFault))]
        [FaultContract(typeof(InvalidIntegrationStateServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(ClaimConstants.Service.ResourceId, ClaimConstants.Service.IntegrationBuild, false)]
        void BuildIntegration(IEnumerable<int> organizationIds, int integrationId);

        /// <summary>
        /// Tears down an integration
        /// </summary>
        /// <param name="organizationIds">Ids of the organization parents to fetch for</param>
        /// <param name="integrationId">Id of integration.</param>
        /// <exception cref="ModuleOperationServiceFault">Could not tear down integration due to problems with operation on module.</exception>
        /// <exception cref="ModuleCommunicationServiceFault">Could not tear down integration due to problems with communication on module.</exception>
        /// <exception cref="EventManagerCommunicationServiceFault">Could not tear down integration due to problems with communication with EventManager.</exception>
        /// <exception cref="LicenseValidationServiceFault">Could not tear down integration due to problems with validation of license.</exception>
        [OperationContract]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(EventManagerCommunicationServiceFault))]
        [FaultContract(typeof(InvalidIntegrationStateServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(ClaimConstants.Service.ResourceId, ClaimConstants.Service.IntegrationTearDown, false)]
        void TearDownIntegration(IEnumerable<int> organizationIds, int integrationId);

        /// <summary>
        /// Fetches the locations for an integration together with coverage information.
        /// </summary>
        /// <param name="integrationId">Integration id.</param>
        /// <returns>List of locations with coverage.</returns>
        /// <exception cref="ModuleOperationServiceFault">Could not fetch locations due to problems with operation on module.</exception>
        /// <exception cref="ModuleCommunicationServiceFault">Could not fetch locations due to problems with communication on module.</exception>
        /// <exception cref="LicenseValidationServiceFault">Could not fetch locations due to problems with validation of license.</exception>
        [OperationContract]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(ClaimConstants.Service.ResourceId, ClaimConstants.Service.LocationConditionRead, false)]
        LocationWithConditionResultDataContract GetLocationsWithCondition(int integrationId);

        /// <summary>
        /// Fetches the locations for an integration together with coverage information.
        /// </summary>
        /// <param name="integrationId">Integration id.</param>
        /// <param name="organizationId">Organization id.</param>
        /// <returns>List of locations with coverage.</returns>
        /// <exception cref="ModuleOperationServiceFault">Could not fetch locations due to problems with operation on module.</exception>
        /// <exception cref="ModuleCommunicationServiceFault">Could not fetch locations due to problems with communication on module.</exception>
        /// <exception cref="LicenseValidationServiceFault">Could not fetch locations due to problems with validation of license.</exception>
        [OperationContract(Name = "GetLocationsWithConditionByOrganization")]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(ClaimConstants.Service.ResourceId, ClaimConstants.Service.LocationConditionRead, false)]
        IEnumerable<LocationWithConditionDataContract> GetLocationsWithCondition(int integrationId, int organizationId);

        /// <summary>
        /// Fetches the locations for an integration for primary organization together with coverage information.
        /// </summary>
        /// <param name="integrationId">Integration id.</param>
        /// <returns>List of locations with coverage.</returns>
        /// <exception cref="ModuleOperationServiceFault">Could not fetch locations for primary organization due to problems with operation on module.</exception>
        /// <exception cref="ModuleCommunicationServiceFault">Could not fetch locations for primary organization due to problems with communication on module.</exception>
        /// <exception cref="LicenseValidationServiceFault">Could not fetch locations for primary organization due to problems with validation of license.</exception>
        [OperationContract]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(ClaimConstants.Service.ResourceId, ClaimConstants.Service.LocationConditionRead, false)]
        LocationWithConditionResultDataContract GetLocationsWithConditionForPrimaryOrganization(int integrationId);

        /// <summary>
        /// Fetches the locations for an integration for primary organization together with coverage information.
        /// </summary>
        /// <param name="integrationId">Integration id.</param>
        /// <param name="organizationId">Organization id.</param>
        /// <returns>List of locations with coverage.</returns>
        /// <exception cref="ModuleOperationServiceFault">Could not fetch locations due to problems with operation on module.</exception>
        /// <exception cref="ModuleCommunicationServiceFault">Could not fetch locations due to problems with communication on module.</exception>
        /// <exception cref="LicenseValidationServiceFault">Could not fetch locations due to problems with validation of license.</exception>
        [OperationContract(Name = "GetLocationsWithConditionForPrimaryOrganizationByOrganization")]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(ClaimConstants.Service.ResourceId, ClaimConstants.Service.LocationConditionRead, false)]
        IEnumerable<LocationWithConditionDataContract> GetLocationsWithConditionForPrimaryOrganization(int integrationId, int organizationId);

        /// <summary>
        /// Rebuilds an Integration when a Location Condition is updated
        /// </summary>
        /// <param name="locationConditions">Location conditions that were updated.</param>
        /// <param name="integrationId">Id of integration.</param>
        /// <exception cref="ModuleOperationServiceFault">Could not update location condition due to problems with operation on module.</exception>
        /// <exception cref="ModuleCommunicationServiceFault">Could not update location condition due to problems with communication on module.</exception>
        /// <exception cref="EventManagerCommunicationServiceFault">Could not update location condition due to problems with communication with EventManager.</exception>
        /// <exception cref="InvalidIntegrationStateServiceFault">Could not update event since event kind mapping does not exist.</exception>
        /// <exception cref="LicenseValidationServiceFault">Could not update location condition due to problems with validation of license.</exception>
        [OperationContract]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(EventManagerCommunicationServiceFault))]
        [FaultContract(typeof(InvalidIntegrationStateServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(ClaimConstants.Service.ResourceId, ClaimConstants.Service.IntegrationRebuild, false)]
        void RebuildIntegrationByUpdateLocationConditions(IEnumerable<LocationConditionDataContract> locationConditions, int integrationId);

        /// <summary>
        /// Rebuilds an Integration when a Location is added or Deleted
        /// </summary>
        /// <param name="integrationId">Id of integration.</param>
        /// <exception cref="ModuleOperationServiceFault">Could not rebuild integration due to problems with operation on module.</exception>
        /// <exception cref="ModuleCommunicationServiceFault">Could not rebuild integration due to problems with communication on module.</exception>
        /// <exception cref="LicenseValidationServiceFault">Could not rebuild integration due to problems with validation of license.</exception>
        /// <exception cref="EventManagerCommunicationServiceFault">Could not rebuild integration due to problems with communication with EventManager.</exception>
        [OperationContract]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(EventManagerCommunicationServiceFault))]
        [RequireClaim(ClaimConstants.Service.ResourceId, ClaimConstants.Service.IntegrationRebuild, false)]
        void RebuildIntegration(int integrationId);

        /// <summary>
        /// Checks if integration is licensed.
        /// </summary>
        /// <param name="integrationId">Id of integration.</param>
        /// <returns>True if licensed, false if not.</returns>
        /// <exception cref="LicenseValidationServiceFault">Could not check if integration was licensed due to problems with validation of license.</exception>
        [OperationContract]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(ClaimConstants.Service.ResourceId, ClaimConstants.Service.IntegrationRead, false)]
        bool ValidateIntegration(int integrationId);

        /// <summary>
        /// Gets organizations with empty location conditions.
        /// </summary>
        /// <param name="integrationId">Integration id.</param>
        /// <exception cref="LicenseValidationServiceFault">Could not get organizations with empty location conditions due to problems with validation of license.</exception>
        /// <returns>Enumerable with organization ids.</returns>
        [OperationContract]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(ClaimConstants.Service.ResourceId, ClaimConstants.Service.IntegrationRead, false)]
        IEnumerable<int> GetOrganizationsWithEmptyLocationConditions(int integrationId);

        /// <summary>
        /// Gets the ids of the organizations of an integration.
        /// </summary>
        /// <param name="integrationId">Integration id.</param>
        /// <exception cref="LicenseValidationServiceFault">Could not get organization ids due to problems with validation of license.</exception>
        /// <returns>Enumerable with organization ids.</returns>
        [OperationContract]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(ClaimConstants.Service.ResourceId, ClaimConstants.Service.IntegrationRead, false)]
        IEnumerable<int> GetOrganizationIdsByIntegration(int integrationId);

        /// <summary>
        /// Gets an integration template.
        /// </summary>
        /// <param name="integrationTemplateId">Integration template id.</param>
        /// <returns>The integration template</returns>
        /// <exception cref="ModuleOperationServiceFault">Could not get integration template due to problems with operation on module.</exception>
        /// <exception cref="ModuleCommunicationServiceFault">Could not get integration template due to problems with communication on module.</exception>
        /// <exception cref="LicenseValidationServiceFault">Could not get integration template due to problems with validation of license.</exception>
        [OperationContract]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(ClaimConstants.Service.ResourceId, ClaimConstants.Service.IntegrationTemplateRead, false)]
        IntegrationTemplateDataContract GetIntegrationTemplate(Guid integrationTemplateId);

        /// <summary>
        /// Gets licensed integration templates by integration kind.
        /// </summary>
        /// <param name="integrationKind">Integration kind</param>
        /// <returns>List of licensed integrationTemplates</returns>
        /// <exception cref="ModuleOperationServiceFault">Could not get licensed integration templates by integration kind due to problems with operation on module.</exception>
        /// <exception cref="ModuleCommunicationServiceFault">Could not get licensed integration templates by integration kind due to problems with communication on module.</exception>
        /// <exception cref="LicenseValidationServiceFault">Could not get licensed integration templates by integration kind due to problems with validation of license.</exception>
        [OperationContract]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(ClaimConstants.Service.ResourceId, ClaimConstants.Service.IntegrationTemplateRead, false)]
        IEnumerable<IntegrationTemplateDataContract> GetLicensedTemplatesByIntegrationKind(IntegrationKindDataContract integrationKind);

        /// <summary>
        /// Gets non-used modules by integration kind.
        /// </summary>
        /// <param name="integrationKind">Integration kind</param>
        /// <param name="siteId">Site id.</param>
        /// <returns>List of modules</returns>
        /// <exception cref="ModuleOperationServiceFault">Could not get non-used modules by integration kind due to problems with operation on module.</exception>
        /// <exception cref="ModuleCommunicationServiceFault">Could not get non-used modules by integration kind due to problems with communication on module.</exception>
        /// <exception cref="LicenseValidationServiceFault">Could not get non-used modules by integration kind due to problems with validation of license.</exception>
        [OperationContract]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(ClaimConstants.Service.ResourceId, ClaimConstants.Service.IntegrationTemplateRead, false)]
        IEnumerable<ModuleDataContract> GetNonUsedModulesByIntegrationKind(IntegrationKindDataContract integrationKind, int siteId);

        /// <summary>
        /// Gets available modules by integration template.
        /// </summary>
        /// <param name="integrationTemplate">Integration template</param>
        /// <param name="siteId">Site id.</param>
        /// <returns>List of modules</returns>
        /// <exception cref="ModuleOperationServiceFault">Could not get non-used modules by integration template due to problems with operation on module.</exception>
        /// <exception cref="ModuleCommunicationServiceFault">Could not get non-used modules by integration template due to problems with communication on module.</exception>
        /// <exception cref="LicenseValidationServiceFault">Could not get non-used modules by integration template due to problems with validation of license.</exception>
        [OperationContract]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(ClaimConstants.Service.ResourceId, ClaimConstants.Service.IntegrationTemplateRead, false)]
        IEnumerable<ModuleDataContract> GetNonUsedModulesByIntegrationTemplate(IntegrationTemplateDataContract integrationTemplate, int siteId);

        /// <summary>
        /// Rebuilds a Nurse Call Integration when department on predefined location changed.
        /// </summary>
        /// <param name="integrationId">Integration id.</param>
        /// <param name="organizationId">Organization id.</param>
        /// <exception cref="ModuleOperationServiceFault">Could not rebuild integration due to problems with operation on module.</exception>
        /// <exception cref="ModuleCommunicationServiceFault">Could not rebuild integration due to problems with communication on module.</exception>
        /// <exception cref="InvalidIntegrationStateServiceFault">Could not rebuild integration integration due to event/alarm setup for this integration is not correct.</exception>
        /// <exception cref="LicenseValidationServiceFault">Could not rebuild integration due to problems with validation of license.</exception>
        /// <exception cref="EventManagerCommunicationServiceFault">Could not rebuild integration due to problems with communication with EventManager.</exception>
        [OperationContract]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(InvalidIntegrationStateServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(EventManagerCommunicationServiceFault))]
        [RequireClaim(ClaimConstants.Service.ResourceId, ClaimConstants.Service.IntegrationRebuild, false)]
        void RebuildNurseCallIntegration(int integrationId, int organizationId);

        /// <summary>
        /// Rebuilds a Nurse Call Integration when department on predefined location changed.
        /// </summary>
        /// <param name="integrationId">Integration id.</param>
        /// <param name="organizationId">Organization id.</param>
        /// <exception cref="ModuleOperationServiceFault">Could not rebuild integration due to problems with operation on module.</exception>
        /// <exception cref="ModuleCommunicationServiceFault">Could not rebuild integration due to problems with communication on module.</exception>
        /// <exception cref="InvalidIntegrationStateServiceFault">Could not rebuild integration integration due to event/alarm setup for this integration is not correct.</exception>
        /// <exception cref="LicenseValidationServiceFault">Could not rebuild integration due to problems with validation of license.</exception>
        /// <exception cref="EventManagerCommunicationServiceFault">Could not rebuild integration due to problems with communication with EventManager.</exception>
        [OperationContract]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(InvalidIntegrationStateServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(EventManagerCommunicationServiceFault))]
        [RequireClaim(ClaimConstants.Service.ResourceId, ClaimConstants.Service.IntegrationRebuild, false)]
        void RebuildNurseCallIntegrationByUpdateLocations(int integrationId, int organizationId);

        /// <summary>
        /// Rebuilds a Nurse Call Integration when department on predefined location changed.
        /// </summary>
        /// <param name="integrationId">Integration id.</param>
        /// <exception cref="ModuleOperationServiceFault">Could not rebuild integration due to problems with operation on module.</exception>
        /// <exception cref="ModuleCommunicationServiceFault">Could not rebuild integration due to problems with communication on module.</exception>
        /// <exception cref="InvalidIntegrationStateServiceFault">Could not rebuild integration integration due to event/alarm setup for this integration is not correct.</exception>
        /// <exception cref="LicenseValidationServiceFault">Could not rebuild integration due to problems with validation of license.</exception>
        /// <exception cref="EventManagerCommunicationServiceFault">Could not rebuild integration due to problems with communication with EventManager.</exception>
        [OperationContract]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(InvalidIntegrationStateServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(EventManagerCommunicationServiceFault))]
        [RequireClaim(ClaimConstants.Service.ResourceId, ClaimConstants.Service.IntegrationRebuild, false)]
        void RebuildNurseCallIntegrationByUpdateEventAssignments(int integrationId);

        /// <summary>
        /// Adds department to Nurse Call Integration Department maps list.
        /// </summary>
        /// <param name="departmentId">Department id.</param>
        /// <param name="integrationId">Integration id.</param>
        /// <param name="remoteId">Remote id.</param>
        /// <exception cref="ModuleCommunicationServiceFault">Could not communicate with the server.</exception>
        /// <exception cref="InvalidIntegrationStateServiceFault">Could not add department to Nurse Call integration due to event/alarm setup for this integration is not correct.</exception>
        /// <exception cref="LicenseValidationServiceFault">License problems.</exception>
        /// <exception cref="EventManagerCommunicationServiceFault">Could not add department to Nurse Call integration due to problems with communication with EventManager.</exception>
        [OperationContract]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(InvalidIntegrationStateServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(EventManagerCommunicationServiceFault))]
        [RequireClaim(ClaimConstants.Service.ResourceId, ClaimConstants.Service.IntegrationBuild, false)]
        void AddDepartmentToNurseCallIntegration(int departmentId, int integrationId, string remoteId);

        /// <summary>
        /// Removes department from Nurse Call Integration Department maps list.
        /// </summary>
        /// <param name="departmentId">Department id.</param>
        /// <param name="integrationId">Integration id.</param>
        /// <param name="mapId">Cache id.</param>
        /// <exception cref="ModuleOperationServiceFault">Could not rebuild integration due to problems with operation on module.</exception>
        /// <exception cref="ModuleCommunicationServiceFault">Could not communicate with the server.</exception>
        /// <exception cref="InvalidIntegrationStateServiceFault">Could not remove department from Nurse Call integration due to event/alarm setup for this integration is not correct.</exception>
        /// <exception cref="LicenseValidationServiceFault">License problems.</exception>
        /// <exception cref="EventManagerCommunicationServiceFault">Could not remove department from Nurse Call integration due to problems with communication with EventManager.</exception>
        [OperationContract]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(InvalidIntegrationStateServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(EventManagerCommunicationServiceFault))]
        [RequireClaim(ClaimConstants.Service.ResourceId, ClaimConstants.Service.IntegrationBuild, false)]
        void RemoveDepartmentFromNurseCallIntegration(int departmentId, int integrationId, int mapId);

        /// <summary>
        /// Gets a catch net procedure
        /// </summary>
        /// <param name="id">Object id</param>
        /// <returns>Object</returns>
        [OperationContract]
        [RequireClaim(ClaimConstants.Service.ResourceId, ClaimConstants.Service.CatchNetProcedureRead, false)]
        CatchNetProcedureDataContract GetCatchNetProcedure(int id);

        /// <summary>
        /// Gets catch net procedures with ids.
        /// </summary>
        /// <param name="ids">Ids of procedures.</param>
        /// <returns>Catch net procedures.</returns>
        [OperationContract]
        [RequireClaim(ClaimConstants.Service.ResourceId, ClaimConstants.Service.CatchNetProcedureRead, false)]
        IEnumerable<CatchNetProcedureDataContract> GetCatchNetProcedures(IEnumerable<int> ids);

        /// <summary>
        /// Gets catch net procedures by event.
        /// </summary>
        /// <param name="eventId">Id of event.</param>
        /// <returns>Catch net procedures.</returns>
        [OperationContract]
        [RequireClaim(ClaimConstants.Service.ResourceId, ClaimConstants.Service.CatchNetProcedureRead, false)]
        IEnumerable<CatchNetProcedureDataContract> GetCatchNetProceduresByEvent(int eventId);

        /// <summary>
        /// Gets catch net procedures by org.
        /// </summary>
        /// <param name="orgId">ID of organization</param>
        /// <returns>List</returns>
        [OperationContract]
        [RequireClaim(ClaimConstants.Service.ResourceId, ClaimConstants.Service.CatchNetProcedureRead, false)]
        IEnumerable<CatchNetProcedureDataContract> GetCatchNetProceduresByOrganization(int orgId);

        /// <summary>
        /// Adds new catch net procedure
        /// </summary>
        /// <param name="catchNetProcedure">New catch net procedure.</param>
        /// <returns>Added catch net procedure.</returns>
        [OperationContract]
        [RequireClaim(ClaimConstants.Service.ResourceId, ClaimConstants.Service.CatchNetProcedureWrite, false)]
        CatchNetProcedureDataContract AddCatchNetProcedure(CatchNetProcedureDataContract catchNetProcedure);

        /// <summary>
        /// Copies catch net procedures from one org to other.
        /// </summary>
        /// <param name="integrationId">Integration id.</param>
        /// <param name="orgIdFrom">Organization id.</param>
        /// <param name="orgIdTo">Organization id.</param>
        /// <returns>Catch net procedures.</returns>
        [OperationContract]
        [RequireClaim(ClaimConstants.Service.ResourceId, ClaimConstants.Service.CatchNetProcedureWrite, false)]
        IEnumerable<CopyCatchNetProceduresResultDataContract> CopyIntegrationCatchNetProceduresForOrganization(int integrationId, int orgIdFrom, int orgIdTo);

        /// <summary>
        /// Deletes existing catch net procedure.
        /// </summary>
        /// <param name="id">Id of catch net procedure.</param>
        [OperationContract]
        [RequireClaim(ClaimConstants.Service.ResourceId, ClaimConstants.Service.CatchNetProcedureWrite, false)]
        void DeleteCatchNetProcedure(int id);

        /// <summary>
        /// Deletes catch net procedures for org.
        /// </summary>
        /// <param name="orgId">Id of organization.</param>
        [OperationContract]
        [RequireClaim(ClaimConstants.Service.ResourceId, ClaimConstants.Service.CatchNetProcedureWrite, false)]
        void DeleteCatchNetProceduresForOrganization(int orgId);

        /// <summary>
        /// Updates a catch net procedure
        /// </summary>
        /// <param name="catchNetProcedure">Updated catch net procedure.</param>
        /// <returns>Updated catch net procedure.</returns>
        [OperationContract]
        [RequireClaim(ClaimConstants.Service.ResourceId, ClaimConstants.Service.CatchNetProcedureWrite, false)]
        CatchNetProcedureDataContract UpdateCatchNetProcedure(CatchNetProcedureDataContract catchNetProcedure);

        /// <summary>
        /// Updates multiple catch net procedures
        /// </summary>
        /// <param name="catchNetProcedures">Updated catch net procedures.</param>
        /// <returns>Updated catch net procedures.</returns>
        [OperationContract]
        [RequireClaim(ClaimConstants.Service.ResourceId, ClaimConstants.Service.CatchNetProcedureWrite, false)]
        IEnumerable<CatchNetProcedureDataContract> AddOrUpdateCatchNetProcedures(IEnumerable<CatchNetProcedureDataContract> catchNetProcedures);

        /// <summary>
        /// Gets all integrations with module. Returns integration name, id and module type.
        /// </summary>
        /// <param name="siteId">Site id.</param>
        /// <returns>Object with integration name and location counts.</returns>
        [OperationContract]
        [RequireClaim(ClaimConstants.Service.ResourceId, ClaimConstants.Service.IntegrationRead, false)]
        IEnumerable<IntegrationLiteWithModuleDataContract> GetIntegrationsWithModuleOnly(int siteId);

        /// <summary>
        /// Gets all integrations for a specified organization. Returns integration name and
        /// </summary>
        /// <param name="siteId">Siteid for current site</param>
        /// <param name="organizationId">Organization id.</param>
        /// <returns>Collection of IntegrationDataContract</returns>
        [OperationContract]
        [RequireClaim(ClaimConstants.Service.ResourceId, ClaimConstants.Service.IntegrationRead, false)]
        IEnumerable<IntegrationDataContract> GetIntegrationsByOrganization(int siteId, int organizationId);

        /// <summary>
        /// Gets all integrations with module for a specified organization. Returns integration name, location counts and module type.
        /// </summary>
        /// <param name="organizationId">Organization id.</param>
        /// <returns>Object with integration name and location counts.</returns>
        [OperationContract]
        [RequireClaim(ClaimConstants.Service.ResourceId, ClaimConstants.Service.IntegrationRead, false)]
        IEnumerable<IntegrationLiteWithModuleDataContract> GetIntegrationsWithModuleOnlyByOrganization(int organizationId);

        /// <summary>
        /// Gets all integrations with module for a specified organization. Returns only those integrations that are not mapped to deparment. Returns integration name, location counts and module type.
        /// </summary>
        /// <param name="organizationId">Organization id.</param>
        /// <returns>Object with integration name and location counts.</returns>
        [OperationContract]
        [RequireClaim(ClaimConstants.Service.ResourceId, ClaimConstants.Service.IntegrationRead, false)]
        IEnumerable<IntegrationLiteWithModuleDataContract> GetIntegrationByOrganizationWithoutSite(int organizationId);

        /// <summary>
        /// Gets users in organization
        /// </summary>
        /// <param name="orgId">Organization id</param>
        /// <returns>Users</returns>
        [OperationContract]
        [RequireClaim(ClaimConstants.Service.ResourceId, ClaimConstants.Service.IntegrationRead, false)]
        IEnumerable<UserDataContract> GetUsersByOrganization(int orgId);

        /// <summary>
        /// Exports integration template as xml.
        /// </summary>
        /// <param name="id">Integration template id.</param>
        /// <param name="exportAs">Flag indicating if exported from Designer.</param>
        /// <param name="integrationName">Name of integration being exported from designer.</param>
        /// <returns>Wrapper for xml representation of integration template.</returns>
        [OperationContract]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [RequireClaim(ClaimConstants.Service.ResourceId, ClaimConstants.Service.IntegrationTemplateRead, false)]
        ExportedIntegrationTemplateDataContract ExportIntegrationTemplate(int id, bool exportAs, string integrationName);

        /// <summary>
        /// Imports an IntegrationTemplate from Xml.
        /// </summary>
        /// <param name="xelement">Xelement representing the integration template</param>
        /// <exception cref="InvalidSignatureServiceFault">The plugin could not be verified.</exception>
        /// <exception cref="InvalidIntegrationTemplateServiceFault">The integration template could not be decoded.</exception>
        [OperationContract]
        [FaultContract(typeof(InvalidSignatureServiceFault))]
        [FaultContract(typeof(InvalidIntegrationTemplateServiceFault))]
        [RequireClaim(ClaimConstants.Service.ResourceId, ClaimConstants.Service.IntegrationTemplateWrite, false)]
        void ImportIntegrationTemplate(System.Xml.Linq.XElement xelement);

        /// <summary>
        /// Gets all licensed integration kinds.
        /// </summary>
        /// <returns>List of integration kinds.</returns>
        [OperationContract]
        [RequireClaim(ClaimConstants.Service.ResourceId, ClaimConstants.Service.IntegrationTemplateRead, false)]
        List<IntegrationKindDataContract> GetLicensedIntegrationKinds();

        /// <summary>
        /// Gets all licensed integration kinds with extended information.
        /// </summary>
        /// <returns>List of integration kinds with extended info.</returns>
        [OperationContract]
        [RequireClaim(ClaimConstants.Service.ResourceId, ClaimConstants.Service.IntegrationTemplateRead, false)]
        List<IntegrationKindExtendedDataContract> GetLicensedIntegrationKindsExtended();

        /// <summary>
        /// Checks if the system is licensed for custom connect designer.
        /// </summary>
        /// <returns>True if licensed, else false.</returns>
        [OperationContract]
        [RequireClaim(ClaimConstants.Service.ResourceId, ClaimConstants.Service.IntegrationRead, false)]
        bool LicensedForCustomConnectDesigner();

        /// <summary>
        /// Get the integration module mappings.
        /// </summary>
        /// <returns>Collection of mappings.</returns>
        [OperationContract]
        [RequireClaim(ClaimConstants.Service.ResourceId, ClaimConstants.Service.IntegrationRead, false)]
        IEnumerable<IntegrationModuleMappingDataContract> GetIntegrationModuleMappings();

        /// <summary>
        /// Get organization id for organization or department based on location id.
        /// </summary>
        /// <returns>Organization id.</returns>
        [OperationContract]
        [RequireClaim(ClaimConstants.Service.ResourceId, ClaimConstants.Service.IntegrationRead, false)]
        int GetCurrentOrganizationIdForLocation(int locationId);

        /// <summary>
        /// Gets event manager
        /// </summary>
        /// <param name="eventManagerId">Event manager id</param>
        /// <returns>Event manager</returns>
        [OperationContract]
        [RequireClaim(ClaimConstants.Service.ResourceId, ClaimConstants.Service.IntegrationRead, false)]
        EventManagerDataContract GetEventManager(int eventManagerId);

        /// <summary>
        /// Adds event manager
        /// </summary>
        /// <param name="eventManager">Event manager</param>
        /// <returns>Added event manager</returns>
        [OperationContract]
        [RequireClaim(ClaimConstants.Service.ResourceId, ClaimConstants.Service.IntegrationCreate, false)]
        EventManagerDataContract AddEventManager(EventManagerDataContract eventManager);

        /// <summary>
        /// Updates an event manager.
        /// </summary>
        /// <param name="serviceEvent">The event to update.</param>
        /// <returns>The updated event.</returns>
        [OperationContract]
        [RequireClaim(ClaimConstants.Service.ResourceId, ClaimConstants.Service.IntegrationUpdate, false)]
        EventManagerDataContract UpdateEventManager(EventManagerDataContract serviceEvent);

        /// <summary>
        /// Updates driver settings.
        /// </summary>
        /// <param name="driver">Driver</param>
        /// <returns>The updated event.</returns>
        /// <exception cref="EventManagerCommunicationServiceFault">Could not update driver settings due to problems with communication with EventManager.</exception>
        [OperationContract]
        [FaultContract(typeof(EventManagerCommunicationServiceFault))]
        [RequireClaim(ClaimConstants.Service.ResourceId, ClaimConstants.Service.IntegrationUpdate, false)]
        DriverDataContract UpdateDriverSettings(DriverDataContract driver);

        /// <summary>
        /// Gets event managers
        /// </summary>
        /// <returns>>Event managers</returns>
        [OperationContract]
        [RequireClaim(ClaimConstants.Service.ResourceId, ClaimConstants.Service.IntegrationRead, false)]
        IEnumerable<EventManagerDataContract> GetEventManagers();

        /// <summary>
        /// Gets image presentation server
        /// </summary>
        /// <returns>Image presentation server</returns>
        [OperationContract]
        [RequireClaim(ClaimConstants.Service.ResourceId, ClaimConstants.Service.IntegrationRead, false)]
        IEnumerable<ImagePresentationServerDataContract> GetImagePresentationServers();

        /// <summary>
        /// Get all integrations using event manager.
        /// </summary>
        /// <param name="siteId">Site id</param>
        /// <returns>All integrations using event manager.</returns>
        [OperationContract]
        [RequireClaim(ClaimConstants.Service.ResourceId, ClaimConstants.Service.IntegrationRead, false)]
        IEnumerable<IntegrationDataContract> GetIntegrationsUsingEventManager(int siteId);

        /// <summary>
        /// Gets all HiddenLocations
        /// </summary>
        /// <returns>Collection of locationsIds</returns>
        [OperationContract]
        [RequireClaim(ClaimConstants.Service.ResourceId, ClaimConstants.Service.AssignmentActivate, false)]
        IEnumerable<int> GetHiddenLocations();
        
        /// <summary>
        /// Gets HiddenLocations by organizationId
        /// </summary>
        /// <param name="organizationId">organizationId</param>
        /// <returns>Collection og locationsIds</returns>
        [OperationContract]
        [RequireClaim(ClaimConstants.Service.ResourceId, ClaimConstants.Service.AssignmentActivate, false)]
        IEnumerable<int> GetHiddenLocationsByOrganization(int organizationId);

        /// <summary>
        /// Updates hidden locations.
        /// </summary>
        /// <param name="assignmentAreaId">Id of created assignment area.</param>
        /// <param name="addedLocationIds">Location ids of added locations.</param>
        /// <param name="deletedLocationIds">Location ids of deleted locations.</param>
        [OperationContract]
        [RequireClaim(ClaimConstants.Service.ResourceId, ClaimConstants.Service.AssignmentActivate, false)]
        void UpdateHiddenLocations(int assignmentAreaId, IEnumerable<int> addedLocationIds, IEnumerable<int> deletedLocationIds);

        /// <summary>
        /// Checks if organization has old style nursecall integration
        /// </summary>
        /// <returns>True or false</returns>
        [OperationContract]
        [RequireClaim(ClaimConstants.Service.ResourceId, ClaimConstants.Service.IntegrationRead, false)]
        bool DoesOrganizationUseOldIntegration(int organizationId);
    }
}
