/*
 * Maps condition templates to their data contract, and copies a contract's comparison, element and
 * value onto an existing template.
 */
using System;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Services.Data.Converters
{
    internal static class EventConditionTemplateConverter
    {
        public static EventConditionTemplateDataContract Convert(this EventConditionTemplate source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("modelEventConditionTemplate");
            }

            // Comparison is cast from the stored int to the contract enum here, and back to int in
            // Populate.
            var result = new EventConditionTemplateDataContract()
            {
                Id = source.Id,
                Timestamp = source.Timestamp,
                EventElementId = source.EventElementId,
                EventElementValue = source.EventElementValue,
                Comparison = (EventConditionComparisonEnumDataContract)source.Comparison
            };
            return result;
        }

        public static void Populate(this EventConditionTemplate target, EventConditionTemplateDataContract source)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            // Id and Timestamp on the target are not touched, so a newly created template keeps
            // its default Id.
            target.Comparison = (int)source.Comparison;
            target.EventElementId = source.EventElementId;
            target.EventElementValue = source.EventElementValue;
        }
    }
}
