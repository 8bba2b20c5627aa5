/*
 * Maps event assignments from model to data contract, applies contract edits onto an existing
 * model, and turns an assignment contract into a template contract. The template path passes the
 * same generateNewId flag to each condition. An assignment and its conditions therefore either all
 * get fresh Guids or all reuse their recorded template Ids where present. Populate builds new
 * conditions through the EventCondition Populate method.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;
using LinqKit;

namespace Ascom.Unite.Services.Data.Converters
{
    internal static class EventAssignmentConverter
    {
        public static EventAssignmentDataContract Convert(this EventAssignment source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("modelEventAssignment");
            }

            // Only the integration's Id is carried, in a new contract object. Event must be
            // non-null, since both its Id and its ModuleEventId are read. Missing conditions
            // become an empty list.
            var result = new EventAssignmentDataContract()
            {
                Id = source.Id,
                Timestamp = source.Timestamp,
                EventId = source.Event.Id,
                ModuleEventId = source.Event.ModuleEventId,
                Priority = (EventAssignmentPriorityEnumDataContract)source.EventPriority,
                Description = source.Description,
                Integration = source.Integration != null ?
                    new IntegrationDataContract()
                    {
                        Id = source.Integration.Id
                    } : null,
                EventConditions = source.Conditions != null ? source.Conditions.Select(condition => condition.Convert()).ToList() : new List<EventConditionDataContract>(),
                ModuleEventAssignmentId = source.ModuleEventAssignmentId,
                TemplateId = source.TemplateId
            };
            return result;
        }

        public static void Populate(this EventAssignment target, EventAssignmentDataContract source)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            target.Id = source.Id;
            target.Description = source.Description;
            target.EventPriority = (int)source.Priority;
            target.ModuleEventAssignmentId = source.ModuleEventAssignmentId;
            // Conditions are merged, not replaced. An Id of 0 marks a new condition to append, and
            // a known Id updates that condition's comparison, element and value. An unknown
            // non-zero Id is ignored, and target conditions absent from the source are kept.
            if (source.EventConditions != null)
            {
                source.EventConditions.ForEach(item =>
                {
                    if (item.Id == 0)
                    {
                        var eventCondition = new EventCondition();
                        eventCondition.Populate(item);
                        target.Conditions.Add(eventCondition);
                    }
                    else if (target.Conditions.Any(c => c.Id == item.Id))
                    {
                        // Single requires exactly one target condition with this Id. The Any check
                        // above rules out zero matches, so target Ids must be unique.
                        target.Conditions.Single(c => c.Id == item.Id).Comparison = (int)item.Comparison;
                        target.Conditions.Single(c => c.Id == item.Id).EventElementId = item.EventElementId;
                        target.Conditions.Single(c => c.Id == item.Id).EventElementValue = item.EventElementValue;
                    }
                });
            }
        }

        public static EventAssignmentTemplateDataContract Convert(this EventAssignmentDataContract item, bool generateNewId)
        {
            if (item == null)
            {
                throw new ArgumentNullException("eventAssignment");
            }

            // EventId on the template takes the assignment's ModuleEventId, not its EventId.
            var eventAssignmentTemplateDataContract = new EventAssignmentTemplateDataContract
            {
                Timestamp = item.Timestamp,
                Description = item.Description,
                EventId = item.ModuleEventId,
                ModuleEventAssignmentId = item.ModuleEventAssignmentId,
                Priority = item.Priority,
                EventConditionTemplates = item.EventConditions != null ? item.EventConditions.Select(condition => condition.Convert(generateNewId)).ToList() : null
            };

            // With generateNewId, every call gives a new Guid. Otherwise the recorded TemplateId
            // is reused, and a null TemplateId still yields a fresh Guid.
            if (generateNewId)
            {
                eventAssignmentTemplateDataContract.Id = Guid.NewGuid();
            }
            else
            {
                eventAssignmentTemplateDataContract.Id = item.TemplateId ?? Guid.NewGuid();
            }

            return eventAssignmentTemplateDataContract;
        }
    }
}
