using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Globalization;
using System.Linq;
using Ascom.Unite.Services.Data.Converters;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.Exceptions;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Services.Data.Repositories
{
    public partial class AlarmManagementRepository : Repository
    {
        /// <summary>
        /// Update an event
        /// </summary>
        /// <param name="event">
        /// The event to be updated
        /// </param>
        /// <returns>
        /// The updated event
        /// </returns>
        public virtual EventDataContract UpdateEvent(EventDataContract @event)
        {
            // This is assigned inside the using block and read after it, because the location
            // steps below need the converted event's integration and id.
            Ascom.Unite.Services.DataContracts.EventDataContract updatedEvent;
            
            using (var context = new Context(this.connectionString))
            {
                // The kind is checked before the database read so that an event without a kind
                // fails without loading anything. Line 57 also dereferences @event.Kind.Id, so
                // this check is what prevents a null reference there.
                if (@event.Kind == null)
                {
                    throw new ArgumentException(
                            string.Format(
                                CultureInfo.InvariantCulture,
                                "Cannot add event without specifying event type"));
                }

                //// Update the event in the database.
                var eventToUpdate = context.Events.Include(e => e.Integration.EventManager).Single(item => item.Id == @event.Id);

                // Optimistic concurrency check: the caller must send back the row version it last
                // read. If another writer saved in between, the stored timestamp differs byte for
                // byte and the update is refused before any field is copied onto the tracked
                // entity.
                if (!eventToUpdate.Timestamp.SequenceEqual(@event.Timestamp))
                {
                    throw new UpdateConflictException(typeof(Event), @event.Id, @event.Timestamp, eventToUpdate.Timestamp);
                }

                EventConverter.Populate(eventToUpdate, @event);
                // The kind is only reassigned for nurse call, RTLS, custom connect and C4CS82
                // integrations. For any other integration the stored kind is left unchanged, even
                // if the caller sent a different one.
                if (
                        this.IsIntegrationNurseCall(eventToUpdate.Integration.Id) ||
                                this.IsIntegrationRtls(eventToUpdate.Integration.Id) ||
                                this.IsIntegrationCustomConnect(eventToUpdate.Integration.Id) ||
                                this.IsIntegrationC4CS82(eventToUpdate.Integration.Id))
                {
                    // Single throws if the requested kind id does not exist, so an unknown kind
                    // aborts the update before SaveChanges and nothing is written.
                    var eventKind = context.EventKinds.Single(item => item.Id == @event.Kind.Id);

                    var currentKind = eventToUpdate.Kind;

                    eventToUpdate.Kind = eventKind;
                }

                // Update static event elements of the event
                if (@event.StaticEventElementValues != null)
                {
                    foreach (var staticEventElement in @event.StaticEventElementValues)
                    {
                        // Each element value named by the caller must already exist, or Single
                        // throws and the whole update, the event fields included, is discarded
                        // unsaved. These values are not checked against their own timestamps.
                        StaticEventElementValueConverter.Populate(
                            context.StaticEventElementValues.Single(item => item.Id == staticEventElement.Id),
                            staticEventElement);
                    }
                }

                // The event, its kind and its element values are committed together in one
                // SaveChanges, so either all of them are stored or none are.
                context.SaveChanges();

                // Read the event and related entities from the database
                updatedEvent = EventConverter.Convert(eventToUpdate, false);
            }

            //// Remove obsolete Event locations and add missing ones for assignable evnets.
            this.RemoveExistingEventLocationsForNonAssignableEvents(updatedEvent.Integration.Id);
            // The location steps run after the context is disposed and the save is committed, each
            // against the stored state of the integration. Non-assignable locations are removed
            // first, then kinds that are gone are dropped from conditions, and only then are
            // missing locations added for this event.
            this.RemoveMissingEventKindsFromLocationConditions(updatedEvent.Integration.Id);
            this.AddMissingEventLocationsForAssignableEvent(updatedEvent.Integration.Id, updatedEvent.Id);

            return updatedEvent;
        }

        /// <summary>
        /// Same location steps as UpdateEvent, but the event is saved through
        /// UpdateEventAndAssignableLevels instead of the plain update path.
        /// </summary>
        public virtual EventDataContract RebuildIntegrationByUpdateEvent(EventDataContract @event)
        {
            var updatedEvent = this.UpdateEventAndAssignableLevels(@event);
            this.RemoveExistingEventLocationsForNonAssignableEvents(updatedEvent.Integration.Id);
            this.RemoveMissingEventKindsFromLocationConditions(updatedEvent.Integration.Id);
            this.AddMissingEventLocationsForAssignableEvent(updatedEvent.Integration.Id, updatedEvent.Id);

            return updatedEvent;
        }

        /// <summary>
        /// Once the event is deleted, its kind may no longer be used by any event of the
        /// integration, so location conditions that still reference that kind are pruned.
        /// </summary>
        public virtual void RebuildIntegrationByDeleteEvent(int eventId, int integrationId)
        {
            DeleteEvent(eventId, integrationId);
            RemoveMissingEventKindsFromLocationConditions(integrationId);
        }

        /// <summary>
        /// Get a specific event element
        /// </summary>
        /// <param name="id">
        /// The id of the event element
        /// </param>
        /// <returns>
        /// The specified event element
        /// </returns>
        public virtual EventElementDataContract GetEventElement(int id)
        {
            using (var context = new Context(this.connectionString))
            {
                return
                    EventElementConverter.Convert(
                            context.EventElements.Single(item => item.Id == id));
            }
        }

        /// <summary>
        /// Get the event elements of an integration.
        /// </summary>
        /// <param name="integrationId">
        /// The integration id
        /// </param>
        /// <returns>
        /// The event elements of the integration
        /// </returns>
        public virtual IEnumerable<EventElementDataContract> GetEventElementsByIntegration(int integrationId)
        {
            using (var context = new Context(this.connectionString))
            {
                // The first ToList runs the query, so the converter is applied in memory and not
                // inside the Entity Framework expression tree.
                var eventElements = context.EventElements.Where(item => item.Integration.Id == integrationId).ToList().Select(item=>
                {
                    return
                        EventElementConverter.Convert(
                            item);
                }).ToList();

                return eventElements;
            }
        }

        /// <summary>
        /// Get all event elements
        /// </summary>
        /// <returns>
        /// All event elements in the database
        /// </returns>
        public virtual IEnumerable<EventElementDataContract> GetEventElements()
        {
            using (var context = new Context(this.connectionString))
            {
                // The first ToList runs the query, so the converter is applied in memory, like the
                // conversion used by the other readers.
                return context.EventElements.ToList().Select(item => EventElementConverter.Convert(item)).ToList();
            }
        }

        /// <summary>
        /// Add a new event element
        /// </summary>
        /// <param name="eventElement">
        /// The event element to be added
        /// </param>
        /// <returns>
        /// The new event element
        /// </returns>
        public virtual EventElementDataContract AddEventElements(EventElementDataContract eventElement)
        {
            using (var context = new Context(this.connectionString))
            {
                var newEventElement = new EventElement();
                EventElementConverter.Populate(newEventElement, eventElement);
                // The integration is looked up by id in this context so the new element is
                // attached to the tracked row and not to a detached copy. Single throws if the id
                // is unknown.
                newEventElement.Integration =
                        context.Integrations.Single(item => item.Id == eventElement.Integration.Id);

                context.EventElements.Add(newEventElement);
                context.SaveChanges();

                return EventElementConverter.Convert(newEventElement);
            }
        }

        /// <summary>
        /// Add a new static event element value
        /// </summary>
        /// <param name="staticEventElementValue">
        /// The static event element value to be added
        /// </param>
        /// <returns>
        /// The new static event element value
        /// </returns>
        public virtual StaticEventElementValueDataContract AddStaticEventElementValue(
                StaticEventElementValueDataContract staticEventElementValue)
        {
            using (var context = new Context(this.connectionString))
            {
                var newStaticEventElementValue = new StaticEventElementValue();
                StaticEventElementValueConverter.Populate(newStaticEventElementValue, staticEventElementValue);
                // The value belongs to the integration of its event element. Line 205 then
                // resolves the element by template id within that same integration.
                newStaticEventElementValue.Integration =
                        context.Integrations.Single(item => item.Id == staticEventElementValue.EventElement.Integration.Id);
                // First is used, so if several elements in the integration share a template id,
                // whichever the database returns first is taken. If none match, it throws.
                newStaticEventElementValue.EventElement =
                        context.EventElements.First(
                                item =>
                                        item.TemplateId == staticEventElementValue.EventElement.TemplateId &&
                                                item.Integration.Id == newStaticEventElementValue.Integration.Id);
                // A value with no EventModel is stored without an event.
                // DeleteStaticEventElementValues skips such values.
                newStaticEventElementValue.Event =
                        staticEventElementValue.EventModel != null
                                ? context.Events.First(
                                        item =>
                                                item.TemplateId ==
                                                        staticEventElementValue.EventModel.TemplateId &&
                                                        item.Integration.Id == newStaticEventElementValue.Integration.Id)
                                : null;

                context.StaticEventElementValues.Add(newStaticEventElementValue);
                context.SaveChanges();

                return StaticEventElementValueConverter.Convert(newStaticEventElementValue);
            }
        }

        /// <summary>
        /// Update the properties of the event element
        /// </summary>
        /// <param name="eventElement">
        /// The event element with new properties
        /// </param>
        /// <returns>
        /// The updated event element if it was updated successfully
        /// </returns>
        public virtual EventElementDataContract UpdateEventElement(EventElementDataContract eventElement)
        {
            using (var context = new Context(this.connectionString))
            {
                //// Check if the element exists
                var eventElementModelUpdate =
                        context.EventElements.Single(
                                item =>
                                        item.Id == eventElement.Id);

                // The conflict is reported with typeof(Event) although the entity here is an event
                // element. The same applies at line 276.
                if (!eventElementModelUpdate.Timestamp.SequenceEqual(eventElement.Timestamp))
                {
                    throw new UpdateConflictException(typeof(Event), eventElement.Id, eventElement.Timestamp, eventElementModelUpdate.Timestamp);
                }

                EventElementConverter.Populate(eventElementModelUpdate, eventElement);

                context.SaveChanges();

                return EventElementConverter.Convert(eventElementModelUpdate);
            }
        }

        /// <summary>
        /// Update the properties of the static event element value
        /// </summary>
        /// <param name="staticEventElementValue">
        /// The static event element value with new properties
        /// </param>
        /// <returns>
        /// The updated static event element value
        /// </returns>
        public virtual StaticEventElementValueDataContract UpdateStaticEventElementValue(
            StaticEventElementValueDataContract staticEventElementValue)
        {
            using (var context = new Context(this.connectionString))
            {
                var staticEventElementValueToUpdate = context.StaticEventElementValues.Single(item => item.Id == staticEventElementValue.Id);

                if (!staticEventElementValueToUpdate.Timestamp.SequenceEqual(staticEventElementValue.Timestamp))
                {
                    throw new UpdateConflictException(typeof(Event), staticEventElementValue.Id, staticEventElementValue.Timestamp, staticEventElementValueToUpdate.Timestamp);
                }

                StaticEventElementValueConverter.Populate(staticEventElementValueToUpdate, staticEventElementValue);
                context.SaveChanges();

                return StaticEventElementValueConverter.Convert(staticEventElementValueToUpdate);
            }
        }

        /// <summary>
        /// Delete an event element from the database.
        /// </summary>
        /// <param name="id">
        /// The id of the event element that should be deleted
        /// </param>
        public virtual void DeleteEventElement(int id)
        {
            using (var context = new Context(this.connectionString))
            {
                var eventElement =
                        context.EventElements.Single(item => item.Id == id);

                // The entity is marked as deleted only after Single has confirmed it exists, so a
                // missing id throws before anything is changed.
                context.Entry(eventElement).State = EntityState.Deleted;
                context.SaveChanges();
            }
        }

        /// <summary>
        /// Delete an static event element value from the database.
        /// </summary>
        /// <param name="id">
        /// The id of the static event element value that should be deleted
        /// </param>
        public virtual void DeleteStaticEventElementValue(int id)
        {
            using (var context = new Context(this.connectionString))
            {
                var staticEventElementValue =
                        context.StaticEventElementValues.Single(item => item.Id == id);

                context.Entry(staticEventElementValue).State = EntityState.Deleted;
                context.SaveChanges();
            }
        }

        private void DeleteStaticEventElementValues(int eventId)
        {
            using (var context = new Context(this.connectionString))
            {
                // The e.Event != null test keeps values that have no event out of the match.
                var toRemoveStaticEventElemetValues =
                    context.StaticEventElementValues.Where(e => e.Event != null && e.Event.Id == eventId);

                // The query is enumerated while entity states are being changed, and all the
                // deletions are saved together in one call at line 332.
                foreach(var toRemove in toRemoveStaticEventElemetValues)
                    context.Entry(toRemove).State = EntityState.Deleted;

                context.SaveChanges();
            }
        }

        #region EventKind

        /// <summary>
        /// Add a new event kind
        /// </summary>
        /// <param name="eventKind">
        /// The event kind that should be added
        /// </param>
        /// <returns>
        /// THe new event kind
        /// </returns>
        public virtual EventKindDataContract AddEventKind(EventKindDataContract eventKind)
        {
            using (var context = new Context(this.connectionString))
            {
                // The id is generated here rather than by the database, so the key is known before
                // SaveChanges.
                var newEventKind = new EventKind {Id = Guid.NewGuid()};
                EventTypeConverter.Populate(newEventKind, eventKind);
                context.EventKinds.Add(newEventKind);
                context.SaveChanges();

                return EventTypeConverter.Convert(newEventKind);
            }
        }

        /// <summary>
        /// Update the properties of the event kind
        /// </summary>
        /// <param name="eventKind">
        /// The event kind with new properties
        /// </param>
        /// <returns>
        /// The updated event kind
        /// </returns>
        public virtual EventKindDataContract UpdateEventKind(EventKindDataContract eventKind)
        {
            using (var context = new Context(this.connectionString))
            {
                var eventKindToUpdate = context.EventKinds.Single(item => item.Id == eventKind.Id);

                if (!eventKindToUpdate.Timestamp.SequenceEqual(eventKind.Timestamp))
                {
                    throw new UpdateConflictException(typeof(EventKind), eventKind.Id, eventKind.Timestamp, eventKindToUpdate.Timestamp);
                }

                EventTypeConverter.Populate(eventKindToUpdate, eventKind);
                context.SaveChanges();

                return EventTypeConverter.Convert(eventKindToUpdate);
            }
        }

        /// <summary>
        /// Remove an event kind from the database
        /// </summary>
        /// <param name="id">
        /// The id of the event kind that should be deleted
        /// </param>
        public virtual void DeleteEventKind(Guid id)
        {
            var dataLinkRepository = new DataLinkRepository();
            // The data link check runs in its own repository before this context is opened, so the
            // kind is only deleted after that check has been passed.
            dataLinkRepository.AssertAndEffectuateDataLink<EventKindDataContract>(id);

            using (var context = new Context(this.connectionString))
            {
                var eventKind =
                        context.EventKinds.Single(item => item.Id == id);

                context.Entry(eventKind).State = EntityState.Deleted;
                context.SaveChanges();
            }
        }

        /// <summary>
        /// Get a specific event kind
        /// </summary>
        /// <param name="id">
        /// The id of the event kind
        /// </param>
        /// <returns>
        /// The specified event kind
        /// </returns>
        public virtual EventKindDataContract GetEventKind(Guid id)
        {
            using (var context = new Context(this.connectionString))
            {
                var eventKind = context.EventKinds.Single(item => item.Id == id);

                return EventTypeConverter.Convert(eventKind);
            }
        }

        /// <summary>
        /// Get all event kinds
        /// </summary>
        /// <returns>
        /// All event kinds in the database
        /// </returns>
        public virtual IEnumerable<EventKindDataContract> GetEventKinds()
        {
            using (var context = new Context(this.connectionString))
            {
                var result =
                        context.EventKinds.Where(item => item.IconRef == Guid.Empty)
                            .ToList()
                            .OrderBy(kind => kind.Name)
                            .Select(o => EventTypeConverter.Convert(o)).ToList();

                return result;
            }
        }

        public virtual IEnumerable<EventKindDataContract> GetEventKinds(int integrationId)
        {
            using (var context = new Context(connectionString))
            {
                var integration = context.Integrations
                    .Single(a => a.Id == integrationId);

                // integration.Events and each Kind are read lazily while the context is still
                // open. Grouping by Id returns each kind once, even when several events share it.
                var eventKinds = integration.Events
                    .Select(a => a.Kind)
                    .GroupBy(a => a.Id)
                    .Select(a => a.First())
                    .Select(a => EventTypeConverter.Convert(a))
                    .ToList();

                return eventKinds;
            }
        }

        public virtual IEnumerable<EventKindDataContract> GetEventKindsByOrganizationsAndSite(IEnumerable<int> organizationIds, int siteId)
        {
            var result = new List<EventKindDataContract>();

            using (var context = new Context(this.connectionString))
            {
                // The site filter runs in the database. The organization test and the walk through
                // events run in memory on lazily loaded collections, so they need the open
                // context.
                var eventKinds = context.Integrations
                    .Where(item => item.Site.Id == siteId)
                    .ToList()
                    .Where(item => item.Organizations.Any(org => organizationIds.Contains(org.Id)))
                    .SelectMany(item => item.Events)
                    .Select(evt => evt.Kind)
                    .Distinct()
                    .Union(context.EventKinds.Where(item => item.Name == "None"))
                    .Select(item => EventTypeConverter.Convert(item));

                // AddRange materializes the query before the context is disposed at the end of the
                // using block.
                result.AddRange(eventKinds);
            }

            return result;
        }

        #endregion

        #region Integration

        /// <summary>
        /// Get a specific integration
        /// </summary>
        /// <param name="id">
        /// The id of the integration
        /// </param>
        /// <returns>
        /// The specified integration
        /// </returns>
        public virtual IntegrationDataContract GetIntegration(int id)
        {
            using (var context = new Context(this.connectionString))
            {
                // Driver settings and their enum options are loaded eagerly so that
                // IntegrationConverter can read them without a live context.
                var integration = context.Integrations
                    .Include(i => i.EventManager)
                    .Include(i => i.Driver)
                    .Include(i => i.Driver.Settings)
                    .Include(i => i.Driver.Settings.Select(e => e.EnumOptions))
                    .Single(item => item.Id == id);

                return IntegrationConverter.Convert(integration);
            }
        }

        /// <summary>
        /// Get lite version of specific integration (without most of dependencies)
        /// </summary>
        /// <param name="id">The id of the integration</param>
        /// <returns>The specified integration</returns>
        public virtual IntegrationLiteWithModuleDataContract GetIntegrationLite(int id)
        {
            using (var context = new Context(connectionString))
            {
                var integration = context.Integrations
                    .Include(i => i.EventManager)
                    .Single(item => item.Id == id);

                return IntegrationConverter.ConvertWithModule(integration);
            }
        }

        public virtual ModuleDataContract GetModuleByIntegration(int integrationId)
        {
            using (var context = new Context(this.connectionString))
            {
                var integration = context.Integrations
                    .Single(item => item.Id == integrationId);

                // An integration without a module returns null instead of throwing.
                var module = integration.Module == null
                    ? null
                    : ModuleConverter.Convert(integration.Module);

                return module;
            }
        }
        #endregion
    }
}
