/*
 * Converts source roles between module and service contracts and can fill an existing service role
 * in place. Id and SourceId correspond, while description and level copy directly. Organizations
 * travel only from service to module, as an id array, and Populate also attaches the owning
 * module.
 */
#pragma warning disable 1591

namespace Ascom.Unite.Modules.Services.Converters
{
	using System;
    using System.Linq;

	using Ascom.Unite.Services.DataContracts;

	using DataContracts = Ascom.Unite.Modules.Services.DataContracts;

	public static class SourceRoleConverter
	{
		#region Public Methods and Operators

		public static SourceRoleDataContract Convert(
			this DataContracts.SourceRoleModuleDataContract roleDataContract)
		{
			if (roleDataContract == null)
			{
				throw new ArgumentNullException("roleDataContract");
			}

			return new SourceRoleDataContract
				   {
				       Description = roleDataContract.Description, 
				       Level = roleDataContract.Level, 
				       SourceId = roleDataContract.Id
					   };
		}

		public static DataContracts.SourceRoleModuleDataContract Convert(
			this SourceRoleDataContract roleDataContract)
		{
			if (roleDataContract == null)
			{
				throw new ArgumentNullException("roleDataContract");
			}

			// Organizations must be non-null or Select throws. The module role receives only the
			// organization ids.
			return new DataContracts.SourceRoleModuleDataContract
				   {
				       Description = roleDataContract.Description,
				       Level = roleDataContract.Level,
					   Id = roleDataContract.SourceId,
					   OrgId = roleDataContract.Organizations.Select(organization => organization.Id).ToArray()
				   };
		}

		/// <summary>
		/// Overwrites the target's fields without null checks and leaves its organizations
		/// untouched.
		/// </summary>
		public static void Populate(
			this SourceRoleDataContract target, DataContracts.SourceRoleModuleDataContract source,
			ModuleDataContract module)
		{
			target.SourceId = source.Id;
			target.Description = source.Description;
			target.Level = source.Level;
			target.Module = module;
		}
		#endregion
	}
}
