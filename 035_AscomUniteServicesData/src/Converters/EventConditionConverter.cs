/*
 * Converts event conditions from model to contract, updates a model from a contract, and derives a
 * condition template contract from a condition contract. Comparison crosses between int and
 * EventConditionComparisonEnumDataContract by cast, so both sides need matching numeric values.
 */
using System;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Services.Data.Converters
{
    internal static class EventConditionConverter
    {
        public static EventConditionDataContract Convert(this EventCondition source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("modelEventCondition");
            }

            var result = new EventConditionDataContract()
            {
                Id = source.Id,
                Timestamp = source.Timestamp,
                EventElementId = source.EventElementId,
                EventElementValue = source.EventElementValue,
                Comparison = (EventConditionComparisonEnumDataContract)source.Comparison,
                TemplateId = source.TemplateId
            };

            return result;
        }

        public static void Populate(this EventCondition target, EventConditionDataContract source)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            // Id and Timestamp are copied too. A new EventCondition filled here takes the
            // contract's Id, which is 0 for a condition the assignment merge treats as new.
            target.Id = source.Id;
            target.Timestamp = source.Timestamp;
            target.EventElementId = source.EventElementId;
            target.EventElementValue = source.EventElementValue;
            target.Comparison = (int)source.Comparison;
        }

        public static EventConditionTemplateDataContract Convert(this EventConditionDataContract item, bool generateNewId)
        {
            if (item == null)
            {
                throw new ArgumentNullException("eventCondition");
            }

            // Comparison stays the contract enum, so no cast is needed on this path.
            var eventConditionTemplateDataContract = new EventConditionTemplateDataContract
            {
                Timestamp = item.Timestamp,
                EventElementId = item.EventElementId,
                Comparison = item.Comparison,
                EventElementValue = item.EventElementValue
            };

            // Uses the same Id rule as the assignment template path. generateNewId forces a new
            // Guid; otherwise TemplateId is used, and a new Guid is made only when TemplateId is
            // null.
            if (generateNewId)
            {
                eventConditionTemplateDataContract.Id = Guid.NewGuid();
            }
            else
            {
                eventConditionTemplateDataContract.Id = item.TemplateId ?? Guid.NewGuid();
            }

            return eventConditionTemplateDataContract;
        }
    }
}
