/*
 * Maps diversions between the module and service contracts in both directions. The module
 * DiversionConditions array and the service Conditions array are converted item by item through
 * DiversionConditionConverter, so diversions and conditions recurse into each other.
 */
#pragma warning disable 1591

namespace Ascom.Unite.Modules.Services.Converters
{
	using System;
    using System.Linq;

	using Ascom.Unite.Modules.Services.DataContracts;

	public static class DiversionConverter
	{
		#region Public Methods and Operators

		public static Ascom.Unite.Services.DataContracts.DiversionDataContract Convert(
			this DiversionDataContract diversion)
		{
			if (diversion == null)
			{
				throw new ArgumentNullException("diversion");
			}

			// CallId and Disabled copy straight across. A null conditions array stays null, and a
			// null element inside it makes the condition converter throw.
			return new Ascom.Unite.Services.DataContracts.DiversionDataContract
				   {
				       CallId = diversion.CallId, 
				       Disabled = diversion.Disabled, 
				       Conditions =
				           diversion.DiversionConditions == null
				               ? null
				               : diversion.DiversionConditions.Select(
				                   condition => condition.Convert()).ToArray()
				   };
		}

		public static DiversionDataContract Convert(
			this Ascom.Unite.Services.DataContracts.DiversionDataContract diversion)
		{
			if (diversion == null)
			{
				throw new ArgumentNullException("diversion");
			}

			// In the reverse direction, the service Conditions fill DiversionConditions, with the
			// same null handling.
			return new DiversionDataContract()
				   {
				       CallId = diversion.CallId, 
				       Disabled = diversion.Disabled, 
				       DiversionConditions =
				           diversion.Conditions == null
				               ? null
				               : diversion.Conditions.Select(condition => condition.Convert()).ToArray()
				   };
		}

		#endregion		
	}
}
