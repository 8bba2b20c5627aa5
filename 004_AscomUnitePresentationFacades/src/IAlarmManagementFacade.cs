using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.DataContracts;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace Ascom.Unite.Presentation.Facades
{
    public interface IAlarmManagementFacade
    {
        /// <summary>
        /// An asynchronous method used to save a list of eventassignments for the indicated event.
        /// </summary>
        /// <param name="eventAssignments">The eventassignments to save.</param>
        /// <param name="eventId">An Event Id of the event for which to save the eventassignments.</param>
        /// <param name="integration">The Integration Model associated with the event assignments.</param>
        /// <param name="error">The error handler.  Pass a method that has the same signature as the UXEvent.ExceptionHandler method.</param>
        /// <returns>Returns a list of AlarmManagementModels.EventAssignment for the event.</returns>
        Task<IEnumerable<EventAssignmentModel>> SaveEventAssignments(IEnumerable<EventAssignmentModel> eventAssignments, int eventId, IntegrationModel integration, Func<Exception, bool> error = null);

        /// <summary>
        /// An asynchronous method used to get a collection of AlarmManagementModels.EventAssignment records associated with the EventElement specified.
        /// </summary>
        /// <param name="eventId">An EventElement Id that is used to select related EventAssignment records.</param>
        /// <param name="error">The error handler.  Pass a method that has the same signature as the UXEvent.ExceptionHandler method.</param>
        /// <returns>A collection of EventAssignment objects related to the specified Event Element.</returns>
        Task<IEnumerable<EventAssignmentModel>> GetEventAssignmentsByEvent(int eventId, Func<Exception, bool> error = null);

        /// <summary>
        /// An asynchronous method used to add a collection of AlarmManagementModels.EventAssignment objects to the data store.
        /// </summary>
        /// <param name="eventAssignments">The enumerable collection of AlarmManagementModels.EventAssignment objects to add.</param>
        /// <param name="integration">The Integration Model associated with the specified event assignment objects</param>
        /// <param name="error">The error handler.  Pass a method that has the same signature as the UXEvent.ExceptionHandler method.</param>
        /// <returns>A enumerable of the AlarmManagementModels.EventAssignment objects present in the database, after the add.</returns>
        Task<IEnumerable<EventAssignmentModel>> AddEventAssignments(IEnumerable<EventAssignmentModel> eventAssignments, IntegrationModel integration, Func<Exception, bool> error = null);

        /// <summary>
        /// An asynchronous method used to save changes made to one or more AlarmManagementModels.EventAssignment records to the data store.
        /// </summary>
        /// <param name="eventAssignments">The enumerable collection of AlarmManagementModels.EventAssignment objects to persist to the data store.</param>
        /// <param name="error">The error handler.  Pass a method that has the same signature as the UXEvent.ExceptionHandler method.</param>
        /// <returns>Am enumerable of the AlarmManagementModels.EventAssignment objects present in the database, after the update.</returns>
        Task<IEnumerable<EventAssignmentModel>> UpdateEventAssignments(IEnumerable<EventAssignmentModel> eventAssignments, Func<Exception, bool> error = null);

        /// <summary>
        /// An asynchronous method used to remove an enumerable of AlarmManagementModels.EventAssignment objects from the data store.
        /// </summary>
        /// <param name="eventAssignmentIds">A list of ids of the AlarmManagementModels.EventAssignment to remove from the data store.</param>
        /// <param name="error">The error handler.  Pass a method that has the same signature as the UXEvent.ExceptionHandler method.</param>
        Task DeleteEventAssignments(IEnumerable<EventAssignmentModel> eventAssignmentIds, Func<Exception, bool> error = null);

        /// <summary>
        /// An asynchronous method used to retrieve an AlarmManagementModels.EventElement from the data store by id.
        /// </summary>
        /// <param name="eventElementId">The database id of the AlarmManagementModels.EventElement to be retrieved.</param>
        /// <returns>An AlarmManagementModels.EventElement that has the same id as the id parameter passed to the method or null if the id
        /// does not match one in the data store.</returns>
        Task<EventElementModel> GetEventElement(int eventElementId);

        /// <summary>
        /// An asynchronous method used to add an AlarmManagementModels.EventElement to the data store.
        /// </summary>
        /// <param name="eventElement">The AlarmManagementModels.EventElement to add to the data store.</param>
        /// <param name="error">The error handler.  Pass a method that has the same signature as the UXEvent.ExceptionHandler method.</param>
        /// <returns>The AlarmManagementModels.EventElement that was added to the data store by the method, including its id.</returns>
        Task<EventElementModel> AddEventElement(EventElementModel eventElement, Func<Exception, bool> error = null);

        /// <summary>
        /// An asynchronous method used to add an AlarmManagementModels.EventElement to the data store if it's not already present in the
        /// data store or save it if it is.
        /// </summary>
        /// 
        /// <remarks>Because the methods that add or update an AlarmManagementModels.EventElement to the data store call one another,
        /// there will be a maximum of one nesting as one method or the other will be called at most once by itself.  More commonly, the
        /// AlarmManagementModels.EventElement will not be nested.</remarks>
        /// 
        /// <param name="eventElement">The AlarmManagementModels.EventElement model to add or update in the data store.</param>
        /// <param name="error">The error handler.  Pass a method that has the same signature as the UXEvent.ExceptionHandler method.</param>
        /// <returns>An AlarmManagementModels.EventElement that contains the id and properties in the data store.</returns>
        Task<EventElementModel> SaveEventElement(EventElementModel eventElement, Func<Exception, bool> error = null);

        /// <summary>
        /// An asynchronous method used to update a AlarmManagementModels.EventElement in the data store.
        /// </summary>
        /// <param name="eventElement">The AlarmManagementModels.EventELement model to update in the data store.</param>
        /// <param name="error">The error handler.  Pass a method that has the same signature as the UXEvent.ExceptionHandler method.</param>
        /// <returns>The AlarmManagementModels.EventElement model containing the id and properties present in the data store.</returns>
        Task<EventElementModel> UpdateEventElement(EventElementModel eventElement, Func<Exception, bool> error = null);

        /// <summary>
        /// An asynchronous method to remove an AlarmManagementModels.EventElement from the data store.  This method also deletes any
        /// AlarmManagementModels.EventAssignment and AlarmManagementModels.EventElement records associated with this element.
        /// </summary>
        /// <param name="eventElementId">The database id associated with the AlarmManagementModels.EventElement to delete.</param>
        /// <param name="error">The error handler.  Pass a method that has the same signature as the UXEvent.ExceptionHandler method.</param>
        Task DeleteEventElement(int eventElementId, Func<Exception, bool> error = null);

        /// <summary>
        /// An asynchronous method used to get a collection of AlarmManagementModels.LocationWithEvent records associated with the organization specified.
        /// </summary>
        /// <param name="organizationId">An organization Id that is used to select related AlarmManagementModels.LocationWithEvent records.</param>
        /// <returns>A collection of AlarmManagementModels.LocationWithEvent objects related to the specified organization.</returns>
        Task<IEnumerable<LocationWithEventModel>> GetLocationWithEventsByOrganization(int organizationId);

        /// <summary>
        /// An asynchronous method to retrieve all AlarmManagementModels.EventLiteWithLocationLite objects from the data store.
        /// </summary>
        /// <returns>An enumerable of AlarmManagementModels.EventLiteWithLocationLite containing all the AlarmManagementModels.EventLiteWithLocationLite present in the data store.</returns>
        Task<IEnumerable<EventLiteWithLocationLiteModel>> GetEventLiteWithLocationsLite();        

        /// <summary>
        /// An asynchronous method used to retrieve an event from the data store based on the event database id specified.
        /// </summary>
        /// <param name="eventId">The database id of the event to retrieve.</param>
        /// <returns>An AlarmManagementModels.Event object containing the specified event or null if the event with that id does not exist.</returns>
        Task<EventModel> GetEvent(int eventId);

        /// <summary>
        /// An asynchronous method used to retrieve an EventLite from the data store based on the event database id specified.
        /// </summary>
        /// <param name="eventId">The database id of the event to retrieve.</param>
        /// <returns>An AlarmManagementModels.EventLite object containing the specified event or null if the event with that id does not exist.</returns>
        Task<EventLiteWithLocationLiteModel> GetEventLite(int eventId);

        /// <summary>
        /// An asynchronous method that adds an AlarmManagementModels.Event to the data store,
        /// then rebuilds dependencies on connect and establish tasks.
        /// </summary>
        /// <param name="event">The AlarmManagementModels.Event to add to the data store.</param>
        /// <param name="error">The error handler.  Pass a method that has the same signature as the UXEvent.ExceptionHandler method.</param>
        /// <returns>An AlarmManagementModels.Event containing the information as it was added to the data store.  The AlarmManagementModels.Event will contain a valid database id.</returns>
        Task<EventModel> RebuildIntegrationByAddEvent(EventModel @event, Func<Exception, bool> error = null);

        /// <summary>
        /// An asynchronous methods that updates an AlarmManagementModels.Event in the data store.
        /// </summary>
        /// <param name="event">The AlarmManagementModels.Event to update in the data store.</param>
        /// <param name="error">The error handler.  Pass a method that has the same signature as the UXEvent.ExceptionHandler method.</param>
        /// <returns>An AlarmManagementModels.Event containing the information as it was updated in the data store.  The AlarmManagementModels.Event will contain a valid database id.</returns>
        Task<EventModel> UpdateEvent(EventModel @event, Func<Exception, bool> error = null);

        /// <summary>
        /// An asynchronous method to remove an AlarmManagementModels.Event from the data store.  This method also deletes any AlarmManagementModels.EventAssignment and AlarmManagementModels.EventElement records associated with this element.
        /// </summary>
        /// <param name="eventId">The database id associated with the AlarmManagementModels.Event to delete.</param>
        /// <param name="error">The error handler.  Pass a method that has the same signature as the UXEvent.ExceptionHandler method.</param>
        Task DeleteEvent(int eventId, Func<Exception, bool> error = null);

        /// <summary>
        /// An asynchronous method that adds an AlarmManagementModels.EventKind to the data store.
        /// </summary>
        /// <param name="eventKind">The AlarmManagementModels.EventKind to add to the data store.</param>
        /// <param name="error">The error handler.  Pass a method that has the same signature as the UXEvent.ExceptionHandler method.</param>
        /// <returns>An AlarmManagementModels.EventKind containing the information as it was added to the data store.  The AlarmManagementModels.EventKind will contain a valid database id.</returns>
        Task<EventKindModel> AddEventKind(EventKindModel eventKind, Func<Exception, bool> error = null);

        /// <summary>
        /// An asynchronous method to remove an AlarmManagementModels.EventKind from the data store.  This method also deletes any AlarmManagementModels.Event that is associated with this EventKind.
        /// </summary>
        /// <param name="eventKindId">The database id associated with the AlarmManagementModels.EventKind to delete.</param>
        /// <param name="error">The error handler.  Pass a method that has the same signature as the UXEvent.ExceptionHandler method.</param>
        Task DeleteEventKind(Guid eventKindId, Func<Exception, bool> error = null);

        /// <summary>
        /// An asynchronous method used to retrieve all AlarmManagementModels.EventKind objects from the data store.
        /// </summary>
        /// <returns>An enumerable containing all the AlarmManagementModels.EventKind present in the data store.</returns>
        Task<IEnumerable<EventKindModel>> GetEventKinds();

        /// <summary>
        /// An asynchronous method used to retrieve an AlarmManagementModels.Integration from the data store by id.
        /// </summary>
        /// <param name="integrationId">The database id of the AlarmManagementModels.Integration to be retrieved.</param>
        /// <returns>An AlarmManagementModels.Integration that has the same id as the id parameter passed to the method or null if the id
        /// does not match one in the data store.</returns>
        Task<IntegrationModel> GetIntegration(int integrationId);

        /// <summary>
        /// An asynchronous method to retrieve integrations associated with a site.
        /// </summary>
        /// <param name="siteId">The site id.</param>
        /// <returns>A list of IntegrationModel objects associated with a site.</returns>
        Task<IEnumerable<IntegrationModel>> GetIntegrationsBySite(int siteId);

        /// <summary>
        /// An asynchronous method to retrieve integrations associated with an organization.
        /// </summary>
        /// <param name="siteId">The site id.</param>
        /// <param name="orgId">The organization id.</param>
        /// <returns>A list of IntegrationModel objects associated with an organization.</returns>
        Task<IEnumerable<IntegrationModel>> GetIntegrationsByOrganization(int siteId, int orgId);

        /// <summary>
        /// An asynchronous method to the lite versions of the integrations associated with the site.
        /// </summary>
        /// <param name="siteId">The site identifier.</param>
        /// <returns><see cref="IntegrationLiteWithModuleModel"/> collection.</returns>
        Task<IEnumerable<IntegrationLiteWithModuleModel>> GetIntegrationsWithModuleOnly(int siteId);

        /// <summary>
        /// An asynchronous method used to add an AlarmManagementModels.Integration to the data store.
        /// </summary>
        /// <param name="integration">The AlarmManagementModels.Integration to add to the data store.</param>
        /// <param name="error">The error handler.  Pass a method that has the same signature as the UXEvent.ExceptionHandler method.</param>
        /// <returns>The AlarmManagementModels.Integration that was added to the data store by the method, including its id.</returns>
        Task<IntegrationModel> AddIntegration(IntegrationModel integration, Func<Exception, bool> error = null);

        /// <summary>
        /// An asynchronous method that updates an existing actor integration to the latest template.
        /// </summary>
        /// <param name="integrationId">the integration to update.</param>
        Task UpdateIntegrationToLatestTemplate(int integrationId);

        /// <summary>
        /// An asynchronous method used to save changes made to an AlarmManagementModels.Integration to the data store.
        /// </summary>
        /// <param name="integration">The AlarmManagementModels.Integration to persist to the data store.</param>
        /// <param name="error">The error handler.  Pass a method that has the same signature as the UXEvent.ExceptionHandler method.</param>
        /// <returns>An AlarmManagementModels.Integration containing the database id and current property values as present in the data store.</returns>
        Task<IntegrationModel> UpdateIntegration(IntegrationModel integration, Func<Exception, bool> error = null);

        /// <summary>
        /// An asynchronous method used to export an Integration as an Integration Template.
        /// </summary>
        /// <param name="integrationId">The database id of the Integration to be converted into a template.</param>
        /// <param name="exportAs">Flag that indicates whether this is an as copy export or an as update export.</param>
        /// <param name="integrationName">The name for the exported integration template.</param>
        /// <returns>An Integration Template.</returns>
        Task<ExportedIntegrationTemplateDataContract> ExportIntegrationTemplate(int integrationId, bool exportAs, string integrationName);

        /// <summary>
        /// An asynchronous method used to export an Integration as an Integration Template.
        /// </summary>
        /// <param name="integrationId">The database id of the Integration to be converted into a template.</param>
        /// <param name="exportAs">Flag that indicates whether this is an as copy export or an as update export.</param>
        /// <param name="integrationName">The name for the exported integration template.</param>
        /// <param name="error">The error handler.  Pass a method that has the same signature as the UXEvent.ExceptionHandler method.</param>
        /// <returns>An Integration Template.</returns>
        Task<ExportedIntegrationTemplateDataContract> ExportIntegrationTemplate(int integrationId,
            bool exportAs,
            string integrationName, 
            Func<Exception, bool> error);

        /// <summary>
        /// An asynchronous method to import an Integration Template represented as an XElement and convert it into an Integration in the database.
        /// </summary>
        /// <param name="xElement">The row of XML from the xml file that represents the Integration Template to import.</param>
        Task ImportIntegrationTemplate(XElement xElement);

        /// <summary>
        /// An asynchronous method to import an Integration Template represented as an XElement and convert it into an Integration in the database.
        /// </summary>
        /// <param name="xElement">The row of XML from the xml file that represents the Integration Template to import.</param>
        /// <param name="error">An action method to execute on error.</param>
        Task ImportIntegrationTemplate(XElement xElement, Func<Exception, bool> error);

        /// <summary>
        /// An asynchronous method to get all licensed integration kinds.
        /// </summary>
        /// <returns>A <see cref="IEnumerable{IntegrationKindDataContract}"/></returns>
        Task<List<IntegrationKindDataContract>> GetLicensedIntegrationKinds();

        /// <summary>
        /// An asynchronous method to get all licensed integration kinds with list of names.
        /// </summary>
        /// <returns>A <see cref="IEnumerable{IntegrationKindExtendedDataContract}"/></returns>
        Task<List<IntegrationKindExtendedDataContract>> GetLicensedIntegrationKindsExtended();

        /// <summary>
        /// An asynchronous method to get if AlarmManagementModels.LicensedForCustomConnectDesigner
        /// </summary>
        /// <returns>bool if licensed or not.</returns>
        Task<bool> LicensedForCustomConnectDesigner();

        /// <summary>
        /// An asynchronous method to reset an Actor Integration back to the template defaults.
        /// </summary>
        /// <param name="integration">An Actor Integration containing the database id and other identifying information for the Integration to be reset.</param>
        /// <param name="error">The error handler.  Pass a method that has the same signature as the UXEvent.ExceptionHandler method.</param>
        /// <returns>The Integration (minus the reset properties).</returns>
        Task<IntegrationModel> ResetIntegration(IntegrationModel integration, Func<Exception, bool> error = null);

        /// <summary>
        /// An asynchronous method to delete an Integration.
        /// </summary>
        /// <param name="integrationId">An Integration containing the database id and other identifying information for the Integration to be deleted.</param>
        /// <param name="error">The error handler.  Pass a method that has the same signature as the UXEvent.ExceptionHandler method.</param>
        /// <returns>The Integration (minus the deleted properties).</returns>
        Task DeleteIntegration(int integrationId, Func<Exception, bool> error);

        /// <summary>
        /// An asynchronous method to perform build
        /// </summary>
        /// <param name="organizationIds">Organizations that have location conditions set.</param>
        /// <param name="integrationId">integration to build.</param>
        /// <param name="error">The error handler.  Pass a method that has the same signature as the UXEvent.ExceptionHandler method.</param>
        Task BuildIntegration(IEnumerable<int> organizationIds, int integrationId, Func<Exception, bool> error = null);

        /// <summary>
        /// An asynchronous method used perform tear down
        /// </summary>
        /// <param name="organizationIds">Organizations that have location conditions set.</param>
        /// <param name="integrationId">integration to tear down.</param>
        /// <param name="error">The error handler.  Pass a method that has the same signature as the UXEvent.ExceptionHandler method.</param>
        Task TearDownIntegration(IEnumerable<int> organizationIds, int integrationId, Func<Exception, bool> error);

        /// <summary>
        /// Gets a collection of locations with their conditions.
        /// </summary>
        /// <returns>A collection of locations with the  condition associated with it.</returns>
        Task<Tuple<IEnumerable<LocationWithConditionModel>, bool>> GetLocationsWithCondition(int integrationId);

        /// <summary>
        /// Gets a collection of locations with their conditions for the given organization id.
        /// </summary>
        /// <param name="integrationId">Identifier of the integration.</param>
        /// <param name="organizationId">Identifier of the organization.</param>
        /// <returns>A collection of locations with the  condition associated with it for the given organization id.</returns>
        Task<IEnumerable<LocationWithConditionModel>> GetLocationsWithConditionByOrganization(int integrationId, int organizationId);

        /// <summary>
        /// Rebuilds the integration by updating their location conditions.
        /// </summary>
        /// <param name="locationConditions">The location conditions.</param>
        /// <param name="integrationId">Identifier of the integration.</param>
        /// <param name="error">The error handler.  Pass a method that has the same signature as the UXEvent.ExceptionHandler method.</param>
        Task RebuildIntegrationByUpdateLocationConditions(IEnumerable<LocationConditionModel> locationConditions, int integrationId, Func<Exception, bool> error = null);

        /// <summary>
        /// Rebuilds an integration.
        /// </summary>
        /// <param name="integrationId">a integration to rebuild.</param>
        /// <param name="error">The error handler.  Pass a method that has the same signature as the UXEvent.ExceptionHandler method.</param>
        Task RebuildIntegration(int integrationId, Func<Exception, bool> error = null);

        /// <summary>
        /// Validates an integration.
        /// </summary>
        /// <param name="integrationId">integration id</param>
        /// <returns>The validation result.</returns>
        Task<bool> ValidateIntegration(int integrationId);

        /// <summary>
        /// Gets the organization ids that has no locations with conditions
        /// </summary>
        /// <param name="integrationId">integration id</param>
        /// <returns>collection of organization ids that have no locations with conditions</returns>
        Task<IEnumerable<int>> GetOrganizationsWithEmptyLocationConditions(int integrationId);

        /// <summary>
        /// Gets the organization ids associated with an integration.
        /// </summary>
        /// <param name="integrationId">integration id</param>
        /// <returns>collection of organization ids</returns>
        Task<IEnumerable<int>> GetOrganizationIdsByIntegration(int integrationId);

        /// <summary>
        /// An asynchronous method used to retrieve an AlarmManagementModels.IntegrationTemplate from the data store by id.
        /// </summary>
        /// <param name="integrationTemplateId">The database id of the AlarmManagementModels.IntegrationTemplate to be retrieved.</param>
        /// <returns>An AlarmManagementModels.IntegrationTemplate that has the same id as the id parameter passed to the method.</returns>
        Task<IntegrationTemplateModel> GetIntegrationTemplate(Guid integrationTemplateId);

        /// <summary>
        /// An asynchronous method to retrieve licensed templates associated with an IntegrationKindModel.
        /// </summary>
        /// <param name="integration">The associated IntegrationKindModel.</param>
        /// <returns>IEnumerable<IntegrationTemplateModel/> collection.</returns>
        Task<IEnumerable<IntegrationTemplateModel>> GetLicensedTemplatesByIntegrationKind(IntegrationKindModel integration);

        /// <summary>
        /// Asynchronously gets the non used modules by integration kind.
        /// </summary>
        /// <param name="integrationKind">The integration kind.</param>
        /// <param name="site">The site.</param>
        Task<IEnumerable<ModuleModel>> GetNonUsedModulesByIntegrationKind(IntegrationKindModel integrationKind, SiteModel site);

        /// <summary>
        /// Asynchronously gets the non used modules by integration template.
        /// </summary>
        /// <param name="template">The template.</param>
        /// <param name="site">The site.</param>
        Task<IEnumerable<ModuleModel>> GetNonUsedModulesByIntegrationTemplate(IntegrationTemplateModel template, SiteModel site);

        /// <summary>
        /// An asynchronous method used to get a list of events associated with an integration.
        /// </summary>
        /// <param name="integrationId">An integration Id that is used to select related Event records.</param>
        /// <returns>A collection of Event objects related to the specified integration.</returns>
        Task<IEnumerable<EventModel>> GetEventsByIntegration(int integrationId);

        /// <summary>
        /// An asynchronous method used to get a list of events associated with a site.
        /// </summary>
        /// <param name="siteId">A site Id that is used to select related Event records.</param>
        /// <returns>A collection of Event objects related to the specified site.</returns>
        Task<IEnumerable<EventLiteModel>> GetEventsBySite(int siteId);

        /// <summary>
        /// An asynchronous method to rebuild a Nurse Call integration.
        /// </summary>
        /// <param name="integrationId">The id of the Nurse Call integration to rebuild.</param>
        Task RebuildNurseCallIntegration(int integrationId);

        /// <summary>
        /// An asynchronous method to rebuild a Nurse Call integration by updating locations.
        /// </summary>
        /// <param name="integrationId">The id of the Nurse Call integration to rebuild.</param>
        /// <param name="organizationId">The organization id</param>
        Task RebuildNurseCallIntegrationByUpdateLocations(int integrationId, int organizationId);

        /// <summary>
        /// An asynchronous method to rebuild a Nurse Call integration by updating event assignments.
        /// </summary>
        /// <param name="integrationId">The id of the Nurse Call integration to rebuild.</param>
        Task RebuildNurseCallIntegrationByUpdateEventAssignments(int integrationId);

        /// <summary>
        /// Adds the department to nurse call integration.
        /// </summary>
        /// <param name="departmentId">The department identifier.</param>
        /// <param name="integrationId">The integration identifier.</param>
        /// <param name="remoteId">The remote identifier.</param>
        /// <param name="error">The error handler.  Pass a method that has the same signature as the UXEvent.ExceptionHandler method.</param>
        Task AddDepartmentToNurseCallIntegration(int departmentId, int integrationId, string remoteId, Func<Exception, bool> error = null);

        /// <summary>
        /// Removes the department from nurse call integration.
        /// </summary>
        /// <param name="departmentId">The department identifier.</param>
        /// <param name="integrationId">The integration identifier.</param>
        /// <param name="mapId">The department mapping identifier.</param>
        Task RemoveDepartmentFromNurseCallIntegration(int departmentId, int integrationId, int mapId);

        /// <summary>
        /// Asynchronously gets a single catch net procedure.
        /// </summary>
        /// <param name="id">The id.</param>
        Task<CatchNetProcedureModel> GetCatchNetProcedure(int id);

        /// <summary>
        /// Asynchronously gets a set of catch net procedures.
        /// </summary>
        /// <param name="ids">The ids.</param>
        Task<IEnumerable<CatchNetProcedureModel>> GetCatchNetProcedures(IEnumerable<int> ids);

        /// <summary>
        /// Asynchronously gets the catch net procedures by event.
        /// </summary>
        /// <param name="eventId">The event id.</param>
        Task<IEnumerable<CatchNetProcedureModel>> GetCatchNetProceduresByEvent(int eventId);

        /// <summary>
        /// Asynchronously gets the catch net procedures by organization.
        /// </summary>
        /// <param name="orgId">The org id.</param>
        Task<IEnumerable<CatchNetProcedureModel>> GetCatchNetProceduresByOrganization(int orgId);

            /// <summary>
            /// Asynchronously adds a catch net procedure.
            /// </summary>
            /// <param name="catchNetProcedure">The catch net procedure.</param>
            /// <param name="error">The error handler.  Pass a method that has the same signature as the UXEvent.ExceptionHandler method.</param>
            Task<CatchNetProcedureModel> AddCatchNetProcedure(CatchNetProcedureModel catchNetProcedure, Func<Exception, bool> error = null);

        /// <summary>
        /// Asynchronously deletes a catch net procedure.
        /// </summary>
        /// <param name="catchNetProcedureId">The catch net procedure id.</param>
        /// <param name="error">The error handler.  Pass a method that has the same signature as the UXEvent.ExceptionHandler method.</param>
        Task DeleteCatchNetProcedure(int catchNetProcedureId, Func<Exception, bool> error = null);

        /// <summary>
        /// Deletes all catch net procedures for an organization.
        /// </summary>
        /// <param name="orgId">The organization id.</param>
        /// <param name="error">The error handler.  Pass a method that has the same signature as the UXEvent.ExceptionHandler method.</param>
        Task DeleteCatchNetProceduresForOrganization(int orgId, Func<Exception, bool> error = null);

        /// <summary>
        /// Asynchronously updates a catch net procedure.
        /// </summary>
        /// <param name="catchNetProcedure">The catchnet procedure.</param>
        /// <param name="error">The error handler.  Pass a method that has the same signature as the UXEvent.ExceptionHandler method.</param>
        Task<CatchNetProcedureModel> UpdateCatchNetProcedure(CatchNetProcedureModel catchNetProcedure, Func<Exception, bool> error = null);

        /// <summary>
        /// Asynchronously add or updates a collection of catch net procedures.
        /// </summary>
        /// <param name="catchNetProcedures">The collection of catchnet procedure.</param>
        /// <param name="error">The error handler.  Pass a method that has the same signature as the UXEvent.ExceptionHandler method.</param>
        /// <returns>The catch net procedures as present in the data store.</returns>
        Task<IEnumerable<CatchNetProcedureModel>> AddOrUpdateCatchNetProcedures(IEnumerable<CatchNetProcedureModel> catchNetProcedures, Func<Exception, bool> error = null);

        /// <summary>
        /// Copies catchnet procedures from one organization to another based on organization ids.
        /// </summary>
        /// <param name="integrationId">The catchnet integration id.</param>
        /// <param name="orgIdFrom">The source organization id.</param>
        /// <param name="orgIdTo">The target organization id.</param>
        /// <returns>The results of the copy.</returns>
        Task<IEnumerable<CopyCatchNetProceduresResultModel>> CopyIntegrationCatchNetProceduresForOrganization(int integrationId, int orgIdFrom, int orgIdTo);

        /// <summary>
        /// Gets the module types mapped to a specified integration types.
        /// </summary>
        /// <param name="error">The error handler.  Pass a method that has the same signature as the UXEvent.ExceptionHandler method.</param>
        Task<IEnumerable<IntegrationModuleMappingModel>> GetIntegrationModuleMappings(Func<Exception, bool> error = null);

        /// <summary>
        /// Asynchronously gets the current organization id for the specified location.
        /// </summary>
        /// <param name="locationId">The location identifier.</param>
        /// <returns>The organization id.</returns>
        Task<int> GetCurrentOrganizationIdForLocation(int locationId);

        /// <summary>
        /// A method used to check for well-known exceptions and translate them into friendly exception models
        /// Any exception that does not match a well-known exception retains the original exception.
        /// </summary>
        /// <param name="exception">The exception to convert into a friendlier exception object.</param>
        /// <returns>A friendlier exception object or the original exception if no well-known exceptions can be matched.</returns>
        FacadeExceptionInformation CheckForKnownExceptions(Exception exception);

        /// <summary>
        /// An asynchronous method to get event managers for cardiomax.
        /// </summary>
        /// <returns>An event manager card list.</returns>
        Task<IEnumerable<CardiomaxCardModel>> GetEventManagers();

        /// <summary>
        /// An asynchronous method to get Image Presentation Servers
        /// </summary>
        /// <returns>A collection of image presentation servers.</returns>
        Task<IEnumerable<ImagePresentationServerModel>> GetImagePresentationServers();

        /// <summary>
        /// Updates the driver settings.
        /// </summary>
        /// <param name="driver">Driver model.</param>
        /// <param name="error">The error handler.  Pass a method that has the same signature as the UXEvent.ExceptionHandler method.</param>
        Task<DriverModel> UpdateDriverSettings(DriverModel driver, Func<Exception, bool> error = null);

        /// <summary>
        /// An asynchronous method to get hidden locations.
        /// </summary>
        /// <returns>A collection of locations ids that are not visible.</returns>
        Task<IEnumerable<int>> GetHiddenLocations();

        /// <summary>
        /// An asynchronous method to get hidden locations based on organization
        /// </summary>
        /// <param name="organizationId">The organization Id</param>
        /// <returns>A collection of location ids that are not visible.</returns>
        Task<IEnumerable<int>> GetHiddenLocationsByOrganization(int organizationId);

        /// <summary>
        /// Edits visibility of locations for a given assignment area.
        /// </summary>
        /// <param name="assignmentAreaId">The asignment area id.</param>
        /// <param name="addedLocationIds">A collection of location ids to be added to the hidden list (not visible).</param>
        /// <param name="deletedLocationIds">A collection of location ids to be removed to the hidden list (visible).</param>
        Task UpdateHiddenLocations(int assignmentAreaId, IEnumerable<int> addedLocationIds, IEnumerable<int> deletedLocationIds);

        /// <summary>
        /// An asynchronous method to check if provided organization is configured to use old call integration or not
        /// </summary>
        /// <param name="organizationId">The organization Id</param>
        /// <returns>True if the organization uses the old call integration; otherwise false.</returns>
        Task<bool> DoesOrganizationUseOldIntegration(int organizationId);
    }
}
