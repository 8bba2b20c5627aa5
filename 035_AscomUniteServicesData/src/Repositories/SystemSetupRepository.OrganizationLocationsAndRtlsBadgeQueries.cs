/*
 * Reads locations and RTLS badges from the Entity Framework context, scoped by organization or
 * site, and maps them to data contracts through the converter classes. Each public method opens
 * its own Context on connectionString and disposes it before returning, so results are built from
 * data already loaded into memory. Location paging hands the organization's site and a filter to
 * GetAndConvertLocationsByFilter. Badge paging loads the filtered rows, orders them, applies
 * Skip(index) and Take of the limited batch size, and reports Index as index plus the number
 * returned.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Ascom.Unite.Services.Data.Converters;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.UtilityLibrary.Extensions;
using LinqKit;

namespace Ascom.Unite.Services.Data.Repositories
{
    public partial class SystemSetupRepository : Repository
    {
        /// <summary>
        /// Adds eager loads of the device, SIM card, modules, assigned user with organizations,
        /// competence title and availability, and current user, so these navigation properties
        /// arrive with the device addresses in one query.
        /// </summary>
        private static IQueryable<DeviceAddress> AddDefaultIncludes(IQueryable<DeviceAddress> tmp)
        {
            return tmp
                .Include(da => da.DeviceInformation)
                .Include(da => da.SimCardInformation)
                .Include(da => da.Modules)
                .Include(da => da.User.Organizations)
                .Include(da => da.User)
                .Include(da => da.CurrentUser)
                .Include(da => da.User.CompetenceTitle)
                .Include(da => da.User.AvailabilityInfo);
        }

        public virtual IEnumerable<int> GetLocationIdsByOrganization(int organizationId, bool onlyPrimary = false)
        {
            using (var context = new Context(connectionString))
            {
                var locationIds = new List<int>();
                // Single throws when no organization has this id.
                var locations = context.Organizations.Single(item => item.Id == organizationId).Locations;
                foreach (var location in locations)
                {
                    // With onlyPrimary, a location whose PrimaryOrganization is another
                    // organization is skipped together with its children.
                    if (onlyPrimary && location.PrimaryOrganization != organizationId)
                    {
                        continue;
                    }

                    locationIds.Add(location.Id);
                    // Only direct children of kind Area or Group are added; grandchildren are not
                    // walked.
                    locationIds.AddRange(location.Children
                        .Where(a => a.Kind.OneOf(LocationKinds.Area, LocationKinds.Group))
                        .Select(l => l.Id));
                }

                // Distinct drops ids reached twice, for example a child that is also linked
                // directly to the organization.
                return locationIds.Distinct();
            }
        }

        public virtual LocationResultDataContract GetLocationsByOrganization(int organizationId, int index,
            int batchCount)
        {
            return GetLocationsByOrganization(organizationId, index, batchCount,
                loc => LocationConverter.ConvertWithoutChildren(loc));
        }

        private LocationResultDataContract GetLocationsByOrganization(int organizationId, int index, int batchCount,
            Func<Location, LocationDataContract> converter,
            bool setTaskSupport = true)
        {
            using (var context = new Context(connectionString))
            {
                var batch = LimitBatchCount(batchCount);

                // An unknown organization, or one without a site, falls back to
                // LocationIdentifiers.SiteId instead of throwing.
                var site = context.Organizations
                                .SingleOrDefault(o => o.Id == organizationId)
                                ?.Site?.Id ??
                            (int)LocationIdentifiers.SiteId;

                // The filter keeps locations linked to the organization; setTaskSupport is passed
                // through unchanged.
                return GetAndConvertLocationsByFilter(context, site, index, batch, converter,
                    loc => loc.Organizations.Any(o => o.Id == organizationId), setTaskSupport);
            }
        }

        public virtual LocationResultDataContract GetLocationsSmallByOrganization(int organizationId, int index,
            int batchCount)
        {
            // The small variant passes false for setTaskSupport, where the full variant uses the
            // default of true.
            return GetLocationsByOrganization(organizationId, index, batchCount,
                loc => LocationConverter.ConvertSmallWithoutChildren(loc), false);
        }

        public virtual List<LocationDataContract> GetLocationsSmallByOrganizationsFlat(
            IEnumerable<int> organizationIds)
        {
            // Materializing once avoids enumerating the input again, and Contains on the list
            // becomes an IN condition in the SQL query.
            var orgIdList = organizationIds as List<int> ?? organizationIds.ToList();

            using (var context = new Context(connectionString))
            {
                var locations = context.Locations
                    .Include(location => location.Site)
                    .Include(location => location.Organizations)
                    .Where(loc => loc.Organizations.Any(o => orgIdList.Contains(o.Id)))
                    .OrderBy(item => item.Id);

                // ToList runs the query first so the converter runs in memory on the loaded
                // locations and their included Site and Organizations.
                return locations
                    .ToList()
                    .Select(loc => LocationConverter.ConvertSmallWithoutChildren(loc))
                    .ToList();
            }
        }

        public virtual Dictionary<int, int> GetLocationIdsWithParentIds(int siteId)
        {
            using (var context = new Context(connectionString))
            {
                // Root locations with no parent are left out, so GetValueOrDefault never has to
                // supply a default; ToDictionary keys on the unique location Id.
                return context.Locations
                    .Where(location => location.Site.Id == siteId && location.ParentId != null)
                    .ToDictionary(item => item.Id, item => item.ParentId.GetValueOrDefault());
            }
        }
        
        public virtual RtlsBadgeResultDataContract SearchRtlsBadges(string pattern, int siteId, int index, int batchCount, bool excludeBadgesInUse)
        {
            var batch = LimitBatchCount(batchCount);

            using (var context = new Context(connectionString))
            {
                var badges = context.RtlsBadges.Where(x => x.Site.Id.Equals(siteId));

                if (excludeBadgesInUse)
                {
                    // Keeps only badges that are not assigned to a user.
                    badges = badges.Where(item => item.User == null);
                }

                // StartsWith is a prefix match; every match is loaded, then paged in memory.
                var search = badges.Where(item => item.BadgeId.StartsWith(pattern)).ToList();

                var testBatch = search.OrderBy(item => item.BadgeId)
                    .Skip(index).Take(batch).ToList();

                // Index is the position after this batch, e.g. index 20 with 7 badges returned
                // gives 27; TotalCount counts all matches, not just the batch.
                var result = new RtlsBadgeResultDataContract
                {
                    Index = index + testBatch.Count(),
                    TotalCount = search.Count(),
                    BatchCount = batch,
                    Result = testBatch.Select(a => RtlsBadgeConverter.Convert(a)).ToList()
                };

                return result;
            }
        }

        public virtual RtlsBadgeDataContract GetRtlsBadge(int id)
        {
            using (var context = new Context(connectionString))
            {
                var badge = context.RtlsBadges.Single(item => item.Id == id);
                return RtlsBadgeConverter.Convert(badge);
            }
        }

        public virtual RtlsBadgeResultDataContract GetRtlsUsers(SiteDataContract site, int index, int batchCount)
        {
            var batch = LimitBatchCount(batchCount);

            using (var context = new Context(connectionString))
            {
                // Only badges at the site that are assigned to a user are taken.
                var badges = context.RtlsBadges.Where(x => x.Site.Id.Equals(site.Id) && x.User != null).ToList();

                // Users at the site with an EmployeeId but no badge are added as entries that
                // carry only User and Site, so badge-less staff also appear in the list.
                var users = context.Users.Where(user => user.Site.Id == site.Id && user.EmployeeId != null && !(user.RtlsBadges.Any())).ToList().Select(u => UserConverter.Convert(u));
                // Union also drops entries that are equal under the contract type's equality.
                var badgesUsers = badges.Select(u => RtlsBadgeConverter.Convert(u)).Union(
                    users.Select(u => new RtlsBadgeDataContract { User = u, Site = site }) ).ToList();

               
                // Both kinds of entry are ordered together by Id before paging.
                var testBatch = badgesUsers.OrderBy(a => a.Id)
                    .Skip(index).Take(batch).ToList();


                var result = new RtlsBadgeResultDataContract
                {
                    Index = index + testBatch.Count(),
                    TotalCount = badgesUsers.Count(),
                    BatchCount = batch,
                    Result = testBatch
                };

                return result;
            }
        }

        public virtual RtlsBadgeResultDataContract GetRtlsBadges(int siteId, int index, int batchCount)
        {
            var batch = LimitBatchCount(batchCount);

            using (var context = new Context(connectionString))
            {
                // Loads all badges of the site, assigned or not, and pages them in memory by Id.
                var badges = context.RtlsBadges.Where(x => x.Site.Id.Equals(siteId)).ToList();

                var testBatch = badges.OrderBy(a => a.Id)
                    .Skip(index).Take(batch).ToList();

                var result = new RtlsBadgeResultDataContract
                {
                    Index = index + testBatch.Count(),
                    TotalCount = badges.Count(),
                    BatchCount = batch,
                    Result = testBatch.Select(a => RtlsBadgeConverter.Convert(a)).ToList()
                };

                return result;
            }
        }

        /// <summary>
        /// Normally only one or none exists but we do not want to throw an exception if there exists more than one.
        /// This could happen if someone has introduced DB side differently.
        /// </summary>
        public virtual IEnumerable<RtlsBadgeDataContract> GetRtlsBadgesByUser(int userId)
        {
            using (var context = new Context(connectionString))
            {
                // Where with ToList returns every matching badge, so zero or several badges for
                // one user give an empty or longer list rather than an exception.
                return context.RtlsBadges
                    .Where(item => item.User != null && item.User.Id == userId)
                    .ToList()
                    .Select(item => RtlsBadgeConverter.Convert(item))
                    .ToList();
            }
        }

        public virtual int GetRtlsBadgeCountByUsers(int[] userIds)
        {
            using (var context = new Context(connectionString))
            {
                // The count runs in the database; an empty userIds array yields 0.
                return context.RtlsBadges.Count(item => item.User != null && userIds.Contains(item.User.Id));
            }
        }

        public virtual IEnumerable<RtlsBadgeDataContract> GetRtlsBadgesByOrganizations(List<int> organizationIds)
        {
            using (var context = new Context(connectionString))
            {
                // Badges without an organization are excluded before matching against
                // organizationIds.
                return context.RtlsBadges
                    .Where(item => item.Organization != null && organizationIds.Contains(item.Organization.Id))
                    .ToList()
                    .Select(item => RtlsBadgeConverter.Convert(item))
                    .ToList();
            }
        }
    }
}
