/*
 * Converts a single event condition between the module contract and the service contract. The
 * element id and value are copied as they are. The comparison moves between an int ComparisonId
 * and the service comparison enum, and both directions throw ArgumentNullException for null input.
 */
using System;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Modules.Services.Converters
{
	public static class EventConditionConverter
	{
		#region Conversion Methods

		public static EventConditionDataContract Convert(this Unite.Modules.Services.DataContracts.EventConditionDataContract moduleEventCondition)
		{
			if (moduleEventCondition == null)
				throw new ArgumentNullException(nameof(moduleEventCondition));
			// The int is cast to the enum with no range check, so an id with no named member still
			// converts and keeps its numeric value.
			return new EventConditionDataContract
			{
				EventElementId = moduleEventCondition.EventElementId,
				EventElementValue = moduleEventCondition.EventElementValue,
				Comparison = (EventConditionComparisonEnumDataContract)moduleEventCondition.ComparisonId
			};
		}

		public static Unite.Modules.Services.DataContracts.EventConditionDataContract Convert(this EventConditionDataContract serviceEventCondition)
		{
			if (serviceEventCondition == null)
				throw new ArgumentNullException(nameof(serviceEventCondition));
			// The reverse cast returns the enum's underlying number, so a round trip returns the
			// same ComparisonId.
			return new Unite.Modules.Services.DataContracts.EventConditionDataContract
			{
				EventElementId = serviceEventCondition.EventElementId,
				EventElementValue = serviceEventCondition.EventElementValue,
				ComparisonId = (int)serviceEventCondition.Comparison
			};
		}

		#endregion
	}
}
