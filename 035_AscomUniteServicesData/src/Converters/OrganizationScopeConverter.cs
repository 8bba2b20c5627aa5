using Ascom.Unite.Services.Data.Converters;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;
using System.Linq;

namespace Ascom.Unite.Services.Data.Converters
{
	/// <summary>
	/// Class OrganizationScopeConverter.
	/// </summary>
	internal static class OrganizationScopeConverter
	{
		/// <summary>
		/// Convert an organization scope to a data contrtact.
		/// </summary>
		/// <param name="item">The organization scope.</param>
		/// <returns>The data contract.</returns>
		public static OrganizationScopeDataContract Convert(this OrganizationScope item) => new OrganizationScopeDataContract
		{
			Id = item.Id,
			Timestamp = item.Timestamp,
			Name = item.Name,
			Self = item.Self,
			All = item.All,
			Organizations = item.Organizations
				.Select(organization => organization.ConvertIdNameOnly())
				.ToList()
		};

		/// <summary>
		/// Popoulate an organization scope based on a data contract.
		/// </summary>
		/// <param name="target">The organization scope.</param>
		/// <param name="source">The data contract.</param>
		public static void Populate(this OrganizationScope target, OrganizationScopeDataContract source)
		{
			// Only name and the two flags are copied; id, timestamp and the linked organizations
			// are left as stored, so membership changes must be applied elsewhere.
			target.Name = source.Name;
			target.Self = source.Self;
			target.All = source.All;
		}
	}    
}
