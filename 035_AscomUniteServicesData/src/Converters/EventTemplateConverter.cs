/*
 * Maps event templates between the entity model and the data contract in both directions. Convert
 * builds a fresh contract: it translates Kind through EventTypeConverter and maps each static
 * element template with the Convert extension for that element type. Populate writes the editable
 * text and flag properties onto an existing entity and leaves identity and structure alone.
 */
using System;
using System.Linq;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Services.Data.Converters
{
    /// <summary>
    /// Provides extension methods for "event template" related objects.
    /// </summary>
    static class EventTemplateConverter
    {
        /// <summary>
        /// Converts the source data model to target data contract.
        /// </summary>
        /// <param name="modelEvent">The source data model.</param>
        /// <returns>The data contract model.</returns>
        public static EventTemplateDataContract Convert(this EventTemplate modelEvent)
        {
            if (modelEvent == null)
                throw new ArgumentNullException("modelEvent");

            // When the entity's static element template collection is null,
            // StaticEventElementValues stays null rather than becoming an empty list. Otherwise
            // ToList takes a snapshot of the collection before each item is mapped.
            return new EventTemplateDataContract
            {
                Id = modelEvent.Id,
                Timestamp = modelEvent.Timestamp,
                Name = modelEvent.Name,
                Description = modelEvent.Description,
                AssignableLevels = modelEvent.AssignableLevels,
                Kind = EventTypeConverter.Convert(modelEvent.Kind),
                ModuleEventId = modelEvent.ModuleEventId,
                ShowInView = modelEvent.ShowInView,
                Dispatchable = modelEvent.Dispatchable,
                OperatorMode = modelEvent.OperatorMode,
                RunMessagingEscalation = modelEvent.RunMessagingEscalation,
                ExternalClear = modelEvent.ExternalClear,
                ShowInMapping = modelEvent.ShowInMapping,
                AllowMapping = modelEvent.AllowMapping,
                StaticEventElementValues = modelEvent.StaticEventElementTemplates != null ? modelEvent.StaticEventElementTemplates.ToList().Select(ev => ev.Convert()).ToList() : null
            };
        }

        /// <summary>
        /// Populates the source data contract into the target data model.
        /// </summary>
        /// <param name="target">The target model.</param>
        /// <param name="source">The source data contract.</param>
        public static void Populate(this EventTemplate target, EventTemplateDataContract source)
        {
            // Source is checked before target, so a call with both null reports source.
            if (source == null)
                throw new ArgumentNullException("source");

            if (target == null)
                throw new ArgumentNullException("target");

            // Only the eleven properties below are copied. Id, Timestamp, Kind and the static
            // element templates on the target keep their current values, so those travel only from
            // entity to contract.
            target.Name = source.Name;
            target.Description = source.Description;
            target.AssignableLevels = source.AssignableLevels;
            target.ModuleEventId = source.ModuleEventId;
            target.ShowInView = source.ShowInView;
            target.Dispatchable = source.Dispatchable;
            target.OperatorMode = source.OperatorMode;
            target.RunMessagingEscalation = source.RunMessagingEscalation;
            target.ExternalClear = source.ExternalClear;
            target.ShowInMapping = source.ShowInMapping;
            target.AllowMapping = source.AllowMapping;
        }
    }
}
