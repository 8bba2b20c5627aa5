/*
 * Maps source events between the module contract and the service contract. The module Id
 * corresponds to the service SourceId. Populate updates an existing service event and attaches its
 * owning module.
 */
using System;
using Ascom.Unite.Modules.Services.DataContracts;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Modules.Services.Converters
{
	public static class SourceEventConverter
	{
		#region Conversion Methods

		public static SourceEventDataContract Convert(this SourceEventModuleDataContract eventDataContract)
		{
			if (eventDataContract == null)
				throw new ArgumentNullException(nameof(eventDataContract));
			// Null input throws ArgumentNullException. Module is left unset here, and Populate is
			// where it gets attached.
			return new SourceEventDataContract
			{
				Description = eventDataContract.Description,
				EventString = eventDataContract.EventString,
				SourceId = eventDataContract.Id,
			};
		}

		/// <summary>
		/// This is the inverse of the overload above, so the round trip keeps Description,
		/// EventString and the id.
		/// </summary>
		public static SourceEventModuleDataContract Convert(this SourceEventDataContract eventDataContract)
		{
			if (eventDataContract == null)
				throw new ArgumentNullException(nameof(eventDataContract));
			return new SourceEventModuleDataContract
			{
				Description = eventDataContract.Description,
				EventString = eventDataContract.EventString,
				Id = eventDataContract.SourceId,
			};
		}

		/// <summary>
		/// Overwrites the id, description and event string in place and stores the given module
		/// reference.
		/// </summary>
		public static void Populate(this SourceEventDataContract target, SourceEventModuleDataContract source, ModuleDataContract module)
		{
			target.SourceId = source.Id;
			target.Description = source.Description;
			target.EventString = source.EventString;
			target.Module = module;
		}

		#endregion
	}
}
