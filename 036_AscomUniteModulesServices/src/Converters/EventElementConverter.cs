/*
 * Copies an event element's id, name and description between the module and service contracts in
 * both directions, pairing the module Id with the service ModuleEventElementId.
 */
namespace Ascom.Unite.Modules.Services.Converters
{
	using System;

	using Ascom.Unite.Services.DataContracts;

	public static class EventElementConverter
	{
		#region Public Methods and Operators

		public static EventElementDataContract Convert(
			this DataContracts.EventElementDataContract moduleEventElement)
		{
			// Both directions throw ArgumentNullException for a null argument, and no other field
			// is validated.
			if (moduleEventElement == null)
			{
				throw new ArgumentNullException("moduleEventElement");
			}

			return new EventElementDataContract { ModuleEventElementId = moduleEventElement.Id, Name = moduleEventElement.Name, Description = moduleEventElement.Description };
		}

		public static DataContracts.EventElementDataContract Convert(
			this EventElementDataContract serviceEventElement)
		{
			if (serviceEventElement == null)
			{
				throw new ArgumentNullException("serviceEventElement");
			}

			// The service ModuleEventElementId returns to the module Id.
			return new DataContracts.EventElementDataContract() { Id = serviceEventElement.ModuleEventElementId, Name = serviceEventElement.Name, Description = serviceEventElement.Description};
		}

		#endregion
	}
}
