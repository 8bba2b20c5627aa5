/*
 * Read-only queries over integration records, each opening its own Context from connectionString
 * and disposing it before returning. Every list is materialized and converted to data contracts
 * inside the using block, so no entity is used after its context closes. Lookups by integration id
 * use Single and throw when the id is absent; the module lookup instead returns null when nothing
 * matches. Site listings and organization-only listings leave out assign-adapter integrations by
 * template kind; the location query and the full organization query do not.
 */
using System;
using System.Data.Entity;
using System.Linq;
using Ascom.Unite.Services.Data.Converters;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Services.Data.Repositories
{
	public partial class AlarmManagementRepository : Repository
	{
		public virtual IntegrationDataContract GetIntegrationByModule(int moduleId)
		{
			using (var dbContext = new Context(connectionString))
			{
				// SingleOrDefault returns null when no integration uses the module, which becomes
				// a null result, but it throws if two integrations share the module.
				var result = dbContext.Integrations.SingleOrDefault(i => i.Module.Id == moduleId);
				return result == null ? null : IntegrationConverter.Convert(result);
			}
		}

		public virtual IntegrationTemplateDataContract GetTemplateByIntegration(int integrationId)
		{
			using (var dbContext = new Context(connectionString))
			{
				// Template is read and converted before the context is disposed.
				return IntegrationTemplateConverter.Convert(
					dbContext.Integrations.Single(item => item.Id == integrationId).Template);
			}
		}

		public virtual System.Collections.Generic.IEnumerable<OrganizationDataContract> GetOrganizationsByIntegration(
			int integrationId)
		{
			using (var dbContext = new Context(connectionString))
			{
				// Single runs the integration query; the first ToList loads the organizations, and
				// the second ToList forces conversion while the context is still open.
				return
					dbContext.Integrations.Single(item => item.Id == integrationId)
						.Organizations.ToList()
						.Select(item => OrganizationConverter.Convert(item))
						.ToList();
			}
		}

		public virtual System.Collections.Generic.IEnumerable<OrganizationDataContract>
			GetOrganizationIdAndNamesByIntegration(int integrationId)
		{
			using (var dbContext = new Context(connectionString))
			{
				// Same path as the full organization query, but the converter copies only id and
				// name.
				return
					dbContext.Integrations.Single(item => item.Id == integrationId)
						.Organizations.ToList()
						.Select(item => OrganizationConverter.ConvertIdNameOnly(item))
						.ToList();
			}
		}

		public virtual System.Collections.Generic.IEnumerable<int> GetOrganizationIdsByIntegration(int integrationId)
		{
			using (var dbContext = new Context(connectionString))
			{
				// Organizations here is the navigation collection of the already loaded
				// integration, so Select runs in memory.
				return dbContext.Integrations.Single(item => item.Id == integrationId).Organizations.Select(item => item.Id).ToList();
			}
		}

		public virtual System.Collections.Generic.IEnumerable<IntegrationDataContract> GetIntegrations(int siteId)
		{
			using (var dbContext = new Context(connectionString))
			{
				// The Include paths load event manager, driver settings with enum options, and
				// events with locations and their organizations, so the converter finds the whole
				// graph loaded before disposal.
				return dbContext.Integrations.Where(item => item.Site.Id == siteId)
					.Where(item => item.Template.IntegrationKind != (int)IntegrationKindDataContract.AssignAdapterIntegration)
					.Include(i => i.EventManager)
					.Include(i => i.Driver)
					.Include(i => i.Driver.Settings)
					.Include(i => i.Events)
					.Include(i => i.Events.Select(e => e.Locations))
					.Include(i => i.Events.Select(e => e.Locations.Select(l => l.Organizations)))
					.Include(i => i.Driver.Settings.Select(s => s.EnumOptions))
					.ToList()
					.Select(item => IntegrationConverter.Convert(item))
					.ToList();
			}
		}

		/// <summary>
		/// Yields integration id and event manager address pairs for the site's integrations whose
		/// template uses an event manager of version 1 or lower. The anonymous projection runs in
		/// SQL, and the Tuple is built after ToList because LINQ to Entities cannot translate
		/// constructors with parameters.
		/// </summary>
		internal virtual System.Collections.Generic.IEnumerable<Tuple<int, string>> GetIntegrationIdsAndEventManagerAddresses(int siteId)
		{
			using (var dbContext = new Context(connectionString))
			{
				var query = dbContext.Integrations.Where(item => item.Site.Id == siteId && item.Template.UsesEventManager && item.Template.EventManagerVersion <= 1)
						.Include(i => i.EventManager)
					.Select(item => new
					{
						item.Id,
						item.EventManager.Address
					});

				return query.ToList().Select(item => new Tuple<int, string>(item.Id, item.Address)).ToList();
			}
		}

		public virtual System.Collections.Generic.IEnumerable<IntegrationLiteWithModuleDataContract> GetIntegrationsLite(int siteId)
		{
			using (var dbContext = new Context(connectionString))
			{
				// Lighter than GetIntegrations: only the event manager is included before
				// ConvertWithModule.
				return dbContext.Integrations.Where(item => item.Site.Id == siteId)
					.Where(item => item.Template.IntegrationKind != (int)IntegrationKindDataContract.AssignAdapterIntegration)
					.Include(i => i.EventManager)
					.ToList()
					.Select(item => IntegrationConverter.ConvertWithModule(item))
					.ToList();
			}
		}

		public virtual int GetIntegrationCountByTemplateIds(int siteId, System.Collections.Generic.IEnumerable<Guid> templateIds)
		{
			using (var dbContext = new Context(connectionString))
			{
				// templateIds becomes an IN condition in SQL; an empty sequence matches nothing
				// and gives 0.
				return dbContext.Integrations.Where(item => item.Site.Id == siteId).Where(item => templateIds.Contains(item.Template.Id)).ToList().Count();
			}
		}

		public virtual System.Collections.Generic.IEnumerable<IntegrationDataContract> GetIntegrationsByOrganization(int siteId, int organizationId)
		{
			using (var dbContext = new Context(connectionString))
			{
				// Unlike the site listing, assign-adapter integrations are not excluded here and
				// no related data is included.
				return dbContext.Integrations.Where(item => item.Site.Id == siteId)
					.Where(item => item.Organizations.Any(org => org.Id == organizationId))
					.ToList()
					.Select(item => IntegrationConverter.Convert(item))
					.ToList();
			}
		}

		public virtual System.Collections.Generic.IEnumerable<IntegrationLiteWithModuleDataContract> GetIntegrationsLiteByOrganization(int organizationId)
		{
			using (var dbContext = new Context(connectionString))
			{
				// Not limited to a site; any integration linked to the organization qualifies.
				return dbContext.Integrations
					.Include(i => i.EventManager)
					.Where(item => item.Organizations.Any(org => org.Id == organizationId))
					.Where(item => item.Template.IntegrationKind != (int)IntegrationKindDataContract.AssignAdapterIntegration)
					.ToList()
					.Select(item => IntegrationConverter.ConvertWithModule(item))
					.ToList();
			}
		}

		public virtual System.Collections.Generic.IEnumerable<IntegrationLiteWithModuleDataContract> GetIntegrationsLiteByLocation(int siteId, int locationId)
		{
			using (var dbContext = new Context(connectionString))
			{
				// An integration matches through its organizations: it qualifies if any linked
				// organization has the location. For example, integration 5 linked to organization
				// 2, which holds location 9, is returned for locationId 9.
				return dbContext.Integrations
					.Include(i => i.EventManager)
					.Where(item => item.Site.Id == siteId)
					.Where(item => item.Organizations.Any(org => org.Locations.Any(l => l.Id == locationId)))
					.ToList()
					.Select(item => IntegrationConverter.ConvertWithModule(item))
					.ToList();
			}
		}

		public virtual System.Collections.Generic.IEnumerable<IntegrationLiteWithModuleDataContract> GetIntegrationByOrganizationWithoutSite(int organizationId)
		{
			using (var dbContext = new Context(connectionString))
			{
				// Applies the same filters and conversion as GetIntegrationsLiteByOrganization.
				return dbContext.Integrations
					.Include(i => i.EventManager)
					.Where(item => item.Organizations.Any(org => org.Id == organizationId))
					.Where(item => item.Template.IntegrationKind != (int)IntegrationKindDataContract.AssignAdapterIntegration)
					.ToList()
					.Select(item => IntegrationConverter.ConvertWithModule(item))
					.ToList();
			}
		}

		public virtual SiteDataContract GetSiteByIntegrationId(int integrationId)
		{
			using (var dbContext = new Context(connectionString))
			{
				// Only the site is projected; Single throws when no integration has the id.
				return SiteConverter.Convert(
					dbContext.Integrations.Where(a => a.Id == integrationId).Select(b => b.Site).Single());
			}
		}
	}
}
