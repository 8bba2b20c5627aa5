/*
 * Declares the client-side asynchronous form of the alarm management WCF service contract, where
 * every operation is a Begin/End pair: the Begin method sends the request parameters and returns
 * an IAsyncResult, and the matching End method takes that IAsyncResult and yields the reply or
 * throws. The ServiceContract attribute sets the contract Name and Namespace to those of the
 * synchronous service contract. As a result, WCF treats these messages as the very operations the
 * service exposes, and the Async suffix of the interface name never reaches the wire. Faults
 * listed by FaultContract on a Begin method reach the caller as typed FaultException<T> raised
 * from the End call. Every Begin call therefore needs a matching End call on the same proxy with
 * the IAsyncResult it returned. The interface extends IServiceBase, so a proxy built on it also
 * carries that contract's operations.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using Ascom.Unite.Services.DataContracts.ServiceFaults;

namespace Ascom.Unite.Services.DataContracts
{
    // This HAS to be in Ascom.Unite.Services.DataContracts.
    // CreateClient and possibly other things only looks at the namespace of the contract interface.

    [ServiceContract(Namespace = "http://ascom.com/Unite", Name = "IAlarmManagementService")]
    public interface IAlarmManagementServiceAsync : IServiceBase
    {
        #region Events

        /// <summary>
        /// With AsyncPattern set, WCF names the operation GetEventElements by dropping the Begin
        /// prefix, and finds EndGetEventElements by that name, not by position. The blank line
        /// between the FaultContract attributes has no effect. Only the declared fault detail types
        /// can be deserialized as typed faults for this operation.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        
        [FaultContract(typeof(LicenseValidationServiceFault))]
        IAsyncResult BeginGetEventElements(AsyncCallback callback, object asyncState);
        /// <summary>
        /// Pass the IAsyncResult returned by BeginGetEventElements, usually from inside the
        /// callback given to Begin. If it is called before the reply arrives, it blocks until then,
        /// and it rethrows any fault or channel error. The sequence is fully built when the reply
        /// is deserialized, so enumerating it makes no further calls.
        /// </summary>
        IEnumerable<EventElementDataContract> EndGetEventElements(IAsyncResult result);

        /// <summary>
        /// Despite the EventKinds in its name, this operation's End method yields EventDataContract
        /// items rather than EventKindDataContract. Callers therefore receive event records, not
        /// event kind records.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        
        [FaultContract(typeof(LicenseValidationServiceFault))]
        IAsyncResult BeginGetModuleEventEventKinds(AsyncCallback callback, object asyncState);
        /// <summary>
        /// The result is materialized from the reply message, so changing the returned items
        /// changes only the client's copy and sends nothing back to the service.
        /// </summary>
        IEnumerable<EventDataContract> EndGetModuleEventEventKinds(IAsyncResult result);

        /// <summary>
        /// Only eventElementId becomes message content. The callback and asyncState stay on the
        /// client: WCF invokes the callback when the reply is ready and exposes asyncState through
        /// IAsyncResult.AsyncState.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        IAsyncResult BeginGetEventElement(int eventElementId, AsyncCallback callback, object asyncState);
        /// <summary>
        /// Unlike BeginGetEvent and BeginGetEventLite, this single-item lookup declares no
        /// ItemNotFoundServiceFault, so an unknown id cannot reach the caller as that typed fault.
        /// </summary>
        EventElementDataContract EndGetEventElement(IAsyncResult result);

        /// <summary>
        /// Takes an event element id but returns a list of location records, so one element can
        /// yield several tuples.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        IAsyncResult BeginGetLocationWithOrganization(int eventElementId, AsyncCallback callback, object asyncState);
        /// <summary>
        /// Tuple items are positional, so the three ids must keep the order marked inline on both
        /// sides. Swapping them would silently mismatch location, organization and site ids rather
        /// than fail deserialization.
        /// </summary>
        List<Tuple<int /* LocationId */, int /* OrganizationId */, int /* SiteId */>> EndGetLocationWithOrganization(IAsyncResult result);

        /// <remarks> 
        /// Eventually writes to the integration.
        /// </remarks>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(EventManagerCommunicationServiceFault))]
        IAsyncResult BeginAddEventElement(EventElementDataContract serviceEventElement, AsyncCallback callback, object asyncState);
        /// <summary>
        /// The element is serialized on the way in, so the caller's own object is not updated by
        /// the service. Use the returned contract, for example for any id the service assigns, when
        /// making later calls.
        /// </summary>
        EventElementDataContract EndAddEventElement(IAsyncResult result);

        /// <remarks> 
        /// Eventually writes to the integration.
        /// </remarks>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(EventManagerCommunicationServiceFault))]
        IAsyncResult BeginUpdateEventElement(EventElementDataContract serviceEventElement, AsyncCallback callback, object asyncState);
        /// <summary>
        /// The write operations on elements declare EventManagerCommunicationServiceFault on top of
        /// the three read faults. That fits the remark that the change is carried on to the
        /// integration, so callers of these three methods must also handle that fault type.
        /// </summary>
        EventElementDataContract EndUpdateEventElement(IAsyncResult result);

        /// <remarks> 
        /// Eventually writes to the integration.
        /// </remarks>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(EventManagerCommunicationServiceFault))]
        IAsyncResult BeginDeleteEventElement(int id, AsyncCallback callback, object asyncState);
        /// <summary>
        /// Even though the result is void, EndDeleteEventElement still has to be called. It is
        /// where a fault or channel error from the delete is rethrown, so skipping it hides
        /// failures.
        /// </summary>
        void EndDeleteEventElement(IAsyncResult result);

        /// <summary>
        /// Assignments travel as a sequence, so one call removes a batch.
        /// UserAssignmentsExistForEventServiceFault is declared here, so a delete can be refused by
        /// that typed fault when users are still tied to the event.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(EventManagerCommunicationServiceFault))]
        [FaultContract(typeof(UserAssignmentsExistForEventServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        IAsyncResult BeginDeleteEventAssignments(IEnumerable<EventAssignmentDataContract> eventAssigns, AsyncCallback callback, object asyncState);
        /// <summary>
        /// An empty sequence still makes a full round trip. The contract itself sets no rule on
        /// empty, null or duplicate entries; that is left to the service.
        /// </summary>
        void EndDeleteEventAssignments(IAsyncResult result);

        /// <summary>
        /// Declares the same five fault types as BeginDeleteEventAssignments, only in a different
        /// attribute order. The order of FaultContract attributes does not matter to WCF.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(UserAssignmentsExistForEventServiceFault))]
        [FaultContract(typeof(EventManagerCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        IAsyncResult BeginUpdateEventAssignments(IEnumerable<EventAssignmentDataContract> serviceEventAssignments, AsyncCallback callback, object asyncState);
        /// <summary>
        /// Returns the assignments as the service holds them after the update, which the caller
        /// should use in place of the sequence it sent.
        /// </summary>
        IEnumerable<EventAssignmentDataContract> EndUpdateEventAssignments(IAsyncResult result);

        /// <summary>
        /// Unlike update and delete, adding assignments also takes an IntegrationDataContract. The
        /// integration is serialized along with the assignments in one request message.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(EventManagerCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        IAsyncResult BeginAddEventAssignments(IEnumerable<EventAssignmentDataContract> serviceEventAssignments, IntegrationDataContract integration, AsyncCallback callback, object asyncState);
        /// <summary>
        /// The returned sequence is the stored form of the added assignments, read from the reply,
        /// and is independent of the objects passed to Begin.
        /// </summary>
        IEnumerable<EventAssignmentDataContract> EndAddEventAssignments(IAsyncResult result);

        /// <summary>
        /// This read declares no FaultContract, so a fault from the service cannot be caught here
        /// as one of the typed service faults used elsewhere in this contract.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetEventAssignmentsByEvent(int eventId, AsyncCallback callback, object asyncState);
        IEnumerable<EventAssignmentDataContract> EndGetEventAssignmentsByEvent(IAsyncResult result);

        /// <summary>
        /// Takes the assignments together with the owning eventId and an integration, and declares
        /// all five of the assignment fault types. It is the widest of the assignment writes.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(EventManagerCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(UserAssignmentsExistForEventServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        IAsyncResult BeginSaveEventAssignments(IEnumerable<EventAssignmentDataContract> serviceEventAssignments, int eventId, IntegrationDataContract integration, AsyncCallback callback, Object asyncState);
        /// <summary>
        /// Returns the saved assignment set for the event, deserialized from the reply.
        /// </summary>
        IEnumerable<EventAssignmentDataContract> EndSaveEventAssignments(IAsyncResult result);

        /// <summary>
        /// Looks up full EventDataContract records by integration id, while BeginGetEventsBySite
        /// returns the lighter EventLiteDataContract.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        IAsyncResult BeginGetEventsByIntegration(int integrationId, AsyncCallback callback, object asyncState);
        IEnumerable<EventDataContract> EndGetEventsByIntegration(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        IAsyncResult BeginGetEventsBySite(int siteId, AsyncCallback callback, object asyncState);
        /// <summary>
        /// Returns lite event contracts, so callers that need fields only carried by
        /// EventDataContract must fetch those events through BeginGetEvent.
        /// </summary>
        IEnumerable<EventLiteDataContract> EndGetEventsBySite(IAsyncResult result);

        /// <summary>
        /// The whole EventKindDataContract is serialized as the key, not just an id, and only
        /// matching event ids come back.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        IAsyncResult BeginGetEventIdsByEventKind(EventKindDataContract eventKind, AsyncCallback callback, object asyncState);
        IEnumerable<int> EndGetEventIdsByEventKind(IAsyncResult result);

        /// <summary>
        /// Results are keyed by organizationId. Each LocationWithEventDataContract item pairs
        /// location and event data as the service builds it.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        IAsyncResult BeginGetLocationWithEventsByOrganization(int organizationId, AsyncCallback callback, object asyncState);
        IEnumerable<LocationWithEventDataContract> EndGetLocationWithEventsByOrganization(IAsyncResult result);

        /// <summary>
        /// Takes no request parameters, so the scope of the returned set is decided by the service
        /// alone, not by the caller.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        IAsyncResult BeginGetEventLiteWithLocationsLite(AsyncCallback callback, object asyncState);
        IEnumerable<EventLiteWithLocationsLiteDataContract> EndGetEventLiteWithLocationsLite(IAsyncResult result);

        /// <summary>
        /// BeginGetEvent and BeginGetEventLite are the event reads that declare
        /// ItemNotFoundServiceFault, so an unknown eventId can surface as that typed fault from the
        /// End call.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(ItemNotFoundServiceFault))]
        IAsyncResult BeginGetEvent(int eventId, AsyncCallback callback, object asyncState);
        EventDataContract EndGetEvent(IAsyncResult result);

        /// <summary>
        /// Returns EventLiteWithLocationsLiteDataContract, the same type
        /// BeginGetEventLiteWithLocationsLite returns as a list, rather than EventLiteDataContract.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(ItemNotFoundServiceFault))]
        IAsyncResult BeginGetEventLite(int eventId, AsyncCallback callback, object asyncState);
        EventLiteWithLocationsLiteDataContract EndGetEventLite(IAsyncResult result);

        /// <remarks> 
        /// This function creates the event on the event manager and then adds the event to the event site.
        /// </remarks>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(EventManagerCommunicationServiceFault))]
        IAsyncResult BeginAddEvent(EventDataContract serviceEvent, AsyncCallback callback, object asyncState);
        /// <summary>
        /// Returns the event as created. Since the request was a serialized copy, the caller should
        /// adopt this result, including any service-assigned values, for later updates.
        /// </summary>
        EventDataContract EndAddEvent(IAsyncResult result);

        /// <remarks> 
        /// If any users are assigned to the event, they are removed. The additional users will then be added later if any exists.
        /// </remarks>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(ItemNotFoundServiceFault))]
        [FaultContract(typeof(IsMappedServiceFault))]
        [FaultContract(typeof(UserAssignmentsExistForEventServiceFault))]
        [FaultContract(typeof(EventManagerCommunicationServiceFault))]
        IAsyncResult BeginUpdateEvent(EventDataContract serviceEvent, AsyncCallback callback, object asyncState);
        /// <summary>
        /// Declares the most fault types of the event writes, including IsMappedServiceFault,
        /// ItemNotFoundServiceFault and UserAssignmentsExistForEventServiceFault. Callers must be
        /// ready for any of these when calling EndUpdateEvent.
        /// </summary>
        EventDataContract EndUpdateEvent(IAsyncResult result);

        /// <summary>
        /// The @ prefix lets the C# keyword event be used as the parameter name. WCF still uses
        /// that name for the message part, so it must match the service side.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(InvalidIntegrationStateServiceFault))]
        [FaultContract(typeof(EventManagerCommunicationServiceFault))]
        IAsyncResult BeginRebuildIntegrationByAddEvent(EventDataContract @event, AsyncCallback callback, object asyncState);
        /// <summary>
        /// Pairs with BeginRebuildIntegrationByAddEvent and returns the event as stored.
        /// InvalidIntegrationStateServiceFault is declared for this pair and its update sibling.
        /// </summary>
        EventDataContract EndRebuildIntegrationByAddEvent(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(InvalidIntegrationStateServiceFault))]
        [FaultContract(typeof(EventManagerCommunicationServiceFault))]
        IAsyncResult BeginRebuildIntegrationByUpdateEvent(EventDataContract @event, AsyncCallback callback, object asyncState);
        /// <summary>
        /// Mirrors the add variant with the same five fault types, and returns the updated event
        /// from the reply.
        /// </summary>
        EventDataContract EndRebuildIntegrationByUpdateEvent(IAsyncResult result);
        
        /// <remarks>
        /// If the event is mapped to a integration element, an error will be returned.
        ///  1  Remove user assignments on event.
        ///  2  Delete event 
        /// </remarks>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(IsMappedServiceFault))]
        [FaultContract(typeof(UserAssignmentsExistForEventServiceFault))]
        [FaultContract(typeof(EventManagerCommunicationServiceFault))]
        [FaultContract(typeof(DeleteProhibitedServiceFault))]
        IAsyncResult BeginDeleteEvent(int eventId, AsyncCallback callback, object asyncState);
        /// <summary>
        /// Besides the mapped and assignment faults, DeleteProhibitedServiceFault is declared, so a
        /// delete may also be refused for that reason. Each refusal surfaces from this End call.
        /// </summary>
        void EndDeleteEvent(IAsyncResult result);

        /// <summary>
        /// Takes two separate id sequences, one of events and one of locations. How they are
        /// combined is decided by the service, and the contract does not tie their lengths
        /// together.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        IAsyncResult BeginAddEventsToLocations(IEnumerable<int> eventIds, IEnumerable<int> locationIds, AsyncCallback callback, object asyncState);
        /// <summary>
        /// Returns nothing, so a caller that needs the resulting assignments must read them back
        /// with a separate call after this End returns.
        /// </summary>
        void EndAddEventsToLocations(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        IAsyncResult BeginRemoveEventsFromLocations(IEnumerable<int> eventIds, IEnumerable<int> locationIds, AsyncCallback callback, object asyncState);
        /// <summary>
        /// The removal counterpart of BeginAddEventsToLocations, with the same parameter shape and
        /// the same three fault types.
        /// </summary>
        void EndRemoveEventsFromLocations(IAsyncResult result);

        #endregion

        #region EventKinds

        /// <summary>
        /// Returns the event kind as stored. Event kinds are identified by a Guid, as
        /// BeginDeleteEventKind shows, unlike the int ids used for events.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        IAsyncResult BeginAddEventKind(EventKindDataContract eventKind, AsyncCallback callback, object asyncState);
        EventKindDataContract EndAddEventKind(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        IAsyncResult BeginUpdateEventKind(EventKindDataContract eventKind, AsyncCallback callback, object asyncState);
        EventKindDataContract EndUpdateEventKind(IAsyncResult result);

        /// <summary>
        /// Among the event kind operations, only the delete declares DeleteProhibitedServiceFault.
        /// A refused delete arrives as that typed fault from EndDeleteEventKind.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(DeleteProhibitedServiceFault))]
        IAsyncResult BeginDeleteEventKind(Guid id, AsyncCallback callback, object asyncState);
        void EndDeleteEventKind(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        IAsyncResult BeginGetEventKinds(AsyncCallback callback, object asyncState);
        /// <summary>
        /// Takes no filter and returns every event kind the service reports.
        /// BeginGetEventKindsByOrganizationsAndSite is the filtered form.
        /// </summary>
        IEnumerable<EventKindDataContract> EndGetEventKinds(IAsyncResult result);

        /// <summary>
        /// Filters by a sequence of organization ids and a single siteId sent in one message, and
        /// returns one combined sequence of event kinds.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        IAsyncResult BeginGetEventKindsByOrganizationsAndSite(System.Collections.Generic.IEnumerable<int> organizationIds, int siteId, AsyncCallback callback, object asyncState);
        IEnumerable<EventKindDataContract> EndGetEventKindsByOrganizationsAndSite(IAsyncResult result);
        
        #endregion

        #region Integrations

        /// <summary>
        /// Of the integration reads, only this one declares PluginUnavailableFault, so loading a
        /// single integration can fail with that typed fault.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(PluginUnavailableFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        IAsyncResult BeginGetIntegration(int id, AsyncCallback callback, object asyncState);
        IntegrationDataContract EndGetIntegration(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        IAsyncResult BeginGetIntegrationsBySite(int siteId, AsyncCallback callback, object asyncState);
        IEnumerable<IntegrationDataContract> EndGetIntegrationsBySite(IAsyncResult result);

        /// <summary>
        /// No FaultContract is declared, and the result is the lighter
        /// IntegrationLiteWithModuleDataContract rather than the full IntegrationDataContract.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetIntegrationsWithModuleOnly(int siteId, AsyncCallback callback, object asyncState);
        IEnumerable<IntegrationLiteWithModuleDataContract> EndGetIntegrationsWithModuleOnly(IAsyncResult result);

        /// <summary>
        /// Adding an integration declares eight fault types, including four event manager faults
        /// and PluginUnavailableFault. Callers catching typed faults at EndAddIntegration must
        /// cover all of them.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(PluginUnavailableFault))]
        [FaultContract(typeof(EventManagerUnavailableFault))]
        [FaultContract(typeof(EventManagerCommunicationServiceFault))]
        [FaultContract(typeof(EventManagerDriverServiceFault))]
        [FaultContract(typeof(EventManagerOperationServiceFault))]
        IAsyncResult BeginAddIntegration(IntegrationDataContract integration, AsyncCallback callback, object asyncState);
        /// <summary>
        /// Returns the integration as created; use it rather than the request object for any
        /// follow-up call such as BeginBuildIntegration.
        /// </summary>
        IntegrationDataContract EndAddIntegration(IAsyncResult result);

        /// <remarks>
        /// 1 Modifies the integration record with the template/revision found in the database
        /// 2 Calles rebuild on the integration element
        /// </remarks>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(EventManagerCommunicationServiceFault))]
        IAsyncResult BeginUpdateIntegrationToLatestTemplate(int integrationId, AsyncCallback callback, object asyncState);
        /// <summary>
        /// Takes only an id and returns nothing. Any refreshed integration state has to be read
        /// back with BeginGetIntegration afterwards.
        /// </summary>
        void EndUpdateIntegrationToLatestTemplate(IAsyncResult result);
        
        /// <remarks>
        /// 1 Calls the driver on the event manager to save settings.
        /// 2 Repairs users on all events, currently performed by witing all users to the eventmanager
        /// 3 Updates the integration in the database
        /// </remarks>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(EventManagerCommunicationServiceFault))]
        IAsyncResult BeginUpdateIntegration(IntegrationDataContract integration, AsyncCallback callback, object asyncState);
        /// <summary>
        /// Returns the updated integration. Since the remarks list several steps, a fault from this
        /// End call does not show from the contract which step failed.
        /// </summary>
        IntegrationDataContract EndUpdateIntegration(IAsyncResult result);

        /// <remarks>
        /// 1 Adds an integration element initialized with values from the integration record in the database (template and revision taken from there)
        /// 2 Builds the integration element (generating SystemEvent files and alarm profiles)
        /// 3 Stores the alarm profiles on the Event Manager
        /// 4 Stores the configuration in the database and on the event manager
        /// Can return InvalidstateServiceFault so we know that a rebuild is needed or that the template that the integration points to uses another module...    
        /// </remarks>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(PluginUnavailableFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(EventManagerCommunicationServiceFault))]
        [FaultContract(typeof(DeleteProhibitedServiceFault))]
        IAsyncResult BeginResetIntegration(IntegrationDataContract integration, AsyncCallback callback, object asyncState);
        /// <summary>
        /// Returns the integration after the reset steps. The remark's InvalidstateServiceFault is
        /// not among this method's FaultContract attributes, so it cannot arrive here as a typed
        /// fault.
        /// </summary>
        IntegrationDataContract EndResetIntegration(IAsyncResult result);

        /// <remarks>
        /// 1 Removes integration element from EventSite
        /// 2 Removes event configuration on event manager
        /// 3 calls DeleteIntegration on integration element (removes any files/mapping on event manager)
        /// 4 removes the integration from the Unite database
        /// </remarks>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(PluginUnavailableFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(DeleteProhibitedServiceFault))]
        [FaultContract(typeof(BadgesAssignedToIntegrationServiceFault))]
        [FaultContract(typeof(EventManagerCommunicationServiceFault))]
        IAsyncResult BeginDeleteIntegration(int integrationId, AsyncCallback callback, object asyncState);
        /// <summary>
        /// Delete declares BadgesAssignedToIntegrationServiceFault and
        /// DeleteProhibitedServiceFault, so a refused delete of an integration can be told apart by
        /// fault type at EndDeleteIntegration.
        /// </summary>
        void EndDeleteIntegration(IAsyncResult result);

        /// <remarks>
        /// 1 Calls the integration element with given oragnaizationId, sets EventType and adds it to the eventsite
        /// </remarks>
        /// <param name="organizationIds">organization Id of which organization will be selected to build</param>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(InvalidIntegrationStateServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(EventManagerCommunicationServiceFault))]
        IAsyncResult BeginBuildIntegration(System.Collections.Generic.IEnumerable<int> organizationIds, int integrationId, AsyncCallback callback, object asyncState);
        /// <summary>
        /// Build and tear down share the same parameters, a sequence of organization ids plus the
        /// integration id, and the same five fault types.
        /// </summary>
        void EndBuildIntegration(IAsyncResult result);

        /// <remarks>
        /// 1 Remove integration element from event site
        /// 2 Remove configuration from event manager
        /// </remarks>
        /// <param name="organizationIds">Optionally id of which organization to tear down(not applicable to all integrations)</param>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(InvalidIntegrationStateServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(EventManagerCommunicationServiceFault))]
        IAsyncResult BeginTearDownIntegration(
            System.Collections.Generic.IEnumerable<int> organizationIds, int integrationId, AsyncCallback callback, object asyncState);
        /// <summary>
        /// The parameter list of BeginTearDownIntegration is wrapped over two lines, but its shape
        /// is identical to BeginBuildIntegration.
        /// </summary>
        void EndTearDownIntegration(IAsyncResult result);

        #endregion

        #region Location conditions

        /// <summary>
        /// Returns a single LocationWithConditionResultDataContract wrapper, whereas the
        /// ByOrganization variant returns a plain sequence of LocationWithConditionDataContract.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        IAsyncResult BeginGetLocationsWithCondition(int integrationId, AsyncCallback callback, object asyncState);
        LocationWithConditionResultDataContract EndGetLocationsWithCondition(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        IAsyncResult BeginGetLocationsWithConditionByOrganization(int integrationId, int organizationId, AsyncCallback callback, object asyncState);
        /// <summary>
        /// Narrows the lookup to one organizationId within the integration and returns the items
        /// directly, with no result wrapper.
        /// </summary>
        IEnumerable<LocationWithConditionDataContract> EndGetLocationsWithConditionByOrganization(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        IAsyncResult BeginGetLocationsWithConditionForPrimaryOrganization(int integrationId, AsyncCallback callback, object asyncState);
        /// <summary>
        /// The primary-organization read returns the same wrapper type as
        /// BeginGetLocationsWithCondition.
        /// </summary>
        LocationWithConditionResultDataContract EndGetLocationsWithConditionForPrimaryOrganization(IAsyncResult result);

        /// <remarks>
        /// To get all conditionlocations for the integration call this function with primaryorganizationid. 
        /// Otherwise the all data wont be updated.
        /// </remarks>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        IAsyncResult BeginGetLocationsWithConditionForPrimaryOrganizationByOrganization(int integrationId, int organizationId, AsyncCallback callback, object asyncState);
        /// <summary>
        /// Returns a plain sequence for one organization. Per the remark, it must be called with
        /// the primary organization id to cover all the condition locations.
        /// </summary>
        IEnumerable<LocationWithConditionDataContract> EndGetLocationsWithConditionForPrimaryOrganizationByOrganization(IAsyncResult result);

        /// <remarks>
        /// Locision conditions are handeled separate from intetgeration. rebuild must be performed separately.
        /// </remarks>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(InvalidIntegrationStateServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(EventManagerCommunicationServiceFault))]
        IAsyncResult BeginRebuildIntegrationByUpdateLocationConditions(System.Collections.Generic.IEnumerable<LocationConditionDataContract> locationConditions, int integrationId, AsyncCallback callback, object asyncState);
        /// <summary>
        /// Location conditions are sent as a sequence along with the integration id.
        /// InvalidIntegrationStateServiceFault is declared, so the rebuild can be refused for
        /// integration state.
        /// </summary>
        void EndRebuildIntegrationByUpdateLocationConditions(IAsyncResult result);

        /// <remarks>
        /// Performs rebuild on integration element, that may write files to disk on the event manager.
        /// </remarks>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(EventManagerCommunicationServiceFault))]
        IAsyncResult BeginRebuildIntegration(int integrationId, AsyncCallback callback, object asyncState);
        /// <summary>
        /// Declares EventManagerCommunicationServiceFault because the rebuild reaches the event
        /// manager, while BeginValidateIntegration declares only the three common faults.
        /// </summary>
        void EndRebuildIntegration(IAsyncResult result);

        /// <remarks>
        /// Performs validation, that may write files to disk on the event manager.
        /// </remarks>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        IAsyncResult BeginValidateIntegration(int integrationId, AsyncCallback callback, object asyncState);
        /// <summary>
        /// The bool is the validation outcome, so a false result is a normal reply, while errors
        /// arrive as faults thrown from this End call.
        /// </summary>
        bool EndValidateIntegration(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        IAsyncResult BeginGetOrganizationsWithEmptyLocationConditions(int integrationId, AsyncCallback callback, object asyncState);
        /// <summary>
        /// Returns organization ids only; callers fetch any details through other operations.
        /// </summary>
        IEnumerable<int> EndGetOrganizationsWithEmptyLocationConditions(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        IAsyncResult BeginGetOrganizationIdsByIntegration(int integrationId, AsyncCallback callback, object asyncState);
        IEnumerable<int> EndGetOrganizationIdsByIntegration(IAsyncResult result);

        #endregion

        #region Integration Templates

        /// <summary>
        /// Integration templates are keyed by Guid, as are event kinds, while integrations
        /// themselves use int ids.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        IAsyncResult BeginGetIntegrationTemplate(Guid integrationTemplateId, AsyncCallback callback, object asyncState);
        IntegrationTemplateDataContract EndGetIntegrationTemplate(IAsyncResult result);

        /// <remarks>
        ///  Returns latest version of license templates for a IntegrationKind.
        /// </remarks>
        /// <seealso cref="BeginGetLicensedIntegrationKinds"/>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        IAsyncResult BeginGetLicensedTemplatesByIntegrationKind(IntegrationKindDataContract integrationKind, AsyncCallback callback, object asyncState);
        /// <summary>
        /// Returns template contracts for the given kind. The seealso points to
        /// BeginGetLicensedIntegrationKinds as the source of kinds to pass in.
        /// </summary>
        IEnumerable<IntegrationTemplateDataContract> EndGetLicensedTemplatesByIntegrationKind(IAsyncResult result);

        /// <summary>
        /// The End method for this Begin is declared further down next to its sibling's End. WCF
        /// pairs Begin and End by name, so their order in the interface does not matter.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        IAsyncResult BeginGetNonUsedModulesByIntegrationKind(IntegrationKindDataContract integrationKind, int siteId, AsyncCallback callback, object asyncState);

        /// <summary>
        /// Same lookup keyed by a whole template contract instead of a kind, with the same siteId
        /// and the same three fault types.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        IAsyncResult BeginGetNonUsedModulesByIntegrationTemplate(IntegrationTemplateDataContract integrationTemplate, int siteId, AsyncCallback callback, object asyncState);

        /// <summary>
        /// Pairs with BeginGetNonUsedModulesByIntegrationKind through the shared name suffix, and
        /// both End methods return module sequences.
        /// </summary>
        IEnumerable<ModuleDataContract> EndGetNonUsedModulesByIntegrationKind(IAsyncResult result);
        /// <summary>
        /// Pairs with BeginGetNonUsedModulesByIntegrationTemplate. Renaming either side alone would
        /// break the pairing, and WCF would reject the contract when the proxy is built.
        /// </summary>
        IEnumerable<ModuleDataContract> EndGetNonUsedModulesByIntegrationTemplate(IAsyncResult result);

        /// <remarks> 
        /// 1 select all events (numnurse says all, but when integrating there will be callbutton events and patienttype events) 
        /// 2 delete all locationwithevent for site 
        /// 3 add all new locations / events * 
        /// 4 Delete all unused users and consoledestinations. 
        /// 5 Creates RelayBoard-files if any. 
        /// 6 Starts Nurseshione 
        /// * NurseCall can not handle a lot of configuration from the event site at the same time, 
        /// it wil run out of memory and the msdream.exe window will disappear. Therefore we just save the events and when all 
        /// other nurse call stuff is installed we start the relayboard and read in our new nurse call configuration in three parts.
        /// </remarks>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(EventManagerCommunicationServiceFault))]
        IAsyncResult BeginRebuildNurseCallIntegration(int integrationId, AsyncCallback callback, object asyncState);
        /// <summary>
        /// A long multi-step operation behind one call. The caller sees only completion or a fault
        /// at this End, with no progress in between.
        /// </summary>
        void EndRebuildNurseCallIntegration(IAsyncResult result);

        /// <remarks> 
        /// Performs same operation as BeginRebuildNurseCallIntegration, but only with the selected organization.
        /// </remarks>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(EventManagerCommunicationServiceFault))]
        IAsyncResult BeginRebuildNurseCallIntegrationByUpdateLocations(int integrationId, int organizationId, AsyncCallback callback, object asyncState);
        /// <summary>
        /// Takes an organizationId on top of the integration id, matching the remark that only that
        /// organization is processed.
        /// </summary>
        void EndRebuildNurseCallIntegrationByUpdateLocations(IAsyncResult result);

        /// <remarks> 
        /// Performs same operation as BeginRebuildNurseCallIntegration, but only with the selected organization, and sets eventType.
        /// </remarks>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(EventManagerCommunicationServiceFault))]
        IAsyncResult BeginRebuildNurseCallIntegrationByUpdateEventAssignments(int integrationId, AsyncCallback callback, object asyncState);
        /// <summary>
        /// The method takes only integrationId, so the organization and eventType the remark
        /// mentions are not passed by the caller.
        /// </summary>
        void EndRebuildNurseCallIntegrationByUpdateEventAssignments(IAsyncResult result);

        /// <remarks>
        /// 1 add Department to start site, this causes a rebuild in nurshio that will update all nurse call integrations that exist. 
        /// 2 Update remoteid on the integration added by the rebuild, the call has no knowledge of what is created by it.
        /// 3 Rebuild Nurse Call Integration 
        /// </remarks>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(EventManagerCommunicationServiceFault))]
        IAsyncResult BeginAddDepartmentToNurseCallIntegration(int departmentId, int integrationId, string remoteId, AsyncCallback callback, object asyncState);
        /// <summary>
        /// remoteId is the one string parameter among the nurse call operations. Per the remark, it
        /// is written onto the integration that the rebuild creates.
        /// </summary>
        void EndAddDepartmentToNurseCallIntegration(IAsyncResult result);

        /// <remarks>
        /// 1 remove Department from start site, this causes a rebuild in shiotie that will update all nurse call integrations that exist. 
        /// 2 remove Department from Shio-File.
        /// 3 Rebuild Nurse Call Integration. 
        /// </remarks>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(EventManagerCommunicationServiceFault))]
        IAsyncResult BeginRemoveDepartmentFromNurseCallIntegration(int departmentId, int integrationId, int mapId, AsyncCallback callback, object asyncState);
        /// <summary>
        /// Removal identifies the department by departmentId, integrationId and a mapId, instead of
        /// the remoteId used when adding.
        /// </summary>
        void EndRemoveDepartmentFromNurseCallIntegration(IAsyncResult result);

        #endregion

        #region CatchNet

        /// <remarks>
        ///  Returns CatchNetProcedure with associated locations.
        /// </remarks>
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetCatchNetProcedure(int id, AsyncCallback callback, object asyncState);
        /// <summary>
        /// None of the procedure operations in this region declares a FaultContract. Their failures
        /// cannot be caught as the typed service faults used in the other regions.
        /// </summary>
        CatchNetProcedureDataContract EndGetCatchNetProcedure(IAsyncResult result);

        /// <remarks>
        ///  Returns CatchNetProcedures with associated locations.
        /// </remarks>
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetCatchNetProcedures(System.Collections.Generic.IEnumerable<int> ids, AsyncCallback callback, object asyncState);
        /// <summary>
        /// Takes a sequence of ids and returns the matching procedures in one round trip, instead
        /// of one BeginGetCatchNetProcedure call per id.
        /// </summary>
        IEnumerable<CatchNetProcedureDataContract> EndGetCatchNetProcedures(IAsyncResult result);

        /// <remarks>
        ///  Returns CatchNetProcedures with associated locations.
        /// </remarks>
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetCatchNetProceduresByEvent(int eventId, AsyncCallback callback, object asyncState);
        IEnumerable<CatchNetProcedureDataContract> EndGetCatchNetProceduresByEvent(IAsyncResult result);

        /// <remarks>
        ///  Returns CatchNetProcedures with associated locations.
        /// </remarks>
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetCatchNetProceduresByOrganization(int orgId, AsyncCallback callback, object asyncState);
        /// <summary>
        /// Keyed by orgId; the matching bulk delete is
        /// BeginDeleteCatchNetProceduresForOrganization.
        /// </summary>
        IEnumerable<CatchNetProcedureDataContract> EndGetCatchNetProceduresByOrganization(IAsyncResult result);

        /// <remarks>
        ///  Adds CatchNetProcedure and the associated locations
        /// </remarks>
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginAddCatchNetProcedure(CatchNetProcedureDataContract catchNetProcedure, AsyncCallback callback, object asyncState);
        /// <summary>
        /// Returns the procedure as added, locations included, which the caller should keep rather
        /// than its request copy.
        /// </summary>
        CatchNetProcedureDataContract EndAddCatchNetProcedure(IAsyncResult result);

        /// <remarks>
        ///  Deletes CatchNetProcedure and the associated locations
        /// </remarks>
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginDeleteCatchNetProcedure(int id, AsyncCallback callback, object asyncState);
        void EndDeleteCatchNetProcedure(IAsyncResult result);

        /// <remarks>
        ///  Call delete all CatchNetProcedures and the associated locations for a organization
        /// </remarks>
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginDeleteCatchNetProceduresForOrganization(int orgId, AsyncCallback callback, object asyncState);
        /// <summary>
        /// Removes every procedure for one organization in a single call, with no per-item result
        /// coming back.
        /// </summary>
        void EndDeleteCatchNetProceduresForOrganization(IAsyncResult result);

        /// <remarks>
        ///  Updates the CatchNetProcedure and the associated locations
        /// </remarks>
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginUpdateCatchNetProcedure(CatchNetProcedureDataContract catchNetProcedure, AsyncCallback callback, object asyncState);
        CatchNetProcedureDataContract EndUpdateCatchNetProcedure(IAsyncResult result);

        /// <remarks>
        ///  Adds or updates CatchNetProcedures with the associated locations
        /// </remarks>
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginAddOrUpdateCatchNetProcedures(IEnumerable<CatchNetProcedureDataContract> catchNetProcedures, AsyncCallback callback, object asyncState);
        /// <summary>
        /// Each item in the sequence is either added or updated by the service, and the returned
        /// sequence holds the stored results.
        /// </summary>
        IEnumerable<CatchNetProcedureDataContract> EndAddOrUpdateCatchNetProcedures(IAsyncResult result);

        ///<remarks>
        /// Returns Integrations for specified site AND organization.
        /// </remarks>
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetIntegrationsByOrganization(int siteId, int organizationId, AsyncCallback callback, object asyncState);
        /// <summary>
        /// Requires both siteId and organizationId, so an integration is returned only when it
        /// matches both.
        /// </summary>
        IEnumerable<IntegrationDataContract> EndGetIntegrationsByOrganization(IAsyncResult result);

        ///<remarks>
        /// Returns Integratios that were created from Custom Connect. AND organization.
        /// </remarks>
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetIntegrationsWithModuleOnlyByOrganization(int organizationId, AsyncCallback callback, object asyncState);
        IEnumerable<IntegrationLiteWithModuleDataContract> EndGetIntegrationsWithModuleOnlyByOrganization(IAsyncResult result);

        ///<remarks>
        /// Returns Integratios that were created from Custom Connect. AND organization.
        /// </remarks>
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetIntegrationByOrganizationWithoutSite(int organizationId, AsyncCallback callback, object asyncState);
        /// <summary>
        /// The same organization-only shape as BeginGetIntegrationsWithModuleOnlyByOrganization,
        /// with the same lite result type and no site filter.
        /// </summary>
        IEnumerable<IntegrationLiteWithModuleDataContract> EndGetIntegrationByOrganizationWithoutSite(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetUsersByOrganization(int orgId, AsyncCallback callback, object asyncState);
        /// <summary>
        /// Returns user contracts for the organization; like the rest of this region, no typed
        /// faults are declared.
        /// </summary>
        IEnumerable<UserDataContract> EndGetUsersByOrganization(IAsyncResult result);

        /// <remarks>
        /// Copy all CatchNet procedures with locations from one organization for a particial integration to another organization.
        /// </remarks>
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCopyIntegrationCatchNetProceduresForOrganization(int integrationId, int orgIdFrom, int orgIdTo, AsyncCallback callback, object asyncState);
        /// <summary>
        /// Copies from orgIdFrom to orgIdTo within one integration, and returns a result item per
        /// copy through CopyCatchNetProceduresResultDataContract.
        /// </summary>
        IEnumerable<CopyCatchNetProceduresResultDataContract> EndCopyIntegrationCatchNetProceduresForOrganization(IAsyncResult result);

        #endregion

        #region Import/Export

        /// <returns>not null if success, null if failed</returns>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        IAsyncResult BeginExportIntegrationTemplate(int id, bool exportAs, string integrationName, AsyncCallback callback, object asyncState);
        /// <summary>
        /// exportAs and integrationName are sent with the template id. Their handling is up to the
        /// service, and a failed export shows as a null result here rather than a typed fault.
        /// </summary>
        ExportedIntegrationTemplateDataContract EndExportIntegrationTemplate(IAsyncResult result);

        /// <summary>
        /// Import declares only signature and template faults, so license or module errors cannot
        /// arrive here as those typed faults. The template travels as an XElement inside the
        /// request message.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(InvalidSignatureServiceFault))]
        [FaultContract(typeof(InvalidIntegrationTemplateServiceFault))]
        IAsyncResult BeginImportIntegrationTemplate(System.Xml.Linq.XElement xelement, AsyncCallback callback, object asyncState);
        /// <summary>
        /// Returns nothing, so a caller that needs the imported template must read it back
        /// afterwards, for example through BeginGetLicensedTemplatesByIntegrationKind.
        /// </summary>
        void EndImportIntegrationTemplate(IAsyncResult result);

        #endregion

        #region Miscellaneous

        /// <returns>The currently licensed integration kinds (allthough not exceeding the number of licensed sites)</returns>
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetLicensedIntegrationKinds(AsyncCallback callback, object asyncState);
        /// <summary>
        /// Returns a List rather than an IEnumerable. On the wire both are the same collection
        /// shape, so the choice only affects the client-side type.
        /// </summary>
        System.Collections.Generic.List<IntegrationKindDataContract> EndGetLicensedIntegrationKinds(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetLicensedIntegrationKindsExtended(AsyncCallback callback, object asyncState);
        /// <summary>
        /// The extended form returns IntegrationKindExtendedDataContract items; like the basic
        /// form, it declares no fault types.
        /// </summary>
        System.Collections.Generic.List<IntegrationKindExtendedDataContract> EndGetLicensedIntegrationKindsExtended(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginLicensedForCustomConnectDesigner(AsyncCallback callback, object asyncState);
        /// <summary>
        /// The bool is a licensing check made by the service, and the call takes no arguments.
        /// </summary>
        bool EndLicensedForCustomConnectDesigner(IAsyncResult result);
        
        #endregion

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetIntegrationModuleMappings(AsyncCallback callback, object asyncState);
        /// <summary>
        /// Declared outside any region, with no parameters and no fault types, and returns the full
        /// mapping set.
        /// </summary>
        IEnumerable<IntegrationModuleMappingDataContract> EndGetIntegrationModuleMappings(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetCurrentOrganizationIdForLocation(int locationId, AsyncCallback callback, object asyncState);
        /// <summary>
        /// Returns a plain int organization id for the location. The contract reserves no special
        /// value for a location that has no organization.
        /// </summary>
        int EndGetCurrentOrganizationIdForLocation(IAsyncResult result);    

        #region EventManager

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetEventManagers(AsyncCallback callback, object asyncState);
        /// <summary>
        /// Event manager and image presentation server lists both take no arguments and declare no
        /// fault types.
        /// </summary>
        IEnumerable<EventManagerDataContract> EndGetEventManagers(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetImagePresentationServers(AsyncCallback callback, object asyncState);
        IEnumerable<ImagePresentationServerDataContract> EndGetImagePresentationServers(IAsyncResult result);

        #endregion

        #region Driver Stuff

        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(EventManagerCommunicationServiceFault))]
        IAsyncResult BeginUpdateDriverSettings(DriverDataContract driver, AsyncCallback callback, object asyncState);
        /// <summary>
        /// Only EventManagerCommunicationServiceFault is declared, and the driver settings as
        /// stored come back in the reply.
        /// </summary>
        DriverDataContract EndUpdateDriverSettings(IAsyncResult result);

        #endregion

        #region Location Visibility

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetHiddenLocations(AsyncCallback callback, object asyncState);
        /// <summary>
        /// Returns location ids only, across all organizations;
        /// BeginGetHiddenLocationsByOrganization narrows it to one organization.
        /// </summary>
        System.Collections.Generic.IEnumerable<int> EndGetHiddenLocations(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetHiddenLocationsByOrganization(int organizationId, AsyncCallback callback, object asyncState);
        System.Collections.Generic.IEnumerable<int> EndGetHiddenLocationsByOrganization(IAsyncResult result);

        /// <summary>
        /// The change is passed as a delta, with added and deleted ids in separate lists.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginUpdateHiddenLocations(int assignmentAreaId, System.Collections.Generic.IEnumerable<int> addedLocationIds, System.Collections.Generic.IEnumerable<int> deletedLocationIds, AsyncCallback callback, object asyncState);
        /// <summary>
        /// The End parameter name differs from the other End methods; WCF pairs by method name, so
        /// this does not affect the pairing. Per the summary, ids not in either list keep their
        /// current state.
        /// </summary>
        void EndUpdateHiddenLocations(IAsyncResult asyncResult);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginDoesOrganizationUseOldIntegration(int organizationId, AsyncCallback callback, object asyncState);
        /// <summary>
        /// Returns a plain bool for the organization, and the check itself is done by the service.
        /// </summary>
        bool EndDoesOrganizationUseOldIntegration(IAsyncResult asyncResult);

        #endregion
    }
}
