/*
 * Converts an event kind entity to its data contract and writes the editable fields back, throwing
 * ArgumentNullException when either argument is null.
 */
using System;

using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Services.Data.Converters
{
    internal static class EventTypeConverter
    {
        public static EventKindDataContract Convert(this EventKind model)
        {
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }

            // AssignmentRule is stored as an integer on the entity and cast to the contract enum,
            // so an integer with no matching member passes through as an undefined enum value.
            return new EventKindDataContract
            {
                Id = model.Id,
                Timestamp = model.Timestamp,
                Name = model.Name,
                Description = model.Description,
                EventCategory = model.EventCategory,
                IconRef = model.IconRef,
                AssignmentRule = (EventKindAssignmentRuleEnumDataContract)model.AssignmentRule
            };
        }

        public static void Populate(this EventKind target, EventKindDataContract source)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            target.Name = source.Name;
            target.Description = source.Description;
            target.EventCategory = source.EventCategory;
            // The enum is cast back to its integer value, the reverse of Convert; Id and Timestamp
            // are not written here.
            target.AssignmentRule = (int)source.AssignmentRule;
            target.IconRef = source.IconRef;
        }
    }
}
