/*
 * Reads and changes alarm-management integration data: it counts distinct locations covered by
 * location conditions, tears down or rebuilds an integration, and reads, adds and updates
 * integration templates and unused modules. Each query method opens its own Context on the stored
 * connection string and disposes it before returning. Entities are materialized with ToList and
 * converted to data contracts while that context is still open. The teardown and rebuild methods
 * open no context themselves; they run a fixed sequence of helper calls on the same repository,
 * each as a separate call.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Xml.Linq;
using Ascom.Unite.Services.Data.Converters;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.UtilityLibrary.DotNet;

namespace Ascom.Unite.Services.Data.Repositories
{
    public partial class AlarmManagementRepository : Repository
    {
        /// <summary>
        /// Counts distinct locations across every integration of the site whose template has the
        /// given kind. Only enabled location conditions with at least one event kind qualify. For
        /// example, two integrations each with an enabled condition on location 7 give a count of
        /// 1.
        /// </summary>
        public virtual int GetLocationCount(int siteId, IntegrationKindDataContract integrationKind)
        {
            using (var dataContractContext = new Context(this.connectionString))
            {
                // The query stays composed as LINQ to Entities, so the filters, projection,
                // Distinct and Count run as a single database query when Count is called.
                var locationIds =
                            dataContractContext.Integrations.Include(item => item.Template)
                                                            .Include(item => item.LocationConditions)
                                                            .Include(item => item.LocationConditions.Select(a => a.EventKinds))
                                                            .Include(item => item.LocationConditions.Select(a => a.Location))
                                               .Where(item => item.Site.Id == siteId)
                                               .Where(item => item.Template.IntegrationKind == (int)integrationKind)
                                               .SelectMany(item => item.LocationConditions)
                                               .Where(item => item.IsEnabled)
                                               .Where(item => item.EventKinds.Any())
                                               .Select(item => item.Location.Id);

                // Distinct makes a location with several qualifying conditions count once. A site
                // with no matching integrations yields 0.
                return locationIds.Distinct().Count();
            }
        }

        /// <summary>
        /// Same count as the site overload, but limited to one integration and without a
        /// template-kind filter. An unknown integration id gives 0 rather than an exception.
        /// </summary>
        public virtual int GetLocationCount(int integrationId)
        {
            using (var dataContractContext = new Context(this.connectionString))
            {
                var locationIds =
                            dataContractContext.Integrations.Include(item => item.Template)
                                                            .Include(item => item.LocationConditions)
                                                            .Include(item => item.LocationConditions.Select(a => a.EventKinds))
                                                            .Include(item => item.LocationConditions.Select(a => a.Location))
                                               .Where(item => item.Id == integrationId)
                                               .SelectMany(item => item.LocationConditions)
                                               .Where(item => item.IsEnabled)
                                               .Where(item => item.EventKinds.Any())
                                               .Select(item => item.Location.Id);

                return locationIds.Distinct().Count();
            }
        }

        public virtual IEnumerable<LocationConditionDataContract> GetLocationConditions(int integrationId, int organizationId)
        {
            using (var context = new Context(this.connectionString))
            {
                // The query is delegated to the overload taking a context. It is materialized with
                // ToList first, so LocationConditionConverter runs in memory before the context is
                // disposed.
                return GetLocationConditions(integrationId, organizationId, context).ToList().Select(item => LocationConditionConverter.Convert(item)).ToList();
            }
        }

        /// <summary>
        /// Maps location condition ids to the distinct ids of organizations linked to those
        /// conditions' locations. An empty input gives an empty list.
        /// </summary>
        public virtual IEnumerable<int> GetOrganizationIdsByLocationConditions(IEnumerable<int> locationConditionIds)
        {
            using (var dataContext = new Context(this.connectionString))
            {
                // Copying to a list enumerates the input once. It also gives Entity Framework a
                // local collection whose Contains it can translate into an IN filter.
                var locationConditionIdList = locationConditionIds.ToList();

                var organizationIds =
                    dataContext.LocationConditions.Where(item => locationConditionIdList.Contains(item.Id))
                                                  .Select(item => item.Location)
                                                  .SelectMany(location => location.Organizations)
                                                  .Select(organization => organization.Id);

                return organizationIds.Distinct().ToList();
            }
        }

        /// <summary>
        /// Removes an integration's footprint for the given organizations through an ordered series
        /// of helper calls.
        /// </summary>
        public virtual void TearDownIntegration(IEnumerable<int> organizationIds, int integrationId)
        {
            var organizationIdList = organizationIds.ToList();

            // Condition ids are captured before anything is deleted. The event-location and
            // condition deletions below then work on the set that existed when teardown started.
            var locationConditionIds =
                            this.GetLocationConditions(integrationId, organizationIdList)
                                .Select(item => item.Id)
                                .ToList();

            // Assignment versions are updated for the organizations before their user assignments
            // are deleted.
            this.UpdateWorkShiftUserAssignmentVersionForOrganizations(organizationIdList);
            this.DeleteUserAssignmentsForOrganizations(organizationIdList);
            // Event locations for the captured conditions are removed before the conditions
            // themselves are deleted. The organizations are detached from the integration last.
            this.RemoveAllEventLocationsForLocationConditionsToBeDeleted(locationConditionIds, integrationId);
            this.DeleteLocationConditions(locationConditionIds);
            this.RemoveOrganizationFromIntegration(organizationIdList, integrationId);
        }

        /// <summary>
        /// Applies changed location conditions, then brings user assignments and event locations in
        /// line with the new enabled state.
        /// </summary>
        public virtual void RebuildIntegrationByUpdateLocationConditions(IEnumerable<LocationConditionDataContract> locationConditions, int integrationId)
        {
            // Item2 of the result maps location condition ids to the event-kind GUIDs that were
            // disabled. Its keys drive the version update, and the whole map drives the assignment
            // deletion.
            var disabledEventKindGuidsForLocationConditionIds = this.UpdateLocationConditions(locationConditions, integrationId).Item2;
            var locationConditionIdsContainingDisabledEventKinds = disabledEventKindGuidsForLocationConditionIds.Keys.ToList();
            this.UpdateWorkShiftUserAssignmentVersionForDisabledEventKinds(locationConditionIdsContainingDisabledEventKinds);
            this.DeleteUserAssignmentsForEventKind(disabledEventKindGuidsForLocationConditionIds, integrationId);
            // Event locations are first removed for disabled conditions and disabled event kinds.
            // Only then are missing ones added for enabled event kinds.
            this.RemoveExistingEventLocationsForDisabledLocationConditions(integrationId);
            this.RemoveExistingEventLocationsForDisabledEventKinds(integrationId);
            this.AddMissingEventLocationsForEnabledEventKinds(integrationId);
        }

        /// <summary>
        /// Adds missing location conditions first. Versions are then updated and assignments
        /// deleted for erroneous conditions before those conditions are deleted.
        /// </summary>
        public virtual void RebuildIntegration(int integrationId)
        {
            this.AddMissingLocationConditions(integrationId);
            this.UpdateWorkShiftUserAssignmentVersionForErroneousLocationConditions(integrationId);
            this.DeleteUserAssignmentsForErroneousLocationConditions(integrationId);
            this.DeleteErroneousLocationConditions(integrationId);
        }

        public virtual IEnumerable<int> GetOrganizationsUpdatedByRebuildIntegration(int integrationId)
        {
            using (var dataContext = new Context(this.connectionString))
            {
                // Single throws if no integration has this id.
                var integration = dataContext.Integrations.Single(item => item.Id == integrationId);

                (IEnumerable<int> existingLocationIds, IEnumerable<int> mappedLocationIds, IEnumerable<int> missingLocationIds) =
                    GetLocationsByIntegration(integration, dataContext, false);

                // If any location is missing, every organization of the integration is reported as
                // affected. Otherwise only organizations linked to mapped locations are returned,
                // deduplicated.
                if (missingLocationIds.Any())
                {
                    return integration.Organizations.Select(item => item.Id).ToList();
                }

                var mappedLocationIdsList = mappedLocationIds.ToList();
                var ids = dataContext.Locations.Where(location => mappedLocationIdsList.Contains(location.Id))
                                               .SelectMany(location => location.Organizations)
                                               .Select(organization => organization.Id);

                return ids.Distinct().ToList();
            }
        }

        public virtual IntegrationTemplateDataContract GetTemplate(Guid id)
        {
            using (var dataContext = new Context(this.connectionString))
            {
                // Single throws unless exactly one template has this id.
                var integrationTemplate = dataContext.IntegrationTemplates
                                                     .Single(item => item.Id == id);

                return IntegrationTemplateConverter.Convert(integrationTemplate);
            }
        }

        public virtual IEnumerable<IntegrationTemplateDataContract> GetTemplatesByIntegrationKind(IntegrationKindDataContract integrationKind)
        {
            using (var dataContext = new Context(this.connectionString))
            {
                var integrationTemplates = dataContext.IntegrationTemplates
                                                    .Where(item => item.IntegrationKind == (int)integrationKind)
                                                    .ToList();
                return integrationTemplates.Select(item => IntegrationTemplateConverter.Convert(item)).ToList();
            }
        }

        internal virtual IEnumerable<IntegrationTemplateDataContract> GetTemplatesWithIdNameAndLicenseInfoByIntegrationKind(IntegrationKindDataContract integrationKind)
        {
            using (var dataContext = new Context(this.connectionString))
            {
                // Only templates of the kind with a non-empty LicenseInfo are returned, converted
                // to contracts carrying id, name and license information.
                var integrationTemplates = dataContext.IntegrationTemplates
                                                      .Where(item => item.IntegrationKind == (int)integrationKind &&
                                                                     !string.IsNullOrEmpty(item.LicenseInfo))
                                                      .ToList();
                return integrationTemplates.Select(item => IntegrationTemplateConverter.ConvertToTemplateWithIdNameAndLicenseInfo(item)).ToList();
            }
        }

        public virtual IEnumerable<IntegrationTemplateDataContract> GetTemplates()
        {
            using (var dataContext = new Context(this.connectionString))
            {
                var integrationTemplates = dataContext.IntegrationTemplates.ToList();
                return integrationTemplates.Select(item => IntegrationTemplateConverter.Convert(item)).ToList();
            }
        }

        public virtual IEnumerable<IntegrationTemplateDataContract> GetTemplatesWithLimitedData()
        {
            using (var dataContext = new Context(this.connectionString))
            {
                // Loads every template and converts each with the limited-data converter.
                var integrationTemplates = dataContext.IntegrationTemplates.ToList();
                return integrationTemplates.Select(item => IntegrationTemplateConverter.ConvertWithLimitedData(item)).ToList();
            }
        }

        /// <summary>
        /// Inserts the template if its id is not stored yet, otherwise updates the tracked entity.
        /// Both paths save once and return the converted entity.
        /// </summary>
        public virtual IntegrationTemplateDataContract AddOrUpdateTemplate(IntegrationTemplateDataContract integrationTemplate, XElement xml, bool doNotUpdateLicenseInfo = false)
        {
            using (var context = new Context(this.connectionString))
            {
                // The first SignedLicenseInfo element anywhere in the xml is stored as its
                // serialized XML text. If there is none, an empty string is stored instead.
                var licenseInfo = xml.Descendants("SignedLicenseInfo").FirstOrDefault()?.ToString() ?? string.Empty;
                var integration = context.IntegrationTemplates.SingleOrDefault(a => a.Id == integrationTemplate.Id);
                if (integration == null)
                {
                    integration = new IntegrationTemplate();
                    // The id comes from the contract so that a later call with the same id takes
                    // the update path.
                    integration.Id = integrationTemplate.Id;
                    IntegrationTemplateConverter.Populate(integration, integrationTemplate, context);
                    // TemplateData holds the signed content taken from the xml, serialized to a
                    // string.
                    integration.TemplateData = TemplateHelper.GetSignedContent(xml).ToString();
                    // When doNotUpdateLicenseInfo is true, LicenseInfo is left unset on a new
                    // template and unchanged on an existing one.
                    if (!doNotUpdateLicenseInfo)
                    {
                        integration.LicenseInfo = licenseInfo;
                    }

                    context.IntegrationTemplates.Add(integration);
                }
                else
                {
                    // The entity was loaded by this context, so changes made by Populate and the
                    // assignments below are saved by SaveChanges without an explicit attach.
                    IntegrationTemplateConverter.Populate(integration, integrationTemplate, context);
                    integration.TemplateData = TemplateHelper.GetSignedContent(xml).ToString();

                    if (!doNotUpdateLicenseInfo)
                    {
                        integration.LicenseInfo = licenseInfo;
                    }
                }

                context.SaveChanges();
                return IntegrationTemplateConverter.Convert(integration);
            }
        }

        public virtual IntegrationTemplateDataContract AddTemplate(IntegrationTemplateDataContract integrationTemplate)
        {
            using (var context = new Context(this.connectionString))
            {
                // Builds the new entity only through Populate from the contract; no xml, template
                // data or license info is set here.
                var integration = new IntegrationTemplate();
                IntegrationTemplateConverter.Populate(integration, integrationTemplate, context);
                context.IntegrationTemplates.Add(integration);
                context.SaveChanges();
                return IntegrationTemplateConverter.Convert(integration);
            }
        }

        public virtual IEnumerable<ModuleDataContract> GetNonUsedModulesByIntegrationKind(IntegrationKindDataContract integrationKind, int siteId)
        {
            using (var dataContext = new Context(this.connectionString))
            {
                // Collects the ids of modules already used by any integration of the site.
                var usedModuleIds = dataContext.Integrations
                                                .Where(item => item.Site.Id == siteId)
                                                .Select(item => item.Module.Id)
                                                .ToList();

                // The module kind comes from the mapping for the integration kind. Single throws
                // unless exactly one mapping exists.
                var moduleKind = (ModuleTypeDataContract)dataContext.IntegrationModuleMappings
                                            .Single(item => item.IntegrationKind == (int)integrationKind)
                                            .ModuleKind;

                // Site and usage filters run in the database, but the kind filter runs in memory
                // on the converted contracts. It compares each contract's Kind with the mapped
                // module kind.
                return dataContext.Modules
                                    .Where(item => item.Site.Id == siteId)
                                    .Where(item => !usedModuleIds.Contains(item.Id))
                                    .ToList()
                                    .Select(item => ModuleConverter.Convert(item))
                                    .ToList()
                                    .Where(item => item.Kind == moduleKind)
                                    .ToList();
            }
        }
    }
}
