/*
 * Maps event assignment templates to their data contract and rebuilds an existing template from a
 * contract. Convert always returns a condition list, empty when the model has none. Populate
 * discards the target's condition templates and recreates them from the contract.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;
using LinqKit;

namespace Ascom.Unite.Services.Data.Converters
{
    internal static class EventAssignmentTemplateConverter
    {
        public static EventAssignmentTemplateDataContract Convert(this EventAssignmentTemplate source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("modelEventAssignmentTemplate");
            }

            var result = new EventAssignmentTemplateDataContract()
            {
                Id = source.Id,
                Timestamp = source.Timestamp,
                EventId = source.EventId,
                Description = source.Description,
                Priority = (EventAssignmentPriorityEnumDataContract)source.EventPriority,
                EventConditionTemplates = source.ConditionTemplates != null ? source.ConditionTemplates.Select(conditionTemplate => conditionTemplate.Convert()).ToList() : new List<EventConditionTemplateDataContract>(),
                ModuleEventAssignmentId = source.ModuleEventAssignmentId
            };

            return result;
        }

        public static void Populate(this EventAssignmentTemplate target, EventAssignmentTemplateDataContract source)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            // The template's Id and Timestamp are not written.
            target.Description = source.Description;
            target.EventId = source.EventId;
            target.EventPriority = (int)source.Priority;
            target.ModuleEventAssignmentId = source.ModuleEventAssignmentId;

            // Because the list is cleared first, a null EventConditionTemplates on the source
            // leaves the target with no conditions. Rebuilt conditions get only comparison,
            // element and value from their Populate, so their Ids start at the default.
            target.ConditionTemplates.Clear();
            if (source.EventConditionTemplates != null)
            {
                source.EventConditionTemplates.ForEach(item =>
                {
                    var modelCondition = new EventConditionTemplate();
                    modelCondition.Populate(item);
                    target.ConditionTemplates.Add(modelCondition);
                });
            }
        }
    }
}
