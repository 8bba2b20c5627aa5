/*
 * Maps event assignments between the module contract and the service contract, including their
 * list of event conditions. Each condition goes through the matching
 * EventConditionConverter.Convert overload. Priority is cast between an int and the service enum
 * in each direction. Both directions reject a null assignment with ArgumentNullException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Modules.Services.Converters
{
	public static class EventAssignmentConverter
	{
		#region Conversion Methods

		/// <summary>
		/// The incoming EventConditions must be non-null here. Every condition is converted and
		/// added, in order, to a freshly created list.
		/// </summary>
		public static EventAssignmentDataContract Convert(this Unite.Modules.Services.DataContracts.EventAssignmentDataContract moduleEventAssignment)
		{
			if (moduleEventAssignment == null)
				throw new ArgumentNullException(nameof(moduleEventAssignment));
			var eventAssignment = new EventAssignmentDataContract
			{
				ModuleEventAssignmentId = moduleEventAssignment.Id,
				Description = moduleEventAssignment.Description,
				Priority = (EventAssignmentPriorityEnumDataContract)moduleEventAssignment.EventPriority,
				EventConditions = new List<EventConditionDataContract>(),
				ModuleEventId = moduleEventAssignment.EventId
			};
			// A null entry in the list makes EventConditionConverter.Convert throw
			// ArgumentNullException.
			foreach (var item in moduleEventAssignment.EventConditions)
				eventAssignment.EventConditions.Add(item.Convert());
			return eventAssignment;
		}

		/// <summary>
		/// Here a null EventConditions list passes through as null because of the ?. operator. The
		/// int priority is taken from the enum's underlying value.
		/// </summary>
		public static Unite.Modules.Services.DataContracts.EventAssignmentDataContract Convert(this EventAssignmentDataContract serviceEventAssignment)
		{
			if (serviceEventAssignment == null)
				throw new ArgumentNullException(nameof(serviceEventAssignment));
			var eventAssignment = new Unite.Modules.Services.DataContracts.EventAssignmentDataContract
			{
				Id = serviceEventAssignment.ModuleEventAssignmentId,
				EventId = serviceEventAssignment.ModuleEventId,
				Description = serviceEventAssignment.Description,
				EventPriority = (int)serviceEventAssignment.Priority,
				EventConditions = serviceEventAssignment.EventConditions?.Select(a => a.Convert()).ToArray()
			};
			return eventAssignment;
		}

		#endregion
	}
}
