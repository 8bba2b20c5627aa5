/*
 * Wraps an asynchronous Begin/End alarm-management service client in Task-returning methods for
 * the presentation layer. Each method hands the inherited FromAsync two delegates. The begin
 * delegate converts presentation models into service contracts and starts the Begin call with a
 * null async state. The end delegate completes the End call and converts the reply back into
 * models. Many methods also forward an optional error callback to FromAsync, while the others use
 * its two-argument form; the class keeps no state beyond a timeout constant passed to the base
 * constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Xml.Linq;
using Ascom.Unite.Presentation.Facades.Converters;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Presentation.Facades
{
    /// <summary>
    /// Implements IAlarmManagementFacade on top of FacadeWeb for IAlarmManagementServiceAsync. Most
    /// members are virtual, so a subclass can override calls one at a time.
    /// RebuildNurseCallIntegrationByUpdateLocations, GetIntegrationModuleMappings,
    /// GetCurrentOrganizationIdForLocation and DoesOrganizationUseOldIntegration are not virtual.
    /// </summary>
    public class AlarmManagementFacadeWeb : FacadeWeb<IAlarmManagementServiceAsync>, IAlarmManagementFacade
    {
        /// <summary>
        /// Passed to the base constructor as its timeout argument; the name gives the unit as
        /// minutes, so the value 3 means three minutes.
        /// </summary>
        private const int TimeoutInMinutes = 3;

        /// <summary>
        /// Gives the base a relative service path plus the timeout. No other setup happens here,
        /// since the class holds no fields of its own.
        /// </summary>
        public AlarmManagementFacadeWeb()
            : base(new Uri("Services/AlarmManagementServiceHost.svc", UriKind.Relative), TimeoutInMinutes)
        {
        }

        #region EventAssignment

        /// <summary>
        /// Sends the converted assignments, the event id and the integration converted with
        /// ConvertAlarmManagement in a single call, then maps the reply back to models. Both Select
        /// calls are lazy, so each item is converted when its sequence is enumerated, not when this
        /// method runs.
        /// </summary>
        public virtual Task<IEnumerable<EventAssignmentModel>> SaveEventAssignments(IEnumerable<EventAssignmentModel> eventAssignments, int eventId, IntegrationModel integration, Func<Exception, bool> error = null)
        {
            return FromAsync(
                (client, callback) => client.BeginSaveEventAssignments(eventAssignments.Select(i => EventAssignmentConverter.Convert(i)),
                                                                       eventId, IntegrationConverter.ConvertAlarmManagement(integration), callback, null),
                (client, asyncResult) => client.EndSaveEventAssignments(asyncResult).Select(i => EventAssignmentConverter.Convert(i)),
                error);
        }

        /// <summary>
        /// Fetches one event's assignments. The reply is converted lazily, so enumerating the
        /// returned sequence twice converts every item twice.
        /// </summary>
        public virtual Task<IEnumerable<EventAssignmentModel>> GetEventAssignmentsByEvent(int eventId, Func<Exception, bool> error = null)
        {
            return FromAsync(
                (client, callback) => client.BeginGetEventAssignmentsByEvent(eventId, callback, null),
                (client, asyncResult) => client.EndGetEventAssignmentsByEvent(asyncResult).Select(i => EventAssignmentConverter.Convert(i)),
                error);
        }

        /// <summary>
        /// Issues exactly the same service call and conversion as GetEventAssignmentsByEvent, so
        /// the two return equal results for the same eventId.
        /// </summary>
        public virtual Task<IEnumerable<EventAssignmentModel>> GetEventAssignments(int eventId, Func<Exception, bool> error = null)
        {
            return FromAsync(
                (client, callback) => client.BeginGetEventAssignmentsByEvent(eventId, callback, null),
                (client, asyncResult) => client.EndGetEventAssignmentsByEvent(asyncResult).Select(i => EventAssignmentConverter.Convert(i)),
                error);
        }

        /// <summary>
        /// Unlike SaveEventAssignments, no event id is sent; only the converted assignments and the
        /// converted integration go to the service.
        /// </summary>
        public virtual Task<IEnumerable<EventAssignmentModel>> AddEventAssignments(IEnumerable<EventAssignmentModel> eventAssignments, IntegrationModel integration, Func<Exception, bool> error = null)
        {
            return FromAsync(
                (client, callback) => client.BeginAddEventAssignments(eventAssignments.Select(i => EventAssignmentConverter.Convert(i)),
                                                                      IntegrationConverter.ConvertAlarmManagement(integration), callback, null),
                (client, asyncResult) => client.EndAddEventAssignments(asyncResult).Select(i => EventAssignmentConverter.Convert(i)),
                error);
        }

        /// <summary>
        /// Sends only the converted assignments, without an integration or event id, and returns
        /// the service's reply as models.
        /// </summary>
        public virtual Task<IEnumerable<EventAssignmentModel>> UpdateEventAssignments(IEnumerable<EventAssignmentModel> eventAssignments, Func<Exception, bool> error = null)
        {
            return FromAsync(
                (client, callback) => client.BeginUpdateEventAssignments(eventAssignments.Select(i => EventAssignmentConverter.Convert(i)), callback, null),
                (client, asyncResult) => client.EndUpdateEventAssignments(asyncResult).Select(i => EventAssignmentConverter.Convert(i)),
                error);
        }

        /// <summary>
        /// The end delegate only completes the call; no value reaches the caller, so the Task just
        /// signals success or failure.
        /// </summary>
        public virtual Task DeleteEventAssignments(IEnumerable<EventAssignmentModel> eventAssignments, Func<Exception, bool> error = null)
        {
            return FromAsync(
                (client, callback) => client.BeginDeleteEventAssignments(eventAssignments.Select(i => EventAssignmentConverter.Convert(i)),
                                                                         callback, null),
                (client, asyncResult) => client.EndDeleteEventAssignments(asyncResult),
                error);
        }

        #endregion

        #region EventElement

        /// <summary>
        /// No error callback is accepted, so FromAsync's two-argument form is used. The single
        /// reply is converted with EventElementConverter.Convert.
        /// </summary>
        public virtual Task<EventElementModel> GetEventElement(int eventElementId)
        {
            return FromAsync(
                (client, callback) => client.BeginGetEventElement(eventElementId, callback, null),
                (client, asyncResult) => EventElementConverter.Convert(client.EndGetEventElement(asyncResult)));
        }

        /// <summary>
        /// Requests go out through ConvertAlarmManagement and replies come back through Convert,
        /// which are the two directions of EventElementConverter used throughout this class.
        /// </summary>
        public virtual Task<EventElementModel> AddEventElement(EventElementModel eventElement, Func<Exception, bool> error = null)
        {
            return FromAsync(
                (client, callback) => client.BeginAddEventElement(EventElementConverter.ConvertAlarmManagement(eventElement), callback, null),
                (client, asyncResult) => EventElementConverter.Convert(client.EndAddEventElement(asyncResult)),
                error);
        }

        /// <summary>
        /// Makes the same call that SaveEventElement makes on its update branch.
        /// </summary>
        public virtual Task<EventElementModel> UpdateEventElement(EventElementModel eventElement, Func<Exception, bool> error = null)
        {
            return FromAsync(
                (client, callback) => client.BeginUpdateEventElement(EventElementConverter.ConvertAlarmManagement(eventElement), callback, null),
                (client, asyncResult) => EventElementConverter.Convert(client.EndUpdateEventElement(asyncResult)), error);
        }

        public virtual Task<EventElementModel> SaveEventElement(EventElementModel eventElement, Func<Exception, bool> error = null)
        {
            // An Id of 0 selects the add path. For example, Id 0 leads to BeginAddEventElement,
            // while Id 17 falls through to BeginUpdateEventElement. A null eventElement throws
            // here, before any service call starts.
            if (eventElement.Id == 0)
            {
                return FromAsync(
                    (client, callback) => client.BeginAddEventElement(EventElementConverter.ConvertAlarmManagement(eventElement), callback, null),
                    (client, asyncResult) => EventElementConverter.Convert(client.EndAddEventElement(asyncResult)), error);
            }

            // Any non-zero Id, negative values included, takes the update path.
            return FromAsync(
                (client, callback) => client.BeginUpdateEventElement(EventElementConverter.ConvertAlarmManagement(eventElement), callback, null),
                (client, asyncResult) => EventElementConverter.Convert(client.EndUpdateEventElement(asyncResult)), error);
        }

        /// <summary>
        /// Deletes by id alone, so no model conversion is needed in either direction.
        /// </summary>
        public virtual Task DeleteEventElement(int eventElementId, Func<Exception, bool> error = null)
        {
            return FromAsync(
                (client, callback) => client.BeginDeleteEventElement(eventElementId, callback, null),
                (client, asyncResult) => client.EndDeleteEventElement(asyncResult), error);
        }

        #endregion

        #region Locations

        /// <summary>
        /// Returns one organization's locations with their events, converting each reply item with
        /// LocationWithEventConverter.
        /// </summary>
        public virtual Task<IEnumerable<LocationWithEventModel>> GetLocationWithEventsByOrganization(int organizationId)
        {
            return FromAsync(
                (client, callback) => client.BeginGetLocationWithEventsByOrganization(organizationId, callback, null),
                (client, asyncResult) => client.EndGetLocationWithEventsByOrganization(asyncResult).Select(item => LocationWithEventConverter.Convert(item)));
        }

        /// <summary>
        /// Takes no arguments and fetches the whole lite list. It uses the same converter as
        /// GetEventLite, so both yield EventLiteWithLocationLiteModel.
        /// </summary>
        public virtual Task<IEnumerable<EventLiteWithLocationLiteModel>> GetEventLiteWithLocationsLite()
        {
            return FromAsync(
                (client, callback) => client.BeginGetEventLiteWithLocationsLite(callback, null),
                (client, asyncResult) => client.EndGetEventLiteWithLocationsLite(asyncResult).Select(item => EventLiteWithLocationLiteConverter.Convert(item)));
        }

        #endregion

        #region Event

        /// <summary>
        /// Returns the full EventModel, unlike GetEventLite, which returns the lite model with
        /// location data.
        /// </summary>
        public virtual Task<EventModel> GetEvent(int eventId)
        {
            return FromAsync(
                (client, callback) => client.BeginGetEvent(eventId, callback, null),
                (client, asyncResult) => EventConverter.Convert(client.EndGetEvent(asyncResult)));
        }

        /// <summary>
        /// Converts the single lite reply with the converter used for the list in
        /// GetEventLiteWithLocationsLite.
        /// </summary>
        public virtual Task<EventLiteWithLocationLiteModel> GetEventLite(int eventId)
        {
            return FromAsync(
                (client, callback) => client.BeginGetEventLite(eventId, callback, null),
                (client, asyncResult) => EventLiteWithLocationLiteConverter.Convert(client.EndGetEventLite(asyncResult)));
        }

        /// <summary>
        /// Sends the converted event to BeginRebuildIntegrationByAddEvent and returns the event as
        /// the service hands it back. Adding an event therefore goes through this rebuild call.
        /// </summary>
        public virtual Task<EventModel> RebuildIntegrationByAddEvent(EventModel @event, Func<Exception, bool> error = null)
        {
            return FromAsync(
                (client, callback) => client.BeginRebuildIntegrationByAddEvent(EventConverter.ConvertAlarmManagement(@event), callback, null),
                (client, asyncResult) => EventConverter.Convert(client.EndRebuildIntegrationByAddEvent(asyncResult)), error);
        }

        /// <summary>
        /// Converts the event with ConvertAlarmManagement on the way out and with Convert on the
        /// way back.
        /// </summary>
        public virtual Task<EventModel> UpdateEvent(EventModel @event, Func<Exception, bool> error = null)
        {
            return FromAsync(
                (client, callback) => client.BeginUpdateEvent(EventConverter.ConvertAlarmManagement(@event), callback, null),
                (client, asyncResult) => EventConverter.Convert(client.EndUpdateEvent(asyncResult)), error);
        }

        /// <summary>
        /// Deletes by int id; the Task carries no result.
        /// </summary>
        public virtual Task DeleteEvent(int eventId, Func<Exception, bool> error = null)
        {
            return FromAsync(
                (client, callback) => client.BeginDeleteEvent(eventId, callback, null),
                (client, asyncResult) => client.EndDeleteEvent(asyncResult), error);
        }

        #endregion

        #region EventKind

        /// <summary>
        /// Converts the kind both ways with EventKindConverter and forwards the optional error
        /// callback.
        /// </summary>
        public virtual Task<EventKindModel> AddEventKind(EventKindModel eventKind, Func<Exception, bool> error = null)
        {
            return FromAsync(
                (client, callback) => client.BeginAddEventKind(EventKindConverter.ConvertAlarmManagement(eventKind), callback, null),
                (client, asyncResult) => EventKindConverter.Convert(client.EndAddEventKind(asyncResult)),
                error);
        }

        /// <summary>
        /// Event kinds are keyed by Guid, whereas events and integrations in this class use int
        /// ids.
        /// </summary>
        public virtual Task DeleteEventKind(Guid eventKindId, Func<Exception, bool> error = null)
        {
            return FromAsync(
                (client, callback) => client.BeginDeleteEventKind(eventKindId, callback, null),
                (client, asyncResult) => client.EndDeleteEventKind(asyncResult), error);
        }

        /// <summary>
        /// Takes no filter and converts each returned kind lazily.
        /// </summary>
        public virtual Task<IEnumerable<EventKindModel>> GetEventKinds()
        {
            return FromAsync(
                (client, callback) => client.BeginGetEventKinds(callback, null),
                (client, asyncResult) => client.EndGetEventKinds(asyncResult).Select(item => EventKindConverter.Convert(item)));
        }

        #endregion

        #region Integration

        /// <summary>
        /// Fetches one integration by id. There is no error callback, so FromAsync's two-argument
        /// form handles it.
        /// </summary>
        public virtual Task<IntegrationModel> GetIntegration(int integrationId)
        {
            return FromAsync(
                (client, callback) => client.BeginGetIntegration(integrationId, callback, null),
                (client, asyncResult) => IntegrationConverter.Convert(client.EndGetIntegration(asyncResult)));
        }

        /// <summary>
        /// Returns the integrations of one site, each converted with IntegrationConverter.Convert.
        /// </summary>
        public virtual Task<IEnumerable<IntegrationModel>> GetIntegrationsBySite(int siteId)
        {
            return FromAsync(
                (client, callback) => client.BeginGetIntegrationsBySite(siteId, callback, null),
                (client, asyncResult) => client.EndGetIntegrationsBySite(asyncResult).Select(item => IntegrationConverter.Convert(item)));
        }

        /// <summary>
        /// The first argument is sent as the site id and the second as the organization id, in that
        /// order, despite the parameter names.
        /// </summary>
        public virtual Task<IEnumerable<IntegrationModel>> GetIntegrationsByOrganization(int siteId, int orgId)
        {
            return FromAsync(
                (client, callback) => client.BeginGetIntegrationsByOrganization(siteId, orgId, callback, null),
                (client, asyncResult) => client.EndGetIntegrationsByOrganization(asyncResult).Select(item => IntegrationConverter.Convert(item)));
        }

        /// <summary>
        /// IntegrationConverter.Convert is chosen by overload here. The reply item type makes it
        /// build IntegrationLiteWithModuleModel instead of IntegrationModel.
        /// </summary>
        public virtual Task<IEnumerable<IntegrationLiteWithModuleModel>> GetIntegrationsWithModuleOnly(int siteId)
        {
            return FromAsync(
                (client, callback) => client.BeginGetIntegrationsWithModuleOnly(siteId, callback, null),
                (client, asyncResult) => client.EndGetIntegrationsWithModuleOnly(asyncResult).Select(item => IntegrationConverter.Convert(item)));
        }

        /// <summary>
        /// Converts outbound with ConvertAlarmManagement and returns the stored integration
        /// converted back to a model.
        /// </summary>
        public virtual Task<IntegrationModel> AddIntegration(IntegrationModel integration, Func<Exception, bool> error = null)
        {
            return FromAsync(
                (client, callback) => client.BeginAddIntegration(IntegrationConverter.ConvertAlarmManagement(integration), callback, null),
                (client, asyncResult) => IntegrationConverter.Convert(client.EndAddIntegration(asyncResult)), error);
        }

        /// <summary>
        /// Sends only the id and accepts no error callback; the Task just signals completion.
        /// </summary>
        public virtual Task UpdateIntegrationToLatestTemplate(int integrationId)
        {
            return FromAsync(
                (client, callback) => client.BeginUpdateIntegrationToLatestTemplate(integrationId, callback, null),
                (client, asyncResult) => client.EndUpdateIntegrationToLatestTemplate(asyncResult));
        }

        /// <summary>
        /// Follows the same conversion pair as AddIntegration, but calls the update operation.
        /// </summary>
        public virtual Task<IntegrationModel> UpdateIntegration(IntegrationModel integration, Func<Exception, bool> error = null)
        {
            return FromAsync(
                (client, callback) => client.BeginUpdateIntegration(IntegrationConverter.ConvertAlarmManagement(integration), callback, null),
                (client, asyncResult) => IntegrationConverter.Convert(client.EndUpdateIntegration(asyncResult)), error);
        }

        /// <summary>
        /// This overload and the next differ only in whether an error callback reaches FromAsync.
        /// The reply stays an ExportedIntegrationTemplateDataContract and is not converted to a
        /// model.
        /// </summary>
        public virtual Task<ExportedIntegrationTemplateDataContract> ExportIntegrationTemplate(int integrationId, bool exportAs, string integrationName)
        {
            return FromAsync(
                (client, callback) => client.BeginExportIntegrationTemplate(integrationId, exportAs, integrationName, callback, null),
                (client, asyncResult) => client.EndExportIntegrationTemplate(asyncResult));
        }

        /// <summary>
        /// The error parameter has no default, which keeps this overload distinct from the one
        /// above.
        /// </summary>
        public virtual Task<ExportedIntegrationTemplateDataContract> ExportIntegrationTemplate(int integrationId, bool exportAs, string integrationName, Func<Exception, bool> error)
        {
            return FromAsync(
                (client, callback) => client.BeginExportIntegrationTemplate(integrationId, exportAs, integrationName, callback, null),
                (client, asyncResult) => client.EndExportIntegrationTemplate(asyncResult), error);
        }

        /// <summary>
        /// The XElement is handed to the service as is, without any conversion.
        /// </summary>
        public virtual Task ImportIntegrationTemplate(XElement xelement)
        {
            return FromAsync(
                (client, callback) => client.BeginImportIntegrationTemplate(xelement, callback, null),
                (client, asyncResult) => client.EndImportIntegrationTemplate(asyncResult));
        }

        /// <summary>
        /// Same as the overload above, with the error callback forwarded to FromAsync.
        /// </summary>
        public virtual Task ImportIntegrationTemplate(XElement xelement, Func<Exception, bool> error)
        {
            return FromAsync(
                (client, callback) => client.BeginImportIntegrationTemplate(xelement, callback, null),
                (client, asyncResult) => client.EndImportIntegrationTemplate(asyncResult), error);
        }

        /// <summary>
        /// Returns the service's contract list directly, without model conversion.
        /// </summary>
        public virtual Task<List<IntegrationKindDataContract>> GetLicensedIntegrationKinds()
        {
            return FromAsync(
                (client, callback) => client.BeginGetLicensedIntegrationKinds(callback, null),
                (client, asyncResult) => client.EndGetLicensedIntegrationKinds(asyncResult));
        }

        /// <summary>
        /// Like GetLicensedIntegrationKinds, returns contracts rather than models, here the
        /// extended kind contracts.
        /// </summary>
        public virtual Task<List<IntegrationKindExtendedDataContract>> GetLicensedIntegrationKindsExtended()
        {
            return FromAsync(
                (client, callback) => client.BeginGetLicensedIntegrationKindsExtended(callback, null),
                (client, asyncResult) => client.EndGetLicensedIntegrationKindsExtended(asyncResult));
        }

        /// <summary>
        /// Returns the service's boolean unchanged.
        /// </summary>
        public virtual Task<bool> LicensedForCustomConnectDesigner()
        {
            return FromAsync(
                (client, callback) => client.BeginLicensedForCustomConnectDesigner(callback, null),
                (client, asyncResult) => client.EndLicensedForCustomConnectDesigner(asyncResult));
        }

        /// <summary>
        /// Unlike Add and Update, the integration is converted with
        /// ConvertToIntegrationDataContractWithJustId before sending; the reply goes through the
        /// usual Convert.
        /// </summary>
        public virtual Task<IntegrationModel> ResetIntegration(IntegrationModel integration, Func<Exception, bool> error = null)
        {
            return FromAsync(
                (client, callback) => client.BeginResetIntegration(IntegrationConverter.ConvertToIntegrationDataContractWithJustId(integration), callback, null),
                (client, asyncResult) => IntegrationConverter.Convert(client.EndResetIntegration(asyncResult)), error);
        }

        /// <summary>
        /// The error parameter has no default here, so callers must pass one, even if null.
        /// </summary>
        public virtual Task DeleteIntegration(int integrationId, Func<Exception, bool> error)
        {
            return FromAsync(
                (client, callback) => client.BeginDeleteIntegration(integrationId, callback, null),
                (client, asyncResult) => client.EndDeleteIntegration(asyncResult), error);
        }

        /// <summary>
        /// Sends the organization ids and the integration id; the error callback is optional.
        /// </summary>
        public virtual Task BuildIntegration(IEnumerable<int> organizationIds, int integrationId, Func<Exception, bool> error = null)
        {
            return FromAsync(
                (client, callback) => client.BeginBuildIntegration(organizationIds, integrationId, callback, null),
                (client, asyncResult) => client.EndBuildIntegration(asyncResult), error);
        }

        /// <summary>
        /// Has the same argument shape as BuildIntegration, but the error callback is required.
        /// </summary>
        public virtual Task TearDownIntegration(IEnumerable<int> organizationIds, int integrationId, Func<Exception, bool> error)
        {
            return FromAsync(
                (client, callback) => client.BeginTearDownIntegration(organizationIds, integrationId, callback, null),
                (client, asyncResult) => client.EndTearDownIntegration(asyncResult), error);
        }

        #endregion

        #region LocationConditions

        /// <summary>
        /// Flattens the service reply into a tuple. Item1 holds the converted locations and Item2
        /// reports whether any location lacks a condition or has an erroneous one.
        /// </summary>
        public virtual Task<Tuple<IEnumerable<LocationWithConditionModel>, bool>> GetLocationsWithCondition(int integrationId)
        {
            return FromAsync(
                (client, callback) => client.BeginGetLocationsWithCondition(integrationId, callback, null),
                (client, asyncResult) =>
                {
                    var result = client.EndGetLocationsWithCondition(asyncResult);
                    // Item2 is the OR of both flags. For example, LocationsWithoutConditionExist
                    // false and LocationsWithErroneousConditionExist true gives true; only both
                    // false gives false.
                    return new Tuple<IEnumerable<LocationWithConditionModel>, bool>(result.LocationsWithCondition.Select(item => LocationWithConditionConverter.Convert(item)),
                        result.LocationsWithoutConditionExist || result.LocationsWithErroneousConditionExist);
                });
        }

        /// <summary>
        /// Narrows the lookup to one organization and returns just the converted locations, without
        /// the flags of GetLocationsWithCondition.
        /// </summary>
        public virtual Task<IEnumerable<LocationWithConditionModel>> GetLocationsWithConditionByOrganization(int integrationId, int organizationId)
        {
            return FromAsync(
                (client, callback) => client.BeginGetLocationsWithConditionByOrganization(integrationId, organizationId, callback, null),
                (client, asyncResult) => client.EndGetLocationsWithConditionByOrganization(asyncResult).Select(item => LocationWithConditionConverter.Convert(item)));
        }

        /// <summary>
        /// The conditions are converted lazily inside the begin delegate, and the integration id is
        /// sent alongside them.
        /// </summary>
        public virtual Task RebuildIntegrationByUpdateLocationConditions(IEnumerable<LocationConditionModel> locationConditions, int integrationId, Func<Exception, bool> error = null)
        {
            return FromAsync(
                (client, callback) => client.BeginRebuildIntegrationByUpdateLocationConditions(locationConditions.Select(
                    item => LocationConditionConverter.Convert(item)), integrationId, callback, null),
                (client, asyncResult) => client.EndRebuildIntegrationByUpdateLocationConditions(asyncResult), error);
        }

        #endregion

        /// <summary>
        /// Rebuilds by id only; no model is sent or returned.
        /// </summary>
        public virtual Task RebuildIntegration(int integrationId, Func<Exception, bool> error = null)
        {
            return FromAsync(
                (client, callback) => client.BeginRebuildIntegration(integrationId, callback, null),
                (client, asyncResult) => client.EndRebuildIntegration(asyncResult), error);
        }

        /// <summary>
        /// Returns the service's validation verdict as a plain bool.
        /// </summary>
        public virtual Task<bool> ValidateIntegration(int integrationId)
        {
            return FromAsync(
                (client, callback) => client.BeginValidateIntegration(integrationId, callback, null),
                (client, asyncResult) => client.EndValidateIntegration(asyncResult));
        }

        /// <summary>
        /// Returns organization ids straight from the service, without conversion.
        /// </summary>
        public virtual Task<IEnumerable<int>> GetOrganizationsWithEmptyLocationConditions(int integrationId)
        {
            return FromAsync(
                (client, callback) => client.BeginGetOrganizationsWithEmptyLocationConditions(integrationId, callback, null),
                (client, asyncResult) => client.EndGetOrganizationsWithEmptyLocationConditions(asyncResult));
        }

        /// <summary>
        /// Also returns raw organization ids with no conversion step.
        /// </summary>
        public virtual Task<IEnumerable<int>> GetOrganizationIdsByIntegration(int integrationId)
        {
            return FromAsync(
                (client, callback) => client.BeginGetOrganizationIdsByIntegration(integrationId, callback, null),
                (client, asyncResult) => client.EndGetOrganizationIdsByIntegration(asyncResult));
        }

        #region IntegrationTemplate

        /// <summary>
        /// Template ids are Guids; the single reply is converted with IntegrationTemplateConverter.
        /// </summary>
        public virtual Task<IntegrationTemplateModel> GetIntegrationTemplate(Guid integrationTemplateId)
        {
            return FromAsync(
                (client, callback) => client.BeginGetIntegrationTemplate(integrationTemplateId, callback, null),
                (client, asyncResult) => IntegrationTemplateConverter.Convert(client.EndGetIntegrationTemplate(asyncResult)));
        }

        /// <summary>
        /// Maps the requested kind to the kind the service is queried for, then filters the reply
        /// so that CustomConnect and CustomEventAPIIntegration see disjoint template sets.
        /// </summary>
        public virtual Task<IEnumerable<IntegrationTemplateModel>> GetLicensedTemplatesByIntegrationKind(IntegrationKindModel integration)
        {
            return FromAsync(
                (client, callback) =>
                {
                    // When CustomEventAPIIntegration is requested, the service is asked for
                    // CustomConnect templates; any other kind is sent unchanged, cast to the
                    // contract enum.
                    var kind = integration == IntegrationKindModel.CustomEventAPIIntegration ? IntegrationKindModel.CustomConnect : integration;
                    return client.BeginGetLicensedTemplatesByIntegrationKind((IntegrationKindDataContract)kind, callback, null);
                },
                (client, asyncResult) =>
                {
                    var templates = client.EndGetLicensedTemplatesByIntegrationKind(asyncResult);

                    // Filtering tests the originally requested kind, not the mapped one.
                    // CustomEventAPIIntegration keeps only templates whose
                    // IntegrationKindExtended.Id equals KnownIntegrationKinds.CustomEventAPI.Id,
                    // CustomConnect keeps all others, and any other kind passes unfiltered.
                    if (integration == IntegrationKindModel.CustomEventAPIIntegration)
                    {
                        templates = templates.Where(t => t.IntegrationKindExtended.Id == KnownIntegrationKinds.CustomEventAPI.Id);
                    }
                    else if (integration == IntegrationKindModel.CustomConnect)
                    {
                        templates = templates.Where(t => t.IntegrationKindExtended.Id != KnownIntegrationKinds.CustomEventAPI.Id);
                    }

                    // Conversion happens lazily after filtering, so only the kept templates are
                    // converted.
                    return templates.Select(item => IntegrationTemplateConverter.Convert(item));
                });
        }

        #endregion

        /// <summary>
        /// Only site.Id is sent, so a null site throws when the begin delegate runs.
        /// </summary>
        public virtual Task<IEnumerable<ModuleModel>> GetNonUsedModulesByIntegrationKind(IntegrationKindModel integrationKind, SiteModel site)
        {
            return FromAsync(
                (client, callback) => client.BeginGetNonUsedModulesByIntegrationKind((IntegrationKindDataContract)integrationKind, site.Id, callback, null),
                (client, asyncResult) => client.EndGetNonUsedModulesByIntegrationKind(asyncResult).Select(item => ModuleConverter.Convert(item)));
        }

        /// <summary>
        /// Converts the template model into a contract with IntegrationTemplateConverter.Convert,
        /// the same method name used for the reverse direction in GetIntegrationTemplate.
        /// </summary>
        public virtual Task<IEnumerable<ModuleModel>> GetNonUsedModulesByIntegrationTemplate(IntegrationTemplateModel template, SiteModel site)
        {
            return FromAsync(
                (client, callback) => client.BeginGetNonUsedModulesByIntegrationTemplate(IntegrationTemplateConverter.Convert(template),
                                                                                         site.Id, callback, null),
                (client, asyncResult) => client.EndGetNonUsedModulesByIntegrationTemplate(asyncResult).Select(item => ModuleConverter.Convert(item)));
        }

        /// <summary>
        /// Returns full event models for one integration.
        /// </summary>
        public virtual Task<IEnumerable<EventModel>> GetEventsByIntegration(int integrationId)
        {
            return FromAsync(
                (client, callback) => client.BeginGetEventsByIntegration(integrationId, callback, null),
                (client, asyncResult) => client.EndGetEventsByIntegration(asyncResult).Select(item => EventConverter.Convert(item)));
        }

        /// <summary>
        /// Returns lite event models for a site, converted with EventLiteConverter.
        /// </summary>
        public virtual Task<IEnumerable<EventLiteModel>> GetEventsBySite(int siteId)
        {
            return FromAsync(
                (client, callback) => client.BeginGetEventsBySite(siteId, callback, null),
                (client, asyncResult) => client.EndGetEventsBySite(asyncResult).Select(item => EventLiteConverter.Convert(item)));
        }

        /// <summary>
        /// Rebuilds by id with no error callback; the Task carries no result.
        /// </summary>
        public virtual Task RebuildNurseCallIntegration(int integrationId)
        {
            return FromAsync(
                (client, callback) => client.BeginRebuildNurseCallIntegration(integrationId, callback, null),
                (client, asyncResult) => client.EndRebuildNurseCallIntegration(asyncResult));
        }

        /// <summary>
        /// Not virtual, unlike its neighbours; it sends the integration and organization ids.
        /// </summary>
        public Task RebuildNurseCallIntegrationByUpdateLocations(int integrationId, int organizationId)
        {
            return FromAsync(
                (client, callback) => client.BeginRebuildNurseCallIntegrationByUpdateLocations(integrationId, organizationId, callback, null),
                (client, asyncResult) => client.EndRebuildNurseCallIntegrationByUpdateLocations(asyncResult));
        }

        /// <summary>
        /// Sends only the integration id and returns no value.
        /// </summary>
        public virtual Task RebuildNurseCallIntegrationByUpdateEventAssignments(int integrationId)
        {
            return FromAsync(
                (client, callback) => client.BeginRebuildNurseCallIntegrationByUpdateEventAssignments(integrationId, callback, null),
                (client, asyncResult) => client.EndRebuildNurseCallIntegrationByUpdateEventAssignments(asyncResult));
        }

        /// <summary>
        /// The error callback is passed on to FromAsync.
        /// </summary>
        public virtual Task AddDepartmentToNurseCallIntegration(int departmentId, int integrationId, string remoteId, Func<Exception, bool> error = null)
        {
            // All three identifiers are sent unchanged, and nothing is converted or returned.
            return FromAsync(
                (client, callback) => client.BeginAddDepartmentToNurseCallIntegration(departmentId, integrationId, remoteId, callback, null),
                (client, asyncResult) => client.EndAddDepartmentToNurseCallIntegration(asyncResult), error);
        }

        /// <summary>
        /// Identifies the removal by a mapId besides the department and integration ids, and takes
        /// no error callback.
        /// </summary>
        public virtual Task RemoveDepartmentFromNurseCallIntegration(int departmentId, int integrationId, int mapId)
        {
            return FromAsync(
                (client, callback) => client.BeginRemoveDepartmentFromNurseCallIntegration(departmentId, integrationId, mapId, callback, null),
                (client, asyncResult) => client.EndRemoveDepartmentFromNurseCallIntegration(asyncResult));
        }

        #region CatchNetProcedure

        /// <summary>
        /// Fetches one procedure by id and converts the reply with CatchNetProcedureConverter.
        /// </summary>
        public virtual Task<CatchNetProcedureModel> GetCatchNetProcedure(int id)
        {
            return FromAsync(
                (client, callback) => client.BeginGetCatchNetProcedure(id, callback, null),
                (client, asyncResult) => CatchNetProcedureConverter.Convert(client.EndGetCatchNetProcedure(asyncResult)));
        }

        /// <summary>
        /// Sends the id list as given and converts each returned procedure lazily.
        /// </summary>
        public virtual Task<IEnumerable<CatchNetProcedureModel>> GetCatchNetProcedures(IEnumerable<int> ids)
        {
            return FromAsync(
                (client, callback) => client.BeginGetCatchNetProcedures(ids, callback, null),
                (client, asyncResult) => client.EndGetCatchNetProcedures(asyncResult).Select(cnp => CatchNetProcedureConverter.Convert(cnp)));
        }

        /// <summary>
        /// Looks procedures up by event id.
        /// </summary>
        public virtual Task<IEnumerable<CatchNetProcedureModel>> GetCatchNetProceduresByEvent(int eventId)
        {
            return FromAsync(
                (client, callback) => client.BeginGetCatchNetProceduresByEvent(eventId, callback, null),
                (client, asyncResult) => client.EndGetCatchNetProceduresByEvent(asyncResult).Select(cnp => CatchNetProcedureConverter.Convert(cnp)));
        }

        /// <summary>
        /// Looks procedures up by organization id.
        /// </summary>
        public virtual Task<IEnumerable<CatchNetProcedureModel>> GetCatchNetProceduresByOrganization(int orgId)
        {
            return FromAsync(
                (client, callback) => client.BeginGetCatchNetProceduresByOrganization(orgId, callback, null),
                (client, asyncResult) => client.EndGetCatchNetProceduresByOrganization(asyncResult).Select(cnp => CatchNetProcedureConverter.Convert(cnp)));
        }

        /// <summary>
        /// The same Convert name serves both directions, chosen by argument type: model to contract
        /// before sending, contract to model for the reply.
        /// </summary>
        public virtual Task<CatchNetProcedureModel> AddCatchNetProcedure(CatchNetProcedureModel catchNetProcedure, Func<Exception, bool> error = null)
        {
            return FromAsync(
                (client, callback) => client.BeginAddCatchNetProcedure(CatchNetProcedureConverter.Convert(catchNetProcedure), callback, null),
                (client, asyncResult) => CatchNetProcedureConverter.Convert(client.EndAddCatchNetProcedure(asyncResult)), error);
        }

        /// <summary>
        /// Deletes one procedure by id, with an optional error callback.
        /// </summary>
        public virtual Task DeleteCatchNetProcedure(int catchNetProcedureId, Func<Exception, bool> error = null)
        {
            return FromAsync(
                (client, callback) => client.BeginDeleteCatchNetProcedure(catchNetProcedureId, callback, null),
                (client, asyncResult) => client.EndDeleteCatchNetProcedure(asyncResult), error);
        }

        /// <summary>
        /// Deletes every procedure of an organization in one service call.
        /// </summary>
        public virtual Task DeleteCatchNetProceduresForOrganization(int orgId, Func<Exception, bool> error = null)
        {
            return FromAsync(
                (client, callback) => client.BeginDeleteCatchNetProceduresForOrganization(orgId, callback, null),
                (client, asyncResult) => client.EndDeleteCatchNetProceduresForOrganization(asyncResult), error);
        }

        /// <summary>
        /// Mirrors AddCatchNetProcedure but calls the update operation.
        /// </summary>
        public virtual Task<CatchNetProcedureModel> UpdateCatchNetProcedure(CatchNetProcedureModel catchNetProcedure, Func<Exception, bool> error = null)
        {
            return FromAsync(
                (client, callback) => client.BeginUpdateCatchNetProcedure(CatchNetProcedureConverter.Convert(catchNetProcedure), callback, null),
                (client, asyncResult) => CatchNetProcedureConverter.Convert(client.EndUpdateCatchNetProcedure(asyncResult)), error);
        }

        /// <summary>
        /// Sends the whole converted batch in one call and returns the service's reply, converted
        /// lazily.
        /// </summary>
        public virtual Task<IEnumerable<CatchNetProcedureModel>> AddOrUpdateCatchNetProcedures(IEnumerable<CatchNetProcedureModel> catchNetProcedures, Func<Exception, bool> error = null)
        {
            return FromAsync(
                (client, callback) => client.BeginAddOrUpdateCatchNetProcedures(catchNetProcedures.Select(cnp => CatchNetProcedureConverter.Convert(cnp)), callback, null),
                (client, asyncResult) => client.EndAddOrUpdateCatchNetProcedures(asyncResult).Select(cnp => CatchNetProcedureConverter.Convert(cnp)), error);
        }

        /// <summary>
        /// Copies procedures from orgIdFrom to orgIdTo within one integration. Each result item
        /// becomes a CopyCatchNetProceduresResultModel through CatchNetProcedureConverter.
        /// </summary>
        public virtual Task<IEnumerable<CopyCatchNetProceduresResultModel>> CopyIntegrationCatchNetProceduresForOrganization(int integrationId, int orgIdFrom, int orgIdTo)
        {
            return FromAsync(
                (client, callback) => client.BeginCopyIntegrationCatchNetProceduresForOrganization(integrationId, orgIdFrom, orgIdTo, callback, null),
                (client, asyncResult) => client.EndCopyIntegrationCatchNetProceduresForOrganization(asyncResult).
                Select(cnp => CatchNetProcedureConverter.Convert(cnp)));
        }

        #endregion

        #region IntegrationModuleMappingModel

        /// <summary>
        /// Not virtual; it takes no filter and converts each mapping lazily.
        /// </summary>
        public Task<IEnumerable<IntegrationModuleMappingModel>> GetIntegrationModuleMappings(Func<Exception, bool> error = null)
        {
            return FromAsync(
                (client, callback) => client.BeginGetIntegrationModuleMappings(callback, null),
                (client, asyncResult) => client.EndGetIntegrationModuleMappings(asyncResult).Select(imm => IntegrationModuleMappingConverter.Convert(imm)), error);
        }

        #endregion

        #region Location

        /// <summary>
        /// Not virtual; it returns the service's organization id unchanged.
        /// </summary>
        public Task<int> GetCurrentOrganizationIdForLocation(int locationId)
        {
            return FromAsync(
                (client, callback) => client.BeginGetCurrentOrganizationIdForLocation(locationId, callback, null),
                (client, asyncResult) => client.EndGetCurrentOrganizationIdForLocation(asyncResult));
        }

        #endregion

        #region EventManager (Cardiomax / ImagePresentationServer)

        /// <summary>
        /// Each returned event manager is converted into a CardiomaxCardModel.
        /// </summary>
        public virtual Task<IEnumerable<CardiomaxCardModel>> GetEventManagers()
        {
            return FromAsync(
                (client, callback) => client.BeginGetEventManagers(callback, null),
                (client, asyncResult) => client.EndGetEventManagers(asyncResult).Select(e => CardiomaxCardConverter.Convert(e)));
        }

        /// <summary>
        /// Each returned server is converted with ImagePresentationServerConverter.
        /// </summary>
        public virtual Task<IEnumerable<ImagePresentationServerModel>> GetImagePresentationServers()
        {
            return FromAsync(
                (client, callback) => client.BeginGetImagePresentationServers(callback, null),
                (client, asyncResult) => client.EndGetImagePresentationServers(asyncResult).Select(e => ImagePresentationServerConverter.Convert(e)));
        }

        /// <summary>
        /// Converts the driver both ways with DriverConverter and returns the settings as stored by
        /// the service.
        /// </summary>
        public virtual Task<DriverModel> UpdateDriverSettings(DriverModel driver, Func<Exception, bool> error = null)
        {
            return FromAsync(
                (client, callback) => client.BeginUpdateDriverSettings(DriverConverter.Convert(driver), callback, null),
                (client, asyncResult) => DriverConverter.Convert(client.EndUpdateDriverSettings(asyncResult)), error);
        }

        #endregion

        #region Location Visibility

        /// <summary>
        /// Returns location ids directly, without conversion.
        /// </summary>
        public virtual Task<IEnumerable<int>> GetHiddenLocations()
        {
            return FromAsync(
                (client, callback) => client.BeginGetHiddenLocations(callback, null),
                (client, asyncResult) => client.EndGetHiddenLocations(asyncResult));
        }

        /// <summary>
        /// Same as GetHiddenLocations, restricted to one organization.
        /// </summary>
        public virtual Task<IEnumerable<int>> GetHiddenLocationsByOrganization(int organizationId)
        {
            return FromAsync(
                (client, callback) => client.BeginGetHiddenLocationsByOrganization(organizationId, callback, null),
                (client, asyncResult) => client.EndGetHiddenLocationsByOrganization(asyncResult));
        }

        /// <summary>
        /// Sends additions and deletions together in one call for a single assignment area.
        /// </summary>
        public virtual Task UpdateHiddenLocations(int assignmentAreaId, IEnumerable<int> addedLocationIds, IEnumerable<int> deletedLocationIds)
        {
            return FromAsync(
                (client, callback) => client.BeginUpdateHiddenLocations(assignmentAreaId, addedLocationIds, deletedLocationIds, callback, null),
                (client, asyncResult) => client.EndUpdateHiddenLocations(asyncResult));
        }

        #endregion

        /// <summary>
        /// Not virtual; it returns the service's boolean unchanged.
        /// </summary>
        public Task<bool> DoesOrganizationUseOldIntegration(int organizationId)
        {
            return FromAsync(
                (client, callback) => client.BeginDoesOrganizationUseOldIntegration(organizationId, callback, null),
                (client, asyncResult) => client.EndDoesOrganizationUseOldIntegration(asyncResult));
        }
    }
}
