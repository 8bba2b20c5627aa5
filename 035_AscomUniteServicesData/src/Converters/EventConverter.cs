using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.Services.Data.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Ascom.Unite.Services.Data.Converters
{
    /// <summary>
    /// Translates between database and some external type
    /// </summary>
    static class EventConverter
    {
        /// <summary>
        /// Converts an <see cref="Event" /> logic item to a data contract type.
        /// </summary>
        /// <param name="event">The <see cref="Event" /> container type.</param>
        /// <param name="excludeLocations">Whether the locations are left out.</param>
        /// <returns>The converted data contract type.</returns>
        public static EventDataContract Convert(this Event @event, bool excludeLocations = false)
        {
            // Kind and Integration are null-checked, but Locations and CatchNetProcedures are
            // always enumerated, and Locations is still read when excludeLocations is false, so
            // those collections must be loaded and non-null. GroupRef takes the kind's Id, or
            // Guid.Empty when Kind is null; IconRef takes the event's own stored IconRef.
            return new EventDataContract
            {
                Id = @event.Id,
                Timestamp = @event.Timestamp,
                Name = @event.Name,
                Kind = @event.Kind != null ? @event.Kind.Convert() : null,
                ModuleEventId = @event.ModuleEventId,
                AssignableLevels = @event.AssignableLevels,
                ShowInView = @event.ShowInView,
                Dispatchable = @event.Dispatchable,
                OperatorMode = @event.OperatorMode,
                ExternalClear = @event.ExternalClear,
                RunMessagingEscalation = @event.RunMessagingEscalation,
                Description = @event.Description,
                Locations = excludeLocations ? null : (from location in @event.Locations select location.Convert()).ToList(),
                Integration = @event.Integration != null ? @event.Integration.ConvertWithoutEvents() : null,
                CatchNetProcedures = (@event.CatchNetProcedures.Select(cnp => cnp.Convert())).ToList(),
                StaticEventElementValues = (@event.StaticEventElementValues?.Select(see => see.Convert()).ToList()),
                ShowInMapping = @event.ShowInMapping,
                AllowMapping = @event.AllowMapping,
                TemplateId = @event.TemplateId,
                LogCategory = @event.LogCategory,
                GroupRef = @event.Kind?.Id ?? default(Guid),
                IconRef = @event.IconRef,
                UniteId = @event.UniteId
            };
        }

        /// <summary>
        /// Converts an event together with its assignments, leaving out locations, integration,
        /// procedures and static element values so that no related data beyond the kind and
        /// assignments is read.
        /// </summary>
        public static EventDataContract ConvertEventWithEventAssignment(this Event @event)
        {
            // A null EventAssignments becomes an empty list rather than null, so callers can
            // enumerate the result without a null check.
            return new EventDataContract
            {
                Id = @event.Id,
                Timestamp = @event.Timestamp,
                Name = @event.Name,
                Kind = @event.Kind != null ? @event.Kind.Convert() : null,
                ModuleEventId = @event.ModuleEventId,
                AssignableLevels = @event.AssignableLevels,
                ShowInView = @event.ShowInView,
                Dispatchable = @event.Dispatchable,
                OperatorMode = @event.OperatorMode,
                ExternalClear = @event.ExternalClear,
                RunMessagingEscalation = @event.RunMessagingEscalation,
                Description = @event.Description,
                Locations = null,
                Integration = null,
                CatchNetProcedures = null,
                StaticEventElementValues = null,
                ShowInMapping = @event.ShowInMapping,
                AllowMapping = @event.AllowMapping,
                TemplateId = @event.TemplateId,
                LogCategory = @event.LogCategory,
                GroupRef = @event.Kind?.Id ?? default(Guid),
                IconRef = @event.IconRef,
                UniteId = @event.UniteId,
                EventAssignments = @event.EventAssignments != null ? (from eventAssignment in @event.EventAssignments select eventAssignment.Convert()).ToList() : new List<EventAssignmentDataContract>()
            };
        }

        /// <summary>
        /// Converts an <see cref="Event" /> logic item to a db lite data contract
        /// <para>Based on <see cref="EventDataContract" /></para>
        /// </summary>
        /// <param name="event">The <see cref="Event" /> container.</param>
        /// <returns>The converted data contract type.<see cref="EventLiteDataContract" />.</returns>
        public static EventLiteDataContract ConvertLite(this Event @event)
        {
            // The lite form carries no locations, integration, procedures, group or icon
            // reference, so only Kind is navigated and it is null-checked.
            return new EventLiteDataContract
            {
                Id = @event.Id,
                Timestamp = @event.Timestamp,
                Name = @event.Name,
                ModuleEventId = @event.ModuleEventId,
                AssignableLevels = @event.AssignableLevels,
                ShowInView = @event.ShowInView,
                Dispatchable = @event.Dispatchable,
                OperatorMode = @event.OperatorMode,
                ExternalClear = @event.ExternalClear,
                RunMessagingEscalation = @event.RunMessagingEscalation,
                Description = @event.Description,
                Kind = @event.Kind != null ? @event.Kind.Convert() : null,
                ShowInMapping = @event.ShowInMapping,
                AllowMapping = @event.AllowMapping,
                TemplateId = @event.TemplateId,
                LogCategory = @event.LogCategory
            };
        }

        /// <summary>
        /// Converts an <see cref="Event" /> data contract type to a db lite version.
        /// </summary>
        /// <param name="event">The <see cref="EventDataContract" /> container.</param>
        /// <returns>The converted data contract type.<see cref="EventLiteDataContract" />.</returns>
        public static EventLiteDataContract ConvertLite(this EventDataContract @event)
        {
            // TemplateId and LogCategory are not copied here, so a lite contract built from a full
            // contract carries their defaults, unlike one built from the stored event.
            return new EventLiteDataContract
            {
                Id = @event.Id,
                Timestamp = @event.Timestamp,
                Name = @event.Name,
                ModuleEventId = @event.ModuleEventId,
                AssignableLevels = @event.AssignableLevels,
                ShowInView = @event.ShowInView,
                Dispatchable = @event.Dispatchable,
                OperatorMode = @event.OperatorMode,
                ExternalClear = @event.ExternalClear,
                RunMessagingEscalation = @event.RunMessagingEscalation,
                Description = @event.Description,
                Kind = @event.Kind,
                ShowInMapping = @event.ShowInMapping,
                AllowMapping = @event.AllowMapping
            };
        }

        /// <summary>
        /// Converts an <see cref="Event" /> logic item to a db lite data contract
        /// </summary>
        /// <param name="event">The <see cref="Event" /> container.</param>
        /// <returns>The converted data contract type.<see cref="EventLiteWithLocationsLiteDataContract" />.</returns>
        public static EventLiteWithLocationsLiteDataContract ConvertLiteWithLocationsLite(this Event @event)
        {
            // Integration is dereferenced without a check, so the event must have its integration
            // loaded; a missing Module yields ModuleId 0. Locations and CatchNetProcedures must
            // also be non-null.
            return new EventLiteWithLocationsLiteDataContract
            {
                Id = @event.Id,
                Timestamp = @event.Timestamp,
                Name = @event.Name,
                Kind = @event.Kind != null ? @event.Kind.Convert() : null,
                ModuleEventId = @event.ModuleEventId,
                AssignableLevels = @event.AssignableLevels,
                ShowInView = @event.ShowInView,
                Dispatchable = @event.Dispatchable,
                OperatorMode = @event.OperatorMode,
                ExternalClear = @event.ExternalClear,
                RunMessagingEscalation = @event.RunMessagingEscalation,
                Description = @event.Description,
                IntegrationId = @event.Integration.Id,
                ModuleId = @event.Integration.Module?.Id ?? 0,
                Locations = (from location in @event.Locations select location.ConvertLite()).ToList(),
                CatchNetProcedures = (@event.CatchNetProcedures.Select(cnp => cnp.Convert())).ToList(),
                ShowInMapping = @event.ShowInMapping,
                AllowMapping = @event.AllowMapping
            };
        }

        /// <summary>
        /// Populates an <see cref="Event" /> with the contents of an <see cref="EventDataContract">event type.</see>
        /// </summary>
        /// <param name="target">The <see cref="Event" /> container.</param>
        /// <param name="source">The <see cref="EventDataContract" /> container.</param>
        public static void Populate(this Event target, EventDataContract source)
        {
            // The source is checked before the target, so when both are null the exception names
            // source.
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            // Only editable fields are copied; Id, Timestamp, Kind, ModuleEventId,
            // AssignableLevels, TemplateId and the related collections on the stored record keep
            // their values.
            target.Name = source.Name;
            target.Description = source.Description;
            target.ShowInView = source.ShowInView;
            target.Dispatchable = source.Dispatchable;
            target.OperatorMode = source.OperatorMode;
            target.ExternalClear = source.ExternalClear;
            target.RunMessagingEscalation = source.RunMessagingEscalation;
            target.ShowInMapping = source.ShowInMapping;
            target.AllowMapping = source.AllowMapping;
            target.LogCategory = source.LogCategory;
            // IconRef on the contract is filled from the event's own IconRef by Convert, so a round
            // trip through Convert writes the stored value back here.
            target.IconRef = source.IconRef;
        }

        /// <summary>
        /// Builds a template from an event contract. With generateNewId false the event's
        /// TemplateId is reused, and a fresh Guid is created only when it is null; with true a
        /// fresh Guid is always used.
        /// </summary>
        public static EventTemplateDataContract Convert(this EventDataContract item, bool generateNewId)
        {
            if (item == null)
            {
                // The parameter name reported is "event", not "item".
                throw new ArgumentNullException("event");
            }

            return new EventTemplateDataContract()
            {
                Id = generateNewId ? Guid.NewGuid() : item.TemplateId ?? Guid.NewGuid(),
                Timestamp = item.Timestamp,
                AllowMapping = item.AllowMapping,
                AssignableLevels = item.AssignableLevels,
                Description = item.Description,
                Dispatchable = item.Dispatchable,
                OperatorMode = item.OperatorMode,
                ExternalClear = item.ExternalClear,
                Kind = item.Kind,
                ModuleEventId = item.ModuleEventId,
                Name = item.Name,
                ShowInMapping = item.ShowInMapping,
                ShowInView = item.ShowInView,
                RunMessagingEscalation = item.RunMessagingEscalation
            };
        }
    }
}
