/*
 * Turns a service static event element value into the module contract, keeping the value and the
 * element's module id.
 */
namespace Ascom.Unite.Modules.Services.Converters
{
	using System;

	public static class StaticEventElementConverter
	{
		#region Public Methods and Operators

		public static DataContracts.StaticEventElementDataContract Convert(
			this Ascom.Unite.Services.DataContracts.StaticEventElementValueDataContract
				serviceStaticEventElementValue)
		{
			if (serviceStaticEventElementValue == null)
			{
				throw new ArgumentNullException("serviceStaticEventElementValue");
			}

			// EventElement must be set: its ModuleEventElementId becomes EventElementId, and a
			// missing element throws NullReferenceException.
			return new DataContracts.StaticEventElementDataContract
				   {
					   EventElementId = serviceStaticEventElementValue.EventElement.ModuleEventElementId, 
					   StaticValue = serviceStaticEventElementValue.StaticValue
				   };
		}

		#endregion
	}
}
