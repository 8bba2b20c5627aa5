/*
 * Carries a location condition's EventValue between the module and service contracts in both
 * directions. The service side is reached through the Services namespace alias.
 */
#pragma warning disable 1591

namespace Ascom.Unite.Modules.Services.Converters
{
	using System;

	using Ascom.Unite.Modules.Services.DataContracts;

	using Services = Ascom.Unite.Services.DataContracts;

	public static class LocationConditionConverter
	{
		#region Public Methods and Operators

		public static Services.LocationConditionDataContract Convert(
			this LocationConditionDataContract moduleDataContract)
		{
			// A null argument throws ArgumentNullException, here and in the reverse method.
			if (moduleDataContract == null)
			{
				throw new ArgumentNullException("moduleDataContract");
			}

			return new Services.LocationConditionDataContract { EventValue = moduleDataContract.EventValue };
		}

		public static LocationConditionDataContract Convert(
			this Services.LocationConditionDataContract serviceDataContract)
		{
			if (serviceDataContract == null)
			{
				throw new ArgumentNullException("serviceDataContract");
			}

			// EventValue is the only field copied.
			return new LocationConditionDataContract() { EventValue = serviceDataContract.EventValue };
		}

		#endregion
	}
}
