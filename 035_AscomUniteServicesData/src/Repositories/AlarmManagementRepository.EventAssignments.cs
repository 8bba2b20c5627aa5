/*
 * Reads and writes integration data for alarm management: which modules are still free for an
 * integration template, the stored module template bytes, event elements, event assignments with
 * their conditions, and catch-net procedures. Each public method opens its own Context over
 * connectionString and disposes it before returning. Entities are converted to data contracts
 * while that context is still open, so callers never receive tracked entities. New rows are
 * attached through the owning integration's and event's navigation collections and saved with a
 * single SaveChanges call. Updates first compare timestamps and throw UpdateConflictException when
 * they differ, and deletes remove the assignment's conditions before removing the assignment
 * itself.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using Ascom.Unite.Services.Data.Converters;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.Services.Exceptions;

namespace Ascom.Unite.Services.Data.Repositories
{
    /// <summary>
    /// Repository class for alarm management related entities.
    /// </summary>
    public partial class AlarmManagementRepository : Repository
    {
        #region Methods

        /// <summary>
        /// Gets the non used modules by integration template.
        /// </summary>
        /// <param name="template">The integration template.</param>
        /// <param name="siteId">The site identifier.</param>
        /// <returns>The list of available module.</returns>
        public virtual IEnumerable<ModuleDataContract> GetNonUsedModulesByTemplate(IntegrationTemplateDataContract template, int siteId)
        {
            using (var context = new Context(connectionString))
            {
                // A null template returns an empty list before any query runs, even though the
                // context has already been opened.
                if (template == null)
                {
                    return new List<ModuleDataContract>();
                }

                // The ids are materialized into a list so that the Contains check below becomes a
                // SQL IN clause. Only integrations on the same site that have a module count as
                // using it.
                var usedModuleIds = context.Integrations.Where(item => item.Site.Id == siteId && item.Module != null).Select(item => item.Module.Id).ToList();
                // SingleOrDefault yields null when no mapping exists for the template's
                // integration kind, and throws if more than one row matches.
                var mapping = context.IntegrationModuleMappings.SingleOrDefault(item => item.IntegrationKind == (int)template.IntegrationKind);
                // Without a mapping, moduleKind keeps the enum's default value, so the final
                // filter keeps only modules whose converted Kind equals that default.
                var moduleKind = default(ModuleTypeDataContract);
                if (mapping != null)
                {
                    moduleKind = (ModuleTypeDataContract)mapping.ModuleKind;
                }
                // The site and not-in-use filters run in the database. ToList then switches to
                // in-memory filtering, because FilterSupportedModules and the converter run as
                // ordinary C# code. Example: site 3 has modules 10, 11 and 12, and an integration
                // uses 11; modules 10 and 12 go on to the version filter and then to the kind
                // filter.
                return context.Modules.Where(item => item.Site.Id == siteId)
                                      .Where(item => !usedModuleIds.Contains(item.Id))
                                      .ToList()
                                      .Where((item) => { return FilterSupportedModules(item.Capability.ModuleInformation.SoftwareVersion, template.SupportedVersions); })
                                      .Select((item) => { return ModuleConverter.Convert(item); })
                                      .ToList()
                                      .Where((item) => { return item.Kind == moduleKind; })
                                      .ToList();
            }
        }

        /// <summary>
        /// Gets the module template.
        /// </summary>
        /// <param name="integrationTemplate">The integration template.</param>
        /// <returns>The module template.</returns>
        public virtual byte[] GetModuleTemplate(IntegrationTemplateDataContract integrationTemplate)
        {
            using (var context = new Context(connectionString))
            {
                // Single throws InvalidOperationException when no template has this Id. Only the
                // ModuleTemplate bytes are returned.
                return context.IntegrationTemplates.Single(item => item.Id == integrationTemplate.Id).ModuleTemplate;
            }
        }

        /// <summary>
        /// Adds the event element.
        /// </summary>
        /// <param name="eventElement">The event element.</param>
        /// <returns>The new object.</returns>
        public virtual EventElementDataContract AddEventElement(EventElementDataContract eventElement)
        {
            using (var context = new Context(connectionString))
            {
                var dataObject = new EventElement();
                // Populate copies the contract's values onto the new, untracked entity. Its key is
                // assigned by the database during SaveChanges.
                EventElementConverter.Populate(dataObject, eventElement);
                // Single throws when the integration does not exist, and nothing has been added to
                // the context at that point.
                var integration = context.Integrations.Single(item => item.Id == eventElement.Integration.Id);
                // Adding the element through the integration's collection makes EF insert it with
                // the foreign key to that integration.
                integration.EventElements.Add(dataObject);
                context.SaveChanges();
                // The conversion runs after SaveChanges, so the returned contract carries the
                // database-generated key.
                return EventElementConverter.Convert(dataObject);
            }
        }

        /// <summary>
        /// Adds the event assignment.
        /// </summary>
        /// <param name="eventAssignment">The event assignment.</param>
        /// <returns>The new object.</returns>
        public virtual EventAssignmentDataContract AddEventAssignment(EventAssignmentDataContract eventAssignment)
        {
            using (var context = new Context(connectionString))
            {
                var dataObject = new EventAssignment();
                EventAssignmentConverter.Populate(dataObject, eventAssignment);
                var integration = context.Integrations.Single(item => item.Id == eventAssignment.Integration.Id);

                // Each condition that Populate created is pointed at the same tracked integration,
                // so the conditions are inserted linked to the assignment's integration.
                foreach (var condition in dataObject.Conditions)
                {
                    condition.Integration = integration;
                }

                integration.EventAssignments.Add(dataObject);
                // The event must match both EventId and this integration. Otherwise Single throws
                // before SaveChanges and nothing is written.
                var moduleEvent = context.Events.Single(item => item.Id == eventAssignment.EventId && item.Integration.Id == integration.Id);
                moduleEvent.EventAssignments.Add(dataObject);
                context.SaveChanges();
                return EventAssignmentConverter.Convert(dataObject);
            }
        }

        /// <summary>
        /// Adds the template event assignment.
        /// </summary>
        /// <param name="eventAssignment">The event assignment data contract.</param>
        /// <returns>The new object.</returns>
        public virtual EventAssignmentDataContract AddTemplateEventAssignment(EventAssignmentDataContract eventAssignment)
        {
            using (Context context = new Context(connectionString))
            {
                var dataObject = new EventAssignment();
                EventAssignmentConverter.Populate(dataObject, eventAssignment);
                var integration = context.Integrations.Single(item => item.Id == eventAssignment.Integration.Id);

                foreach (var condition in dataObject.Conditions)
                {
                    condition.Integration = integration;
                }

                integration.EventAssignments.Add(dataObject);
                // Same flow as AddEventAssignment, except that the event is found by ModuleEventId
                // within the integration instead of by its database Id.
                var moduleEvent = context.Events.Single(item => item.ModuleEventId == eventAssignment.ModuleEventId && item.Integration.Id == integration.Id);
                moduleEvent.EventAssignments.Add(dataObject);
                context.SaveChanges();
                return EventAssignmentConverter.Convert(dataObject);
            }
        }

        /// <summary>
        /// Updates the event assignment.
        /// </summary>
        /// <param name="eventAssignment">The eventAssignment data contract.</param>
        /// <returns>The updated object.</returns>
        public virtual EventAssignmentDataContract UpdateEventAssignment(EventAssignmentDataContract eventAssignment)
        {
            using (var context = new Context(connectionString))
            {
                var dataObject = context.EventAssignments.Single(item => item.Id == eventAssignment.Id);
                // Stored conditions whose Id is absent from the incoming list are marked for
                // removal. Example: stored 1, 2, 3 and incoming 1, 3 give [2]. This is computed
                // before Populate overwrites the entity.
                var removedConditions = dataObject.Conditions
                                                  .Where(c => eventAssignment.EventConditions
                                                                             .All(ec => ec.Id != c.Id))
                                                  .ToList();

                // Validates we are updating the right version
                if (!dataObject.Timestamp.SequenceEqual(eventAssignment.Timestamp))
                {
                    // A mismatch aborts the call before any condition is deleted or any value
                    // changes. The caller receives both the sent and the stored timestamps.
                    throw new UpdateConflictException(typeof(Event), eventAssignment.Id, eventAssignment.Timestamp, dataObject.Timestamp);
                }

                if (removedConditions.Any())
                {
                    // The event check runs only when conditions are actually being removed. An
                    // exception from AssertEventNotInUse stops the update before the stored
                    // procedure runs.
                    var eventToUpdate = context.Events.Single(e => e.Id == eventAssignment.EventId);
                    AssertEventNotInUse(EventConverter.Convert(eventToUpdate, true));
                    // The removed conditions are deleted by id through a stored procedure on the
                    // same context. This happens before Populate applies the remaining changes.
                    StoredProcedureHelper.DeleteEventAssignmentConditionsByIds(removedConditions.Select(d => d.Id), context);
                }

                // The incoming values are copied onto the tracked entity, and SaveChanges writes
                // them as an update.
                EventAssignmentConverter.Populate(dataObject, eventAssignment);
                context.SaveChanges();
                return EventAssignmentConverter.Convert(dataObject);
            }
        }

        /// <summary>
        /// Deletes the event assignment.
        /// </summary>
        /// <param name="id">The event assignment identifier.</param>
        public virtual void DeleteEventAssignment(int id)
        {
            // The conditions are removed by a separate call before this method opens its own
            // context to load and delete the assignment row.
            DeleteEventAssignmentConditions(id);

            using (var context = new Context(connectionString))
            {
                var dataObject = context.EventAssignments.Single(item => item.Id == id);
                // Setting the state to Deleted on the loaded entity makes SaveChanges issue the
                // DELETE. Single throws first when the id is unknown.
                context.Entry(dataObject).State = System.Data.Entity.EntityState.Deleted;
                context.SaveChanges();
            }
        }

        /// <summary>
        /// Gets the event assignments by integration.
        /// </summary>
        /// <param name="integrationId">The integration identifier.</param>
        /// <returns>A list of DataContract Objects.</returns>
        public virtual IEnumerable<EventAssignmentDataContract> GetEventAssignmentsByIntegration(int integrationId)
        {
            using (var context = new Context(connectionString))
            {
                // The first ToList runs the query. The Select then converts in memory, and the
                // final ToList materializes the result before the context is disposed, so callers
                // never enumerate a disposed context. No matches give an empty list.
                return context.EventAssignments.Where(item => item.Integration.Id == integrationId).ToList().Select((a) => EventAssignmentConverter.Convert(a)).ToList();
            }
        }

        /// <summary>
        /// Gets the event assignment for the specified event.
        /// </summary>
        /// <param name="eventId">The event identifier.</param>
        /// <returns>A list of DataContract Objects.</returns>
        public virtual IEnumerable<EventAssignmentDataContract> GetEventAssignmentsByEvent(int eventId)
        {
            using (var context = new Context(connectionString))
            {
                // Same pattern as the integration lookup, but filtered by the assignment's event.
                return context.EventAssignments.Where(item => item.Event.Id == eventId).ToList().Select((a) => EventAssignmentConverter.Convert(a)).ToList();
            }
        }

        /// <summary>
        /// Gets the specified event assignment.
        /// </summary>
        /// <param name="id">The event assignment identifier.</param>
        /// <returns>The DataContract object.</returns>
        public virtual EventAssignmentDataContract GetEventAssignment(int id)
        {
            using (var context = new Context(connectionString))
            {
                // Single throws InvalidOperationException when no assignment has this id.
                return EventAssignmentConverter.Convert(context.EventAssignments.Single(item => item.Id == id));
            }
        }

        /// <summary>
        /// Gets Catch net procedure by id.
        /// </summary>
        /// <param name="id">Integer id.</param>
        /// <returns>Catch net procedure data contract.</returns>
        public virtual CatchNetProcedureDataContract GetCatchNetProcedure(int id)
        {
            using (Context context = new Context(connectionString))
            {
                // Include loads the event, organization, device addresses and messaging groups
                // together with the procedure, so the converter has them without further lazy
                // loads. Single throws when the id is not found.
                CatchNetProcedure catchNetProcedure = context
                    .CatchNetProcedures
                    .Include(e => e.Event)
                    .Include(e => e.Organization)
                    .Include(e => e.DeviceAddresses)
                    .Include(e => e.MessagingGroups)
                    .Single(cnp => cnp.Id == id);
                return CatchNetProcedureConverter.Convert(catchNetProcedure);
            }
        }

        /// <summary>
        /// Gets Catch net procedure by ids.
        /// </summary>
        /// <param name="ids">Integer array.</param>
        /// <returns>Catch net procedure data contract collection.</returns>
        public virtual IEnumerable<CatchNetProcedureDataContract> GetCatchNetProcedures(params int[] ids)
        {
            using (Context context = new Context(connectionString))
            {
                // The ids become an IN filter. Ids with no matching row are skipped without error,
                // and an empty array gives an empty list.
                return context.CatchNetProcedures
                    .Where(cnp => ids.Contains(cnp.Id))
                    .Include(e => e.Event)
                    .Include(e => e.Organization)
                    .Include(e => e.DeviceAddresses)
                    .Include(e => e.MessagingGroups)
                    .ToList()
                    .Select(cnp => CatchNetProcedureConverter.Convert(cnp))
                    .ToList();
            }
        }

        /// <summary>
        /// Gets Catch net procedure by event id.
        /// </summary>
        /// <param name="eventId">Event integer id.</param>
        /// <returns>Catch net procedure data contract collection.</returns>
        public virtual IEnumerable<CatchNetProcedureDataContract> GetCatchNetProceduresByEvent(int eventId)
        {
            using (Context context = new Context(connectionString))
            {
                // Same eager-loaded shape as the lookup by ids, filtered by the procedure's event.
                // All matching procedures are returned, or an empty list if there are none.
                return context.CatchNetProcedures
                    .Where(cnp => cnp.Event.Id == eventId)
                    .Include(e => e.Event)
                    .Include(e => e.Organization)
                    .Include(e => e.DeviceAddresses)
                    .Include(e => e.MessagingGroups)
                    .ToList()
                    .Select(cnp => CatchNetProcedureConverter.Convert(cnp))
                    .ToList();
            }
        }

        /// <summary>
        /// Gets Catch net procedure by organization id.
        /// </summary>
        /// <param name="orgId">Organization integer id.</param>
        /// <returns>Catch net procedure data contract collection.</returns>
        public virtual IEnumerable<CatchNetProcedureDataContract> GetCatchNetProceduresByOrganization(int orgId)
        {
            using (Context context = new Context(connectionString))
            {
                // Same as the event variant, but filtered by organization id, with the same four
                // navigations included.
                return context.CatchNetProcedures
                    .Where(cnp => cnp.Organization.Id == orgId)
                    .Include(e => e.Event)
                    .Include(e => e.Organization)
                    .Include(e => e.DeviceAddresses)
                    .Include(e => e.MessagingGroups)
                    .ToList()
                    .Select(cnp => CatchNetProcedureConverter.Convert(cnp))
                    .ToList();
            }
        }

        #endregion
    }
}
