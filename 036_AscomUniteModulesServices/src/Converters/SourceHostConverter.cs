/*
 * Maps source hosts between the module contract and the service contract and tests whether they
 * match. Module Id corresponds to service SourceId, and module SourceId corresponds to service
 * UniqueSourceId.
 */
using System;
using Ascom.Unite.Modules.Services.DataContracts;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Modules.Services.Converters
{
	public static class SourceHostConverter
	{
		#region Conversion Methods

		/// <summary>
		/// Null input throws ArgumentNullException. Note the swap: Id goes to SourceId and SourceId
		/// goes to UniqueSourceId.
		/// </summary>
		public static SourceHostDataContract Convert(this SourceHostModuleDataContract hostDataContract)
		{
			if (hostDataContract == null)
				throw new ArgumentNullException(nameof(hostDataContract));
			return new SourceHostDataContract
			{
				Host = hostDataContract.Host,
				SourceId = hostDataContract.Id,
				UniqueSourceId = hostDataContract.SourceId
			};
		}

		/// <summary>
		/// This reverses the mapping above, so a round trip restores all three fields.
		/// </summary>
		public static SourceHostModuleDataContract Convert(this SourceHostDataContract hostDataContract)
		{
			if (hostDataContract == null)
				throw new ArgumentNullException(nameof(hostDataContract));
			return new SourceHostModuleDataContract
			{
				Host = hostDataContract.Host,
				Id = hostDataContract.SourceId,
				SourceId = hostDataContract.UniqueSourceId
			};
		}

		/// <summary>
		/// Writes the same mapping as Convert into an existing instance and attaches the module.
		/// </summary>
		public static void Populate(this SourceHostDataContract target, SourceHostModuleDataContract source, ModuleDataContract module)
		{
			target.SourceId = source.Id;
			target.Host = source.Host;
			target.Module = module;
			target.UniqueSourceId = source.SourceId;
		}

		/// <summary>
		/// Only the id and the host string are compared, with an ordinal string match, and
		/// UniqueSourceId is ignored. A null serviceHost throws NullReferenceException.
		/// </summary>
		public static bool Compare(this SourceHostModuleDataContract moduleHost, SourceHostDataContract serviceHost)
		{
			if (serviceHost.SourceId != moduleHost.Id)
				return false;
			if (serviceHost.Host != moduleHost.Host)
				return false;
			return true;
		}

		#endregion
	}
}
