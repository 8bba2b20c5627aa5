/*
 * Converts diversion conditions in both directions between the module and Unite service contracts.
 * The module Type maps to the service Kind, and the nested diversions are converted through
 * DiversionConverter. Both directions reject a null argument.
 */
#pragma warning disable 1591

namespace Ascom.Unite.Modules.Services.Converters
{
	using System;
    using System.Linq;

	using Ascom.Unite.Modules.Services.DataContracts;

	public static class DiversionConditionConverter
	{
		#region Public Methods and Operators

		public static DiversionConditionDataContract Convert(this
		                                                     Ascom.Unite.Services.DataContracts.
			                                               DiversionConditionDataContract diversionCondition)
		{
			if (diversionCondition == null)
			{
				throw new ArgumentNullException("diversionCondition");
			}

			// A null Diversions array stays null rather than becoming empty. Each element goes
			// through DiversionConverter, which throws ArgumentNullException for a null element.
			return new DiversionConditionDataContract
				   {
				       Type = diversionCondition.Kind, 
				       Diversions =
				           diversionCondition.Diversions == null
				               ? null
				               : diversionCondition.Diversions.Select(diversion => diversion.Convert()).ToArray()
				   };
		}

		public static Ascom.Unite.Services.DataContracts.DiversionConditionDataContract Convert(
			this DiversionConditionDataContract diversionCondition)
		{
			if (diversionCondition == null)
			{
				throw new ArgumentNullException("diversionCondition");
			}

			// This mirrors the method above: the module Type becomes the service Kind, and the
			// diversions are converted back one element at a time.
			return new Ascom.Unite.Services.DataContracts.DiversionConditionDataContract
				   {
				       Kind = diversionCondition.Type, 
				       Diversions =
				           diversionCondition.Diversions == null
				               ? null
				               : diversionCondition.Diversions.Select(diversion => diversion.Convert()).ToArray()
				   };
		}

		#endregion
	}
}
