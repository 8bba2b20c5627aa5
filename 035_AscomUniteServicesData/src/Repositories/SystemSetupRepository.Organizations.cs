/*
 * Reads and writes organization rows through a fresh Entity Framework Context opened per call,
 * turning entities into data contracts with OrganizationConverter or OrganizationExConverter. The
 * paged readers share one pattern: a filtered query ordered by Id is counted twice, for the page
 * and for the total, and then materialized. The add, update and move methods load the row, compare
 * its Timestamp for optimistic concurrency and, where needed, resolve parent and custom kind. They
 * then call CheckKind before SaveChanges. A separate lookup walks from a device's consoles through
 * covered source locations and relational maps to the primary organizations of locations.
 */
namespace Ascom.Unite.Services.Data.Repositories
{
    using Ascom.Unite.Services.Data.Converters;
    using Ascom.Unite.Services.Data.Models;
    using Ascom.Unite.Services.DataContracts;
    using Ascom.Unite.Services.Exceptions;
    using Ascom.Unite.UtilityLibrary.Extensions;
    using System;
    using System.Collections.Generic;
    using System.Data.Entity;
    using System.Linq;

    public partial class SystemSetupRepository : Repository
    {
        public virtual OrganizationResultDataContract GetOrganizations(int siteId, int index, int batchCount)
        {
            // The requested batch size is passed through LimitBatchCount, and the capped value is
            // what both Take and the returned BatchCount use.
            var limitedBatchCount = this.LimitBatchCount(batchCount);
            using (var context = new Context(this.connectionString))
            {
                // Only rows of the Organisation kind for the given site are paged; children are
                // eagerly loaded so the converter can read them after the query runs.
                IQueryable<Organization> organisationsQuery = context.Organizations
                    .Include(o => o.Children)
                    .Where(organisation => organisation.Site.Id == siteId && organisation.Kind == (int)OrganizationKindDataContract.Organisation);

                // Ordering by Id makes Skip/Take pages stable across calls, so a caller can pass
                // the returned Index back in to continue.
                var organisations = organisationsQuery
                    .OrderBy(item => item.Id)
                    .Skip(index)
                    .Take(limitedBatchCount);

                // Index is the next start position. With index 20, a capped batch of 10 and 25
                // matching rows, the page holds 5, so Index is 25 and equals TotalCount, which
                // tells the caller nothing remains.
                var result = new OrganizationResultDataContract()
                {
                    Index = index + organisations.Count(),
                    TotalCount = organisationsQuery.Count(),
                    BatchCount = limitedBatchCount,

                    Result = organisations.ToList().Select((item) =>
                    {
                        return OrganizationConverter.Convert(item);
                    }).ToList(),
                };

                return result;
            }
        }

        public virtual OrganizationExResultDataContract GetOrganizationsEx(int siteId, int index, int batchCount)
        {
            var limitedBatchCount = this.LimitBatchCount(batchCount);
            using (var context = new Context(this.connectionString))
            {
                // Unlike GetOrganizations, this pages over root organizations of every kind
                // (ParentId null) rather than filtering on Kind.
                IQueryable<Organization> organisationsQuery = context.Organizations
                    .Include(o => o.Children)
                    .Where(organisation => organisation.Site.Id == siteId && organisation.ParentId == null);

                var organisations = organisationsQuery
                    .OrderBy(item => item.Id)
                    .Skip(index)
                    .Take(limitedBatchCount);

                // Index and TotalCount follow the same arithmetic as GetOrganizations; items go
                // through ConvertEx instead.
                var result = new OrganizationExResultDataContract()
                {
                    Index = index + organisations.Count(),
                    TotalCount = organisationsQuery.Count(),
                    BatchCount = limitedBatchCount,

                    Result = organisations.ToList().Select((item) =>
                    {
                        return OrganizationExConverter.ConvertEx(item);
                    }).ToList(),
                };

                return result;
            }
        }

        public virtual IEnumerable<OrganizationWithParentLightDataContract> GetOrganizationsWithAssign(int siteId)
        {
            using (var context = new Context(this.connectionString))
            {
                // includedAreas stays an unexecuted query: it is enumerated once for the
                // organization list and again for every organization in the loop below.
                var includedAreas = context.AssignmentAreas
                    .Where(area => area.WorkShiftStrategy != WorkShiftStrategyEnum.Basic 
                        && area.WorkShiftStrategy != WorkShiftStrategyEnum.RoleV2Dynamic 
                        && area.WorkShiftStrategy != WorkShiftStrategyEnum.RoleV2Static);
                // Distinct runs in memory on entity instances; within one context each row
                // materializes as a single object, so an organization linked to two included areas
                // appears once.
                var organizationAssignments = includedAreas
                    .SelectMany(item => item.Organizations)
                    .Include(org => org.Parent)
                    .Where(org => org.Site.Id == siteId)
                    .ToList()
                    .Distinct()
                    .ToList();

                var organizationsWithParent = new List<OrganizationWithParentLightDataContract>();
                foreach (var organization in organizationAssignments)
                {
                    // A unit can belong to more than one area; repeats are removed from the list
                    // above. This lookup takes the first area with an included strategy that the
                    // database returns.
                    var assignment = includedAreas
                            .FirstOrDefault(area => area.Organizations.Any(org => org.Id == organization.Id));

                        // Only organizations with a matching area are added; the strategy of that
                        // area is cast straight to the V2 contract enum.
                        if (assignment != null)
                        {
                            // A root organization is reported with ParentId 0 and an empty
                            // ParentName rather than null.
                            organizationsWithParent.Add(new OrganizationWithParentLightDataContract()
                            {
                                Id = organization.Id,
                                Name = organization.Name,
                                ParentId = organization.Parent != null ? organization.Parent.Id : 0,
                                ParentName = organization.Parent != null ? organization.Parent.Name : string.Empty,
                                Strategy = (WorkShiftStrategyV2DataContract)assignment.WorkShiftStrategy
                            });
                        }
                }

                return organizationsWithParent;
            }
        }

        public virtual IEnumerable<int> GetOrganizationIdsByDeviceGuidAndConsoleIds(Guid deviceId, string consoleId, IEnumerable<string> capturedConsoleIds = null)
        {
            using (var context = new Context(this.connectionString))
            {
                // Single throws when no source host, or more than one, has this device GUID as its
                // string id, so an unknown device fails here instead of returning an empty list.
                var module = context.SourceHosts
                    .Include(sh => sh.Module)
                    .Single(sh => sh.UniqueSourceIdString == deviceId.ToString()).Module.Id;

                // The primary console is always searched; captured consoles are optional extras
                // and may repeat it without effect on the result.
                List<string> consoles = new List<string>() 
                { 
                    consoleId 
                };
                if (capturedConsoleIds != null)
                {
                    consoles.AddRange(capturedConsoleIds);
                }

                // Each related device of this module whose source id matches a console yields the
                // source ids of the locations it covers, as one nested collection per device.
                var locationIdsList = context
                    .RelatedDevices
                    .Where(rd => 
                        rd.Module.Id == module && 
                        consoles.Any(c => c == rd.SourceId.ToString()))
                    .Select(rd => rd.CoveringLocIds.Select(sl => sl.SourceId))
                    .ToList();

                List<int> distinctSourceLocations = new List<int>();
                foreach(var locationIds in locationIdsList)
                {
                    distinctSourceLocations.AddRange(locationIds);
                }
                // Flattened and de-duplicated, this is the seed set for the descendant walk below.
                distinctSourceLocations = distinctSourceLocations.Distinct().ToList();

                int count;
                // Repeats until a pass adds no new ids, gathering every descendant of the seed
                // locations. Seed {5}: pass one finds child 7 giving {5,7}, pass two finds 9 under
                // 7 giving {5,7,9}, pass three adds nothing new and the loop stops.
                do
                {
                    count = distinctSourceLocations.Count;
                    distinctSourceLocations.AddRange(
                        context
                        .SourceLocations
                        .Where(sl =>
                            sl.Module.Id == module &&
                            distinctSourceLocations.Contains(sl.ParentSourceId))
                        .Select(sl => sl.SourceId));
                    // De-duplication each pass is what lets the count stop changing; without it,
                    // already known children would be re-added and the loop would not end.
                    distinctSourceLocations = distinctSourceLocations.Distinct().ToList();
                } while (distinctSourceLocations.Count != count);

                // Source location ids are turned into the stringified database Ids, because
                // relational maps hold remote ids as strings.
                var idList = context
                    .SourceLocations
                    .Where(sl =>
                        sl.Module.Id == module &&
                        distinctSourceLocations.Contains(sl.SourceId))
                    .Select(sl => sl.Id.ToString())
                    .ToList();

                var locationAscomIds = context.RelationalMaps
                    .Where(rm => rm.Kind == RelationalMapKind.Location && idList.Contains(rm.RemoteId))
                    .Select(rm => rm.AscomId).ToList();

                // AscomId is stored as a string; int.Parse throws if a mapped location id is not
                // numeric.
                IEnumerable<int> locations = locationAscomIds.Select(ls => int.Parse(ls));

                // Several locations may share a primary organization, so the ids are de-duplicated
                // before returning.
                IEnumerable<int> organizations = context.Locations
                    .Where(l => locations.Contains(l.Id))
                    .Select(l => l.PrimaryOrganization.Value)
                    .Distinct().ToList();

                return organizations;
            }
        }

        public virtual OrganizationDataContract AddOrganization(OrganizationDataContract organization)
        {
            // A missing site or a site Id of 0 is rejected before any database work is done.
            if (organization.Site == null ||
                organization.Site.Id == 0)
            {
                throw new ArgumentException("Organisation must specify a site", nameof(organization));
            }

            using (var context = new Context(this.connectionString))
            {
                var o = new Organization();
                OrganizationConverter.Populate(o, organization);

                // Single throws if the site does not exist. Site and Kind are set after Populate,
                // so these values win over anything Populate assigns.
                o.Site = context.Sites.Single(item => item.Id == organization.Site.Id);
                o.Kind = (int)organization.Kind;

                // A ParentId of 0 or less creates a root organization.
                if (organization.ParentId > 0)
                {
                    o.Parent = context.Organizations.Single(item => item.Id == organization.ParentId);
                }
                // The new kind and the parent's kind (null for a root) are checked before Add and
                // SaveChanges, so anything CheckKind throws leaves the database unchanged.
                CheckKind(organization.Kind, (OrganizationKindDataContract?)o.Parent?.Kind, false);
                context.Organizations.Add(o);
                context.SaveChanges();

                return OrganizationConverter.Convert(o);
            }
        }

        public virtual OrganizationExDataContract AddOrganizationEx(OrganizationExDataContract organization, out int addedCustomKindId)
        {
            // Assigned first so the out value is defined on every path, including when no custom
            // kind is given.
            addedCustomKindId = 0;
            if (organization.Site == null ||
                organization.Site.Id == 0)
            {
                throw new ArgumentException("Organisation must specify a site", nameof(organization));
            }

            using (var context = new Context(this.connectionString))
            {
                var o = new Organization();
                OrganizationExConverter.Populate(o, organization);

                o.Site = context.Sites.Single(item => item.Id == organization.Site.Id);
                o.Kind = (int)organization.Kind;

                // A null or whitespace-only custom kind is treated as none and the organization
                // keeps whatever Populate set.
                var customKind = (organization.CustomKind ?? string.Empty).Trim();
                List<int> addedIds = new List<int>();
                if (!customKind.IsNullOrEmpty())
                {
                    o.CustomKind = AddOrGetOrganizationCustomKindFromString(context, customKind, new List<OrganizationCustomKind>(), addedIds);
                    // addedCustomKindId stays 0 when the helper adds no id to addedIds.
                    addedCustomKindId = addedIds.FirstOrDefault();
                }

                if (organization.ParentId > 0)
                {
                    o.Parent = context.Organizations.Single(item => item.Id == organization.ParentId);
                }
                CheckKind(organization.Kind, (OrganizationKindDataContract?)o.Parent?.Kind, false);
                context.Organizations.Add(o);
                context.SaveChanges();

                return OrganizationExConverter.ConvertEx(o);
            }
        }

        public virtual IEnumerable<OrganizationDataContract> ImportOrganizationsFromXml(string xml, int siteId)
        {
            // Delegates with no parent, so the imported organizations are placed at the root of
            // the site.
            return this.ImportOrganizationsFromXml(xml, null, siteId);
        }

        public virtual IEnumerable<OrganizationDataContract> ImportOrganizationsFromXml(string xml, int siteId, int parentId)
        {
            // The int? cast selects the overload that takes the parent before the site; without it
            // this call would bind to itself and recurse.
            return ImportOrganizationsFromXml(xml, (int?)parentId, siteId);
        }

        public virtual IEnumerable<OrganizationExDataContract> ImportOrganizationsExFromXml(string xml, int siteId, int parentId, List<int> addedCustomKindIds)
        {
            // As above, the cast routes to the nullable-parent overload, which puts parentId ahead
            // of siteId.
            return this.ImportOrganizationsExFromXml(xml, (int?)parentId, siteId, addedCustomKindIds);
        }

        public virtual OrganizationDataContract UpdateOrganization(OrganizationDataContract organization)
        {
            using (var context = new Context(this.connectionString))
            {
                var o = context.Organizations.Single(item => item.Id == organization.Id);

                // Byte-wise Timestamp comparison: if the row changed since the caller read it, the
                // update is refused with both timestamps in the exception.
                if (!o.Timestamp.SequenceEqual(organization.Timestamp))
                {
                    throw new UpdateConflictException(typeof(Organization), organization.Id, organization.Timestamp, o.Timestamp);
                }
                // The check reads o.Name before Populate runs. On a rename, hidden users that have
                // a device address in this organization get the new name as their last name.
                if (organization.Name != o.Name)
                {
                    foreach (var user in context.Users.Where(u => u.IsHidden && u.DeviceAddresses.Any(da => da.Organization != null && da.Organization.Id == organization.Id)))
                    {
                        user.Lastname = organization.Name;
                    }
                }

                // The changes to those users and to the organization are written in the same
                // SaveChanges.
                OrganizationConverter.Populate(o, organization);
                context.SaveChanges();

                return OrganizationConverter.Convert(o);
            }
        }

        public virtual OrganizationExDataContract UpdateOrganizationEx(OrganizationExDataContract organization)
        {
            using (var context = new Context(this.connectionString))
            {
                var o = context.Organizations.Single(item => item.Id == organization.Id);

                if (!o.Timestamp.SequenceEqual(organization.Timestamp))
                {
                    throw new UpdateConflictException(typeof(Organization), organization.Id, organization.Timestamp, o.Timestamp);
                }
                // Same rename handling as UpdateOrganization, checked before Populate overwrites
                // the entity.
                if (organization.Name != o.Name)
                {
                    foreach (var user in context.Users.Where(u => u.IsHidden && u.DeviceAddresses.Any(da => da.Organization != null && da.Organization.Id == organization.Id)))
                    {
                        user.Lastname = organization.Name;
                    }
                }

                OrganizationExConverter.Populate(o, organization);

                var customKind = (organization.CustomKind ?? string.Empty).Trim();
                // The custom kind is only replaced when a non-blank value is sent; a blank value
                // does not clear it here.
                if (!customKind.IsNullOrEmpty())
                {
                    o.CustomKind = AddOrGetOrganizationCustomKindFromString(context, customKind, new List<OrganizationCustomKind>(), new List<int>());
                }

                context.SaveChanges();

                return OrganizationExConverter.ConvertEx(o);
            }
        }

        public virtual OrganizationDataContract MoveOrganization(OrganizationDataContract organization)
        {
            using (var context = new Context(this.connectionString))
            {
                var o = context.Organizations.Single(item => item.Id == organization.Id);

                if (!o.Timestamp.SequenceEqual(organization.Timestamp))
                {
                    throw new UpdateConflictException(typeof(Organization), organization.Id, organization.Timestamp, o.Timestamp);
                }

                // A new positive ParentId loads that parent, 0 makes the organization a root, and
                // the same or a negative ParentId leaves the parent as it is. Parent 4 with a
                // request for 4 changes nothing; a request for 0 detaches it.
                if (o.ParentId != organization.ParentId && organization.ParentId > 0)
                {
                    o.Parent = context.Organizations.Single(item => item.Id == organization.ParentId);
                }
                else if (organization.ParentId == 0)
                {
                    o.Parent = null;
                }
                // The check uses the stored kind with the resulting parent and passes true, and it
                // runs before Populate and SaveChanges, so anything it throws discards the move.
                CheckKind((OrganizationKindDataContract)o.Kind, (OrganizationKindDataContract?)o.Parent?.Kind, true);
                OrganizationConverter.Populate(o, organization);
                context.SaveChanges();

                return OrganizationConverter.Convert(o);
            }
        }

    }
}
