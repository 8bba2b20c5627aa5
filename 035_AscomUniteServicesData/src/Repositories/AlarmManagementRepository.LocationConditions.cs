/*
 * Checks, reads and counts location conditions through the Entity Framework context, opening a new
 * Context for each call and disposing it before returning. The two assert methods load a location,
 * expand it into the set of location ids it covers, and throw LocationInUseException with the
 * matching condition, location and integration ids when any conditions are found. The read methods
 * fetch conditions by id, location or integration and convert entities to data contracts before
 * the context is disposed. The rest derive organization ids, location lists for an integration,
 * and distinct location counts from the same condition data.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Ascom.Unite.Services.Exceptions;
using Ascom.Unite.Services.Data.Converters;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.Services.Data.Models;
using System.Data.Entity;
using Ascom.Unite.UtilityLibrary.Extensions;

namespace Ascom.Unite.Services.Data.Repositories
{
    public partial class AlarmManagementRepository : Repository
    {
        /// <summary>
        /// Returns normally only when no matching condition exists. When enabled is true, only
        /// enabled conditions count. Single throws when locationId matches no location.
        /// </summary>
        public virtual void AssertLocationCondition(int locationId, LocationInUseOperation operation, bool enabled = false)
        {
            using (var ctx = new Context(connectionString))
            {
                var location = LocationConverter.Convert(ctx.Locations.Single(item => item.Id == locationId));
                IEnumerable<int> locationIds;

                // Site, Complex, Building and Level expand to their whole subtree, a Group stands
                // only for itself, and every other kind covers itself plus its direct Group
                // children.
                switch (location.Kind)
                {
                    case LocationKindDataContract.Site:
                    case LocationKindDataContract.Complex:
                    case LocationKindDataContract.Building:
                    case LocationKindDataContract.Level:
                        locationIds = location.FlattenHierarchy(item => item.Children).Select(item => item.Id).ToList();
                        break;
                    case LocationKindDataContract.Group:
                        locationIds = new[] {location.Id}.ToList();
                        break;
                    default:
                        // Only direct children are checked. For example, location 10 with a Group
                        // child 12 and a non-group child 13 yields {10, 12}.
                        locationIds = new[] { location.Id }.Concat(location.Children.Where(item => item.Kind == LocationKindDataContract.Group).Select(item => item.Id));
                        break;
                }

                // Contains over the id list becomes an IN filter on the condition's location id.
                var lcs = ctx.LocationConditions.Where(item => locationIds.Contains(item.Location.Id));

                if (enabled) { lcs = lcs.Where(item => item.IsEnabled); }

                if (lcs.Any())
                {
                    // Distinct is needed because one location can hold several conditions. For
                    // example, conditions 1 and 2 at location 5 and condition 3 at location 8 give
                    // "5, 8" in the message.
                    var foundLocationIdList = lcs.Select(item => item.Location.Id).Distinct().ToList();

                    var message = string.Format(CultureInfo.InvariantCulture, "The operation cannot be performed since locations {0} have {1}location conditions.", string.Join(", ", foundLocationIdList), enabled ? "enabled " : string.Empty);

                    // Condition ids are passed without Distinct, while location and integration
                    // ids are deduplicated. The reason is ExistsEnabled exactly when the enabled
                    // filter was applied.
                    throw new LocationInUseException(enabled ? LocationInUseReason.ExistsEnabled : LocationInUseReason.Exists, operation, lcs.Select(item => item.Id).ToList(), foundLocationIdList, lcs.Select(item => item.Integration.Id).Distinct().ToList(), message);
                }
            }
        }

        /// <summary>
        /// Assert location conditions exist and return a list of their ids
        /// </summary>
        public virtual IEnumerable<int> AssertAndGetLocationConditions(int locationId, LocationInUseOperation operation, bool enabled = false)
        {
            // Unlike AssertLocationCondition, this method always expands the full subtree,
            // whatever the location kind. The list stays empty when nothing matches.
            List<int> locationconditionIds = new List<int>();

            using (var ctx = new Context(connectionString))
            {
                var location = LocationConverter.Convert(ctx.Locations.Single(item => item.Id == locationId));
                List<int> locationIds = location.FlattenHierarchy(item => item.Children).Select(item => item.Id).ToList();

                var lcs = ctx.LocationConditions.Where(item => locationIds.Contains(item.Location.Id));

                if (enabled) { lcs = lcs.Where(item => item.IsEnabled); }

                if (lcs.Any())
                {
                    Boolean shouldUseAnswerLocation = true;
                    // Only a deletion can avoid the exception. Every other operation throws
                    // whenever any condition matches.
                    if (operation == LocationInUseOperation.Deletion)
                    {
                        // Because && binds tighter than ||, this evaluates as (some condition has
                        // module kind 4 and some condition has integration kind 6) or some
                        // condition is enabled. The two kind checks may be met by different
                        // conditions. If neither side holds, the deletion is allowed and the ids
                        // are returned.
                        shouldUseAnswerLocation =
                            lcs.Any(item => item.Integration.Module.Capability.ModuleInformation.ModuleKind.Equals(4)) &&
                            lcs.Any(item => item.Integration.Template.IntegrationKind.Equals(6)) &&
                            lcs.Any() ||
                            //LC is active
                            lcs.Any(item => item.IsEnabled);
                    }

                    List<Int32> foundLocationIdList = lcs.Select(item => item.Location.Id).Distinct().ToList();

                    // The ids are collected before the throw decision, so an allowed deletion
                    // returns every matching condition id.
                    locationconditionIds.AddRange(lcs.Select(item => item.Id).ToList());

                    if (shouldUseAnswerLocation)
                    {
                        String message =
                                String.Format(CultureInfo.InvariantCulture,
                                "The operation cannot be performed since locations {0} have {1}location conditions.",
                                String.Join(", ", foundLocationIdList),
                                enabled ? "enabled " : String.Empty);

                        throw new LocationInUseException(enabled ? LocationInUseReason.ExistsEnabled : LocationInUseReason.Exists,
                            operation,
                            lcs.Select(item => item.Id).ToList(),
                            foundLocationIdList,
                            lcs.Select(item => item.Integration.Id).Distinct().ToList(),
                            message);
                    }
                }
            }

            // When a deletion is allowed, this holds the ids of the matching conditions; otherwise
            // it is empty.
            return locationconditionIds;
        }

        /// <summary>
        /// Returns a list of organizations id whose locations have enabled location conditions with an empty event value on the specified Integration
        /// </summary>
        public virtual IEnumerable<int> GetOrganizationsWithEmptyLocationConditions(int integrationId)
        {
            // Both queries use the same filters: the integration, enabled conditions, and a null
            // or empty EventValue. For kinds at or above 4, organizations come from the location's
            // parent; for kinds below 4, they come from the location itself. SelectMany flattens
            // each condition's organization list.
            using (var ctx = new Context(connectionString))
            {
                //Enabled LC with empty event values
                var locationconditionWithEmptyEventKindValueForAnswerableLocation = 
                    (from lc in ctx.LocationConditions
                    where (lc.Integration.Id == integrationId) &&
                            (lc.IsEnabled) &&
                            (String.IsNullOrEmpty(lc.EventValue))&&
                            (lc.Location.Kind >= 4)
                    select lc.Location.Parent.Organizations.Select(a=>a.Id)).SelectMany(item=>item).ToList();



                // This is the below-4 branch, which reads the organizations attached directly to
                // the condition's own location.
                var locationconditionWithEmptyEventKindValueForNonAnswerableLocation = 
                    (from lc in ctx.LocationConditions
                    where (lc.Integration.Id.Equals(integrationId)) &&
                            (lc.IsEnabled) &&
                            (String.IsNullOrEmpty(lc.EventValue)) &&
                            (lc.Location.Kind < 4)
                    select lc.Location.Organizations.Select(a => a.Id)).SelectMany(item => item).ToList();


                // An organization found in both lists, or through several conditions, appears once
                // in the result.
                return locationconditionWithEmptyEventKindValueForAnswerableLocation.Concat(locationconditionWithEmptyEventKindValueForNonAnswerableLocation).Distinct().ToList();

            }
        }

        public virtual LocationConditionDataContract GetLocationCondition(int id)
        {
            using (var ctx = new Context(connectionString))
            {
                // Single throws when no condition has this id.
                LocationCondition lc = ctx.LocationConditions.Single(item => item.Id == id);

                return LocationConditionConverter.Convert(lc);
            }
        }

        public virtual IEnumerable<LocationConditionDataContract> GetLocationConditionsUsingLocationId(int locationId)
        {
            using (var ctx = new Context(connectionString))
            {
                // The first ToList runs the query, conversion happens in memory, and the final
                // ToList materializes the contracts before the context is disposed. The result is
                // an empty list when the location has no conditions.
                return ctx.LocationConditions.Where(item => item.Location.Id.Equals(locationId)).ToList().Select(item => LocationConditionConverter.Convert(item)).ToList();
            }
        }

        public virtual LocationWithConditionResultDataContract GetLocationsWithCondition(int integrationId, bool onlyPrimary = false)
        {
            using (var ctx = new Context(connectionString))
            {
                // Organizations, template location kinds, conditions and their event kinds are
                // eager-loaded together with the integration. Single throws when the integration
                // id is unknown.
                Integration integration = ctx.Integrations.Include(item=>item.Organizations).Include(item => item.Template.LocationKinds).
                    Include(item => item.LocationConditions).Include(item=>item.LocationConditions.Select(a=>a.EventKinds)).Single(item => item.Id == integrationId);

                Tuple<IEnumerable<int>, IEnumerable<int>, IEnumerable<int>> answers = GetLocationsByIntegration(integration, ctx, onlyPrimary);

                var answerlocationcondition = ConvertToLocationsWithCondition(answers.Item1, integration, ctx);

                // Only the first id set is converted. The second and third sets are reduced to
                // whether they are non-empty.
                return new LocationWithConditionResultDataContract()
                {
                    LocationsWithCondition = answerlocationcondition,
                    LocationsWithoutConditionExist = answers.Item2.Any(),
                    LocationsWithErroneousConditionExist = answers.Item3.Any()
                };
            }
        }

        //Gets location with condition by organization
        public virtual IEnumerable<LocationWithConditionDataContract> GetLocationsWithCondition(int integrationId, int organizationId, bool onlyPrimary = false)
        {
            using (var ctx = new Context(connectionString))
            {
                var integration = ctx.Integrations.Single(item => item.Id == integrationId);

                // Single throws unless the organization appears exactly once among the
                // integration's organizations.
                var locations = GetLocationsSmallWithoutChildrenByOrganization(integration.Organizations.Single(item => item.Id==organizationId), ctx, onlyPrimary);

                return ConvertToLocationsWithCondition(locations, integration, ctx);
            }
        }



        /// <summary>
        /// This Method returns LCDCs' of the specified integration.
        /// </summary>
        public virtual IEnumerable<LocationConditionDataContract> GetLocationConditions(int integrationId)
        {
            using (var ctx = new Context(connectionString))
            {
                // Event kinds are eager-loaded with the conditions. The query itself runs at the
                // ToList below, while the context is still open.
                IEnumerable<LocationCondition> lc = ctx.LocationConditions.Include(item => item.EventKinds).Where(item => item.Integration.Id.Equals(integrationId));

                return lc.ToList().Select(item => LocationConditionConverter.Convert(item)).ToList();
            }
        }

        public virtual bool HasLocationConditions(int locationId)
        {
            // Only conditions attached to exactly this location count; conditions on child
            // locations are not checked.
            using (var ctx = new Context(connectionString))
                return ctx.LocationConditions.Any(item => item.Location.Id.Equals(locationId));
        }

        /// <summary>
        /// Gets number of locations in integration Templates
        /// </summary>
        public virtual int GetLocationCountByTemplateIds(int siteId, IEnumerable<Guid> templateIds)
        {
            // Counts distinct locations of enabled conditions that have at least one event kind,
            // across the site's integrations whose template id is in templateIds. For example, two
            // such conditions at location 4 and one at location 9 give 2.
            using (var ctx = new Context(connectionString))
                return ctx.Integrations.Include(item => item.Template).Include(item => item.LocationConditions).Include(item => item.LocationConditions.Select(a => a.EventKinds))
                    .Include(item => item.LocationConditions.Select(a => a.Location))
                    .Where(item => item.Site.Id == siteId && templateIds.Contains(item.Template.Id))
                    .SelectMany(item => item.LocationConditions).Where(item => item.IsEnabled && item.EventKinds.Any()).Select(item => item.Location.Id).Distinct().Count();
        }

        
    }
}
