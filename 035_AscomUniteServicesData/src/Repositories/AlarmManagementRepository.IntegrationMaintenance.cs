/*
 * Reads, creates, updates and checks integration records, each public data method opening its own
 * Context on connectionString and converting entities to data contracts before that context is
 * disposed. AddIntegration applies template-dependent rules before saving, taking a module, an
 * event manager or a driver depending on the template. AssertAvailableEventManager,
 * AssertRequiredPlugins and AssertIntegration are separate checks that throw instead of changing
 * data. BuildIntegration, ResetIntegration and DeleteIntegration chain other members of this class
 * in a fixed order.
 */
using Ascom.Unite.Services.Data.Converters;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Globalization;
using System.Linq;
using System.ServiceModel;
using ServiceFaults = Ascom.Unite.Services.DataContracts.ServiceFaults;

namespace Ascom.Unite.Services.Data.Repositories
{
	/// <summary>
	/// Handles core data interactions
	/// </summary>
	public partial class AlarmManagementRepository : Repository
	{
		/// <summary>
		/// Gets the integration information for display in an alarm
		/// </summary>
		/// <param name="integrationId"></param>
		/// <returns></returns>
		public virtual IntegrationDataContract GetIntegrationWithLimitedData(int integrationId)
		{
			using (var context = new Context(connectionString))
			{
				// Single throws when no integration has the id. The Include chain loads every
				// navigation that ConvertWithLimitedData is given, so conversion runs while the
				// context is still open.
				return context.Integrations.Include(i => i.EventManager).Include(i => i.Module)
					.Include(i => i.Organizations)
					.Include(i => i.Organizations.Select(a => a.Children))
					.Include(i => i.Organizations.Select(a => a.Site))
					.Include(i => i.Template)
					.Include(i => i.Site)
					.Single(a => a.Id == integrationId).ConvertWithLimitedData();
			}
		}

		/// <summary>
		/// Gets the integrations for display in an alarm
		/// </summary>
		/// <param name="siteId"></param>
		/// <returns></returns>
		public virtual IEnumerable<IntegrationDataContract> GetIntegrationsWithLimitedData(int siteId)
		{
			using (var context = new Context(connectionString))
			{
				// The first ToList runs the query in the database and the conversion runs in
				// memory. The second ToList materializes the results before the context is
				// disposed. A site without integrations gives an empty list.
				return context.Integrations.Include(i => i.EventManager).Include(i => i.Module)
					.Include(i => i.Organizations)
					.Include(i => i.Organizations.Select(a => a.Children))
					.Include(i => i.Organizations.Select(a => a.Site))
					.Include(i => i.Template)
					.Include(i => i.Site)
					.Where(a => a.Site.Id == siteId).ToList().Select(a => a.ConvertWithLimitedData()).ToList();
			}
		}

		/// <summary>
		/// Gets the integration information with its module for display in an alarm
		/// </summary>
		/// <param name="moduleId"></param>
		/// <returns></returns>
		public virtual IntegrationLiteWithModuleDataContract GetIntegrationLiteByModuleId(int moduleId)
		{
			using (var context = new Context(connectionString))
			{
				// Returns null when no integration uses the module. When several do, only the
				// first converted one is returned.
				return context.Integrations.Include(i => i.EventManager)
					.Where(item => item.Module.Id == moduleId).ToList()
					.Select(item => item.ConvertWithModule()).FirstOrDefault();
			}
		}

		public virtual IEnumerable<ModuleDataContract> GetIntegrationModulesByOrganization(int siteId, int organizationId)
		{
			using (var context = new Context(connectionString))
			{
				// An integration whose Module is null adds a null entry to the result through the
				// ?. operator rather than being skipped.
				return context.Integrations
					.Where(item => item.Site.Id == siteId)
					.Where(item => item.Organizations.Any(org => org.Id == organizationId))
					.ToList()
					.Select(item => item.Module?.ConvertWithoutSoftwareName())
					.ToList();
			}
		}

		/// <summary>
		/// Add a new integration of a specific type to a site.
		/// </summary>
		/// <param name="integration"></param>
		/// <returns></returns>
		public virtual IntegrationDataContract AddIntegration(IntegrationDataContract integration)
		{
			using (var context = new Context(connectionString))
			{
				// Both lookups throw through Single when the template or site id is unknown,
				// before anything is added.
				var template = context.IntegrationTemplates.Single(item => item.Id == integration.Template.Id);
				var site = context.Sites.Single(item => item.Id == integration.Site.Id);
				Module module = null;

				var model = new Integration();
				// Template, module, site and revision are assigned further down from the entities
				// loaded in this context.
				model.Populate(integration);

				// Templates without an event manager need a module unless they are nurse call, and
				// nurse call leaves the module null. Event-manager templates below version 2 get
				// an event manager and maybe a driver. Version 2 and above get neither here.
				if (!template.UsesEventManager)
				{
					if (template.IntegrationKind != IntegrationKind.NurseCall)
					{
						module = context.Modules.Single(item => item.Id == integration.Module.Id);

						// For example, module 5 on site 2 added to an integration on site 3 is
						// rejected.
						if (module.Site.Id != site.Id)
						{
							throw new ArgumentException(
								$"The module must belong to the site of the integration. Module with id {module.Id} belongs to site with id {module.Site.Id}. The id for the site of the integration is {site.Id}.");
						}

						// A module may back only one integration. The message queries again for
						// the id of the integration that already holds it.
						if (context.Integrations.Any(item => item.Module.Id == module.Id))
						{
							throw new InvalidOperationException(
								$"A module can only be added to a single integration. Module with id {integration.Module.Id} has already been added to integration with id ({context.Integrations.Single(item => item.Module.Id == module.Id).Id}).");
						}

						// Single requires exactly one mapping row for the kind, taken from the
						// contract's template rather than the loaded template.
						var mapping =
							context.IntegrationModuleMappings.Single(item =>
								item.IntegrationKind == (int)integration.Template.IntegrationKind);

						// The module kind reported by GetKind must equal the kind the mapping
						// allows.
						if (mapping.ModuleKind != module.GetKind())
						{
							throw new InvalidOperationException(
								$"The integration type must map to a valid module type. Integration type: {integration.Template.IntegrationKind} with module type ({module.GetKind()}) is not a valid map.");
						}
					}
				}
				else
				{
					if (integration.Template.EventManagerVersion < 2)
					{
						// Version 1 and lower event-manager templates take the first event
						// manager not yet linked to an integration, or the first found when none
						// is free; a caller should run AssertAvailableEventManager first.
						if (context.EventManagers.Any())
						{
							model.EventManager = context.EventManagers.FirstOrDefault(e => e.Integration == null) ?? context.EventManagers.First();
							// Whichever event manager is taken has its current database reset to
							// its factory database.
							model.EventManager.CurrentDb = model.EventManager.FactoryDb;
						}
						else
						{
							throw new Unite.Services.Exceptions.EventManagerOperationException(
								$"The integration type {integration.Template.IntegrationKind} must map to a valid Event manager.");
						}

						// A driver is chosen only when the template lists no non-empty plugin. All
						// is also true for an empty list.
						if (integration.Template.RequiredPlugins.All(p => string.IsNullOrEmpty(p)))
						{
							if (context.Drivers.Any(d => d.IntegrationKind == (int)integration.Template.IntegrationKind))
							{
								// When several drivers match the kind, the first one returned is
								// used.
								model.Driver = context.Drivers.First(d => d.IntegrationKind == (int)integration.Template.IntegrationKind);
							}
							else
							{
								throw new Unite.Services.Exceptions.EventManagerDriverException(
									$"The integration type {integration.Template.IntegrationKind} must map to a valid Driver.");
							}
						}
					}
				}

				model.Template = template;
				model.Module = module;
				model.Site = site;
				// The template revision is copied at creation, so later template revisions do not
				// change it here.
				model.TemplateRevision = template.TemplateRevision;

				context.Integrations.Add(model);
				// SaveChanges stores the model, so Convert sees its generated id.
				context.SaveChanges();

				return model.Convert();
			}
		}

		/// <summary>
		/// Update the derived model for a given integration
		/// </summary>
		/// <param name="integrationId"></param>
		/// <param name="hasPendingChanges"></param>
		public virtual void UpdateIntegrationHasPendingChanges(int integrationId, bool hasPendingChanges)
		{
			using (var context = new Context(connectionString))
			{
				// Only the pending-changes flag is written. An unknown id throws through Single.
				var model = context.Integrations.Single(item => item.Id == integrationId);
				model.HasPendingChanges = hasPendingChanges;

				context.SaveChanges();
			}
		}

		/// <summary>
		/// Update the configuration of an integration of a specific type on a site.
		/// </summary>
		/// <param name="integration"></param>
		/// <returns></returns>
		public virtual IntegrationDataContract UpdateIntegration(IntegrationDataContract integration)
		{
			using (var context = new Context(connectionString))
			{
				var persisted = context.Integrations.Single(item => item.Id == integration.Id);

				// Optimistic concurrency check: the caller's timestamp must match the stored bytes
				// exactly, or the update is refused with both timestamps reported.
				if (!persisted.Timestamp.SequenceEqual(integration.Timestamp))
				{
					throw new Unite.Services.Exceptions.UpdateConflictException(typeof(Integration), integration.Id, integration.Timestamp, persisted.Timestamp);
				}

				persisted.Populate(integration);

				context.SaveChanges();

                return persisted.Convert();
			}
		}

		public virtual void BuildIntegration(IEnumerable<int> organizationIds, int integrationId)
		{
			// The ids are enumerated once into a list, and organizations are linked to the
			// integration before location conditions are added for each of them.
			var organizationIdList = organizationIds.ToList();
			AddOrganizationToIntegration(organizationIdList, integrationId);
			foreach (var organizationId in organizationIdList)
			{
				AddLocationConditions(integrationId, organizationId);
			}
		}

		/// <summary>
		/// Reset the integration
		/// </summary>
		/// <param name="id"></param>
		public virtual IntegrationDataContract ResetIntegration(int id)
		{
			// The work-shift user assignment version is updated before the reset itself.
			UpdateWorkShiftUserAssignmentVersionForIntegration(id);
			return ResetIntegrationInternal(id);
		}

		/// <summary>
		/// Delete the integration
		/// </summary>
		/// <param name="id"></param>
		public virtual void DeleteIntegration(int id)
		{
			// Order: the data link check runs first, then event assignment conditions are deleted,
			// the assignment version is bumped and the integration is removed.
			var dataLinkRepository = new DataLinkRepository();
			dataLinkRepository.AssertAndEffectuateDataLink<IntegrationDataContract>(id);
			DeleteEventAssignmentConditionsByIntegration(id);
			UpdateWorkShiftUserAssignmentVersionForIntegration(id);
			DeleteIntegrationInternal(id);
		}

		public virtual bool ValidateIntegration(int id)
		{
			//Nurse call integrations are not validated here, since their organisation model is different.
			if (this.IsIntegrationNurseCall(id))
			{
				return true;
			}
			//The same DB context is used for GetLocationsByIntegration.
			return this.UsingContextWithoutDetectChanges(context =>
				{
					// onlyPrimary is set so only primary locations are checked in the validation
					// result.
					var locations = GetLocationsByIntegration(context.Integrations.Include(model => model.Organizations).Include(model => model.Template.LocationKinds).Single(item => item.Id == id), context, onlyPrimary: true);

					// Valid only when the second and third items of the tuple returned by
					// GetLocationsByIntegration are both empty.
					return !locations.Item2.Any() && !locations.Item3.Any();
				},
				result =>
				{
					// The validation result is passed back unchanged.
					return result;
				});
		}

		public virtual void AssertIntegration(int id)
		{
			// Turns a failed ValidateIntegration into an exception so callers can stop before
			// adding location conditions.
			if (!ValidateIntegration(id))
			{
				throw new Unite.Services.Exceptions.InvalidIntegrationStateException(
					String.Format(
						CultureInfo.InvariantCulture,
						"Integration is in an invalid state and needs to be rebuilt before adding new location conditions."));
			}
		}

		public virtual void AssertAvailableEventManager(IntegrationDataContract integration)
		{
			// Only event-manager templates with version exactly 1 are checked; any other template
			// passes without touching the database.
			if (integration.Template.UsesEventManager && integration.Template.EventManagerVersion == 1)
			{
				using (var context = new Context(connectionString))
				{
					// Fails when every event manager is already linked to an integration.
					if (!context.EventManagers.Any(e => e.Integration == null))
					{
						var reason = new ServiceFaults.EventManagerUnavailableFault();
						throw new FaultException<ServiceFaults.EventManagerUnavailableFault>(reason, "Unable to add integration without an available Event Manager.");
					}
				}
			}
		}

		public virtual void AssertRequiredPlugins(IntegrationDataContract integration)
		{
			using (var context = new Context(connectionString))
			{
				var template = context.IntegrationTemplates
					.Single(t => t.Id == integration.Template.Id);

				// A null or empty plugin list passes.
				if (!string.IsNullOrEmpty(template.RequiredPlugins))
				{
					// Entries are separated by '|'. An entry starting with '*' is skipped. Any
					// other entry is parsed as a Guid and must match an application identifier,
					// and the first missing one raises the fault.
					var plugins = template.RequiredPlugins.Split('|');
					foreach (var plugin in plugins)
					{
						if (!plugin.StartsWith("*"))
						{
							if (!context.Applications.Any(e => e.ApplicationIdentifier == new Guid(plugin)))
							{
								var reason = new ServiceFaults.PluginUnavailableFault();
								throw new FaultException<ServiceFaults.PluginUnavailableFault>(reason, "Unable to add integration without the required plugins");
							}
						}
					}
				}
			}
		}
	}
}
