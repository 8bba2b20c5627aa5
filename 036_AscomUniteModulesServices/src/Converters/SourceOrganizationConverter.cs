/*
 * Maps source organizations between the module contract and the service contract. Events and
 * locations are reduced to SourceId arrays going to the module side. In the other direction they
 * start empty, and the module's EventId and LocationId are not read. Populate resets the
 * collections as well, so events and locations have to be added after it runs.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Ascom.Unite.Modules.Services.DataContracts;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Modules.Services.Converters
{
	public static class SourceOrganizationConverter
	{
		#region Conversion Methods

		public static SourceOrganizationDataContract Convert(this SourceOrganizationModuleDataContract organizationDataContract)
		{
			if (organizationDataContract == null)
				throw new ArgumentNullException(nameof(organizationDataContract));
			// Null input throws ArgumentNullException. Both collections start empty rather than
			// null.
			return new SourceOrganizationDataContract
			{
				Description = organizationDataContract.Description,
				SourceId = organizationDataContract.Id,
				Events = new Collection<SourceEventDataContract>(),
				Locations = new Collection<SourceLocationDataContract>()
			};
		}

		public static SourceOrganizationModuleDataContract Convert(this SourceOrganizationDataContract organizationDataContract)
		{
			if (organizationDataContract == null)
				throw new ArgumentNullException(nameof(organizationDataContract));
			// Events and Locations must be non-null. Each contributes the SourceIds of its items,
			// in order.
			return new SourceOrganizationModuleDataContract
			{
				Description = organizationDataContract.Description,
				Id = organizationDataContract.SourceId,
				EventId = organizationDataContract.Events.Select(a => a.SourceId).ToArray(),
				LocationId = organizationDataContract.Locations.Select(a => a.SourceId).ToArray()
			};
		}

		/// <summary>
		/// Besides setting the id, description and module, this replaces Events and Locations with
		/// new empty collections. Anything the target held before is dropped, so call it before
		/// adding items.
		/// </summary>
		public static void Populate(this SourceOrganizationDataContract target, SourceOrganizationModuleDataContract source, ModuleDataContract module)
		{
			target.SourceId = source.Id;
			target.Description = source.Description;
			target.Module = module;
			target.Events = new Collection<SourceEventDataContract>();
			target.Locations = new Collection<SourceLocationDataContract>();
		}

		#endregion
	}
}
