/*
 * Maps source needs between the module contract and the service contract. Going to the module
 * side, the need's organizations are flattened into their ids. Populate updates an existing
 * service need and attaches its module.
 */
using System;
using System.Linq;
using Ascom.Unite.Modules.Services.DataContracts;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Modules.Services.Converters
{
	public static class SourceNeedConverter
	{
		#region Conversion Methods

		public static SourceNeedDataContract Convert(this SourceNeedModuleDataContract needDataContract)
		{
			if (needDataContract == null)
				throw new ArgumentNullException(nameof(needDataContract));
			// Null input throws ArgumentNullException. The module-side OrgId is not read, so the
			// result has no organizations from this call.
			return new SourceNeedDataContract
			{
				Description = needDataContract.Description,
				SourceId = needDataContract.Id
            };
		}

		public static SourceNeedModuleDataContract Convert(this SourceNeedDataContract needDataContract)
		{
			if (needDataContract == null)
				throw new ArgumentNullException(nameof(needDataContract));
			// Organizations must be non-null because it is enumerated directly. Each organization
			// contributes its Id, in order.
			return new SourceNeedModuleDataContract
			{
				Description = needDataContract.Description,
				Id = needDataContract.SourceId,
                OrgId = needDataContract.Organizations.Select(a => a.Id).ToArray()
            };
		}

		/// <summary>
		/// Overwrites the id and description in place and sets Module, leaving Organizations
		/// untouched.
		/// </summary>
		public static void Populate(this SourceNeedDataContract target, SourceNeedModuleDataContract source, ModuleDataContract module)
		{
			target.SourceId = source.Id;
			target.Description = source.Description;
			target.Module = module;
		}

		#endregion
	}
}
