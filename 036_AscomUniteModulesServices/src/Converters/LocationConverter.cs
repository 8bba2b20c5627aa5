/*
 * Converts locations between module and service contracts and derives per-organization state.
 * Service-to-module conversion needs the caller's organizationId to decide whether the location is
 * active, and whether it is a swing destination, for that organization. ConvertToV1 then flattens
 * a module location to the single-condition shape.
 */
using System;
using System.Linq;

namespace Ascom.Unite.Modules.Services.Converters
{
	using DataContracts = Ascom.Unite.Modules.Services.DataContracts;
	using Services = Ascom.Unite.Services.DataContracts;

	public static class LocationConverter
	{
		public const int MaxLocationId = 50000000;
		
		public const int MinModuleOrgId = 40000000;

		public static Services.LocationDataContract Convert(this DataContracts.LocationDataContract moduleLocation)
		{
			if (moduleLocation == null)
			{
				throw new ArgumentNullException("moduleLocation");
			}

			return new Services.LocationDataContract { Id = moduleLocation.Id, Name = moduleLocation.Name, ParentId = moduleLocation.ParentId };
		}

		public static DataContracts.LocationDataContract Convert(this Services.LocationDataContract serviceLocation, int organizationId)
		{
			if (serviceLocation == null)
			{
				throw new ArgumentNullException("serviceLocation");
			}

			var location = new DataContracts.LocationDataContract { Id = serviceLocation.Id, Name = serviceLocation.Name, ParentId = serviceLocation.ParentId, Type = serviceLocation.Kind.Convert(), ShortName = serviceLocation.ShortName };

			// Without both a primary and a current organization, both flags are false and
			// OrganizationId is left unset.
			if (serviceLocation.PrimaryOrganization == null || serviceLocation.CurrentOrganization == null)
			{
				location.IsSwingDestination = false;
				location.IsActive = false;
			}
			else
			{
				location.OrganizationId = organizationId;
				// Example: with organizations {1,2}, primary 1, current 2 and organizationId 2,
				// the location is a swing destination and active. With organizationId 1, both
				// flags are false.
				location.IsSwingDestination = serviceLocation.Organizations.Count() > 1 && serviceLocation.PrimaryOrganization.Id != organizationId;
				location.IsActive = serviceLocation.CurrentOrganization.Id == organizationId;
			}

			return location;
		}

		public static DataContracts.LocationDataContractV1 ConvertToV1(this DataContracts.LocationDataContract moduleLocation)
		{
			if (moduleLocation == null)
			{
				throw new ArgumentNullException("moduleLocation");
			}

			var location = new DataContracts.LocationDataContractV1 { Id = moduleLocation.Id, Name = moduleLocation.Name, ParentId = moduleLocation.ParentId, Type = moduleLocation.Type };

			// Only the first condition is kept. A null or empty list leaves Condition unset.
			if (moduleLocation.Conditions != null && moduleLocation.Conditions.Any())
			{
				location.Condition = moduleLocation.Conditions.First();
			}

			return location;
		}

		public static int AsLocationId(this int organizationId)
		{
			// Example: organization 3 maps to location id 49999997.
			return LocationConverter.MaxLocationId - organizationId;
		}
	}
}
