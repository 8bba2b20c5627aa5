/*
 * Entity Framework data access for access-right groups, the role associations they hold, roles,
 * claims and organizations. Most methods open their own Context from connectionString, read or
 * change entities, call SaveChanges for writes and dispose the context before returning, so no
 * tracked entity survives between calls. Paged reads order by Id, skip index rows and take a
 * capped batch, then report the next index and a total count so a caller can keep paging. Id
 * lookups use Single, so a missing or duplicate row ends the call with an exception rather than
 * returning null. Converter classes map between entities and data contracts in both directions.
 */
using Ascom.Unite.Services.Data.Converters;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.Services.Exceptions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace Ascom.Unite.Services.Data.Repositories
{
    public partial class SystemSetupRepository : Repository
    {
        public virtual AccessRightGroupResultDataContract GetAccessRightGroups(int index, int batchCount)
        {
            // The capped value, not the requested one, is what the result reports as BatchCount.
            batchCount = LimitBatchCount(batchCount);
            using (var context = new Context(connectionString))
            {
                // The includes load each group's role associations with their roles and
                // organization scopes, down to each organization's children, together with the
                // groups.
                var query = context.AccessRightGroups.Include(arg => arg.RoleAssociations.Select(ra => ra.Roles))
                                                           .Include(arg => arg.RoleAssociations.Select(ra => ra.OrganizationScopes.Select(os => os.Organizations.Select(o => o.Children))));

                // Ordering by Id before Skip gives stable pages. Claims per role are included only
                // on the page query, so query.Count is unaffected. Example: index 40, batchCount
                // 20 and 45 groups gives a page of 5 rows.
                var page = query.OrderBy(item => item.Id)
                    .Skip(index)
                    .Take(batchCount)
                    .Include(item => item.RoleAssociations.Select(ra => ra.Roles.Select(r => r.Claims)));

                // page.Count, query.Count and page.ToList run as separate queries. In the example
                // above, Index is 40 + 5 = 45 and TotalCount is 45, which tells the caller paging
                // is done.
                return new AccessRightGroupResultDataContract
                {
                    Index = index + page.Count(),
                    TotalCount = query.Count(),
                    BatchCount = batchCount,
                    Result = page.ToList().Select(item => AccessRightGroupConverter.Convert(item)).ToList()
                };
            }
        }

        public virtual AccessRightGroupDataContract AddAccessRightGroup(AccessRightGroupDataContract accessRightGroup)
        {
            using (var context = new Context(connectionString))
            {
                // The new entity is filled from the contract before being added. After
                // SaveChanges, any store-generated values are written back to it, so the returned
                // contract reflects the saved row.
                var accessRightGroupToAdd = new AccessRightGroup();
                AccessRightGroupConverter.Populate(accessRightGroupToAdd, accessRightGroup);

                context.AccessRightGroups.Add(accessRightGroupToAdd);
                context.SaveChanges();

                return AccessRightGroupConverter.Convert(accessRightGroupToAdd);
            }
        }

        public virtual AccessRightGroupDataContract UpdateAccessRightGroup(AccessRightGroupDataContract accessRightGroup)
        {
            using (var context = new Context(connectionString))
            {
                // Throws if no group has this Id, before any change is made.
                var result = context.AccessRightGroups.Single(item => item.Id == accessRightGroup.Id);

                // Optimistic concurrency check: the caller's Timestamp must match the stored one
                // byte for byte. Otherwise UpdateConflictException carries both values and nothing
                // is saved.
                if (!result.Timestamp.SequenceEqual(accessRightGroup.Timestamp))
                {
                    throw new UpdateConflictException(typeof(AccessRightGroup), accessRightGroup.Id, accessRightGroup.Timestamp, result.Timestamp);
                }

                AccessRightGroupConverter.Populate(result, accessRightGroup);

                context.SaveChanges();
                return AccessRightGroupConverter.Convert(result);
            }
        }

        public virtual void DeleteAccessRightGroup(Guid id)
        {
            using (var context = new Context(connectionString))
            {
                // A missing id throws here, so the delete is only issued for a group that exists.
                var group = context.AccessRightGroups.Single(group1 => group1.Id == id);
                context.Entry(group).State = EntityState.Deleted;
                context.SaveChanges();
            }
        }

        public virtual ClaimDataContract GetClaim(Guid id)
        {
            using (var context = new Context(connectionString))
            {
                // Throws when no claim has the id.
                return ClaimConverter.Convert(context.Claims.Single(claim => claim.Id == id));
            }
        }

        public virtual ClaimResultDataContract GetClaims(int index, int batchCount)
        {
            batchCount = LimitBatchCount(batchCount);
            using (var context = new Context(connectionString))
            {
                var dbSet = context.Claims;

                // Paging works as in GetAccessRightGroups, but TotalCount here counts every claim.
                var page = dbSet.OrderBy(item => item.Id)
                    .Skip(index)
                    .Take(batchCount);

                return new ClaimResultDataContract
                {
                    Index = index + page.Count(),
                    TotalCount = dbSet.Count(),
                    BatchCount = batchCount,
                    Result = page.ToList().Select(item => ClaimConverter.Convert(item)).ToList()
                };
            }
        }

        public virtual void AddClaimToRole(Guid claimId, Guid roleId)
        {
            using (var context = new Context(connectionString))
            {
                // Both rows must exist or Single throws before anything is saved. The link is
                // persisted through the role's Claims collection.
                var claim = context.Claims.Single(item => item.Id == claimId);
                var role = context.Roles.Single(item => item.Id == roleId);

                role.Claims.Add(claim);
                context.SaveChanges();
            }
        }

        public virtual void RemoveClaimFromRole(Guid claimId, Guid roleId)
        {
            using (var context = new Context(connectionString))
            {
                // Both ends are loaded first, so an unknown claim or role fails before
                // SaveChanges.
                var claim = context.Claims.Single(item => item.Id == claimId);
                var role = context.Roles.Single(item => item.Id == roleId);

                role.Claims.Remove(claim);
                context.SaveChanges();
            }
        }

        public virtual bool CheckGroupContainsClaim(Guid accessRightGroupId, Guid claimId)
        {
            // Walks every role association of the group, then every role and its claims. It
            // returns true on the first claim with this id, and false for a group with no
            // associations.
            return GetAccessRightGroup(accessRightGroupId).RoleAssociations.Any(roleAss => roleAss.Roles.SelectMany(role => role.Claims).Any(claim => claim.Id == claimId));
        }

        public virtual bool CheckGroupContainsClaims(Guid accessRightGroupId, IEnumerable<Guid> claimIds)
        {
            // Returns true when at least one of the ids is present, not all of them. For example,
            // ids {A, B} against a group holding only A gives true, and an empty claimIds gives
            // false.
            return GetAccessRightGroup(accessRightGroupId).RoleAssociations.Any(roleAss =>
                roleAss.Roles.SelectMany(role => role.Claims).Any(claim => claimIds.Contains(claim.Id)));
        }

        public virtual void AddRoleAssociationToAccessRightGroup(Guid roleAssociationId, Guid accessRightGroupId)
        {
            using (var context = new Context(connectionString))
            {
                // Both the association and the group must exist. The link is then added through
                // the group's RoleAssociations collection and saved.
                var roleAssociation = context.RoleAssociations.Single(item => item.Id == roleAssociationId);
                var accessRightGroup = context.AccessRightGroups.Single(item => item.Id == accessRightGroupId);

                accessRightGroup.RoleAssociations.Add(roleAssociation);
                context.SaveChanges();
            }
        }

        public virtual void RemoveRoleAssociationFromAccessRightGroup(Guid roleAssociationId, Guid accessRightGroupId)
        {
            using (var context = new Context(connectionString))
            {
                // Only the link from the group is removed through its collection; both rows are
                // loaded first so unknown ids throw.
                var roleAssociation = context.RoleAssociations.Single(item => item.Id == roleAssociationId);
                var accessRightGroup = context.AccessRightGroups.Single(item => item.Id == accessRightGroupId);

                accessRightGroup.RoleAssociations.Remove(roleAssociation);
                context.SaveChanges();
            }
        }

        public virtual void AddRoleToRoleAssociation(Guid roleId, Guid roleAssociationId)
        {
            using (var context = new Context(connectionString))
            {
                // Role and association are both resolved with Single before the role is attached
                // to the association's Roles.
                var role = context.Roles.Single(item => item.Id == roleId);
                var roleAssoc = context.RoleAssociations.Single(item => item.Id == roleAssociationId);

                roleAssoc.Roles.Add(role);
                context.SaveChanges();
            }
        }
        public virtual void RemoveRoleFromRoleAssociation(Guid roleId, Guid roleAssociationId)
        {
            using (var context = new Context(connectionString))
            {
                // As with adding, both ends must exist or the call throws before SaveChanges.
                var role = context.Roles.Single(item => item.Id == roleId);
                var roleAssoc = context.RoleAssociations.Single(item => item.Id == roleAssociationId);

                roleAssoc.Roles.Remove(role);
                context.SaveChanges();
            }
        }

        public virtual OrganizationDataContract GetOrganization(int id, int siteId)
        {
            using (var context = new Context(connectionString))
            {
                // Organizations are identified by id and site together. Children are included so
                // the converter can map them.
                var organization = context.Organizations.Include(o => o.Children).Single(item => item.Site.Id == siteId && item.Id == id);
                return OrganizationConverter.Convert(organization);
            }
        }

        public virtual OrganizationExDataContract GetOrganizationEx(int id, int siteId)
        {
            using (var context = new Context(connectionString))
            {
                // Same lookup as GetOrganization, but mapped by the Ex converter into the extended
                // contract.
                var organization = context.Organizations.Include(o => o.Children).Single(item => item.Site.Id == siteId && item.Id == id);
                return OrganizationExConverter.ConvertEx(organization);
            }
        }

        public virtual OrganizationDataContract GetOrganizationByName(string name, int siteId)
        {
            using (var context = new Context(connectionString))
            {
                // Children are not included here. Single throws if the site has no organization
                // with this name, or more than one.
                var organization = context.Organizations.Single(item => item.Site.Id == siteId && item.Name == name);
                return OrganizationConverter.Convert(organization);
            }
        }

        public virtual IEnumerable<OrganizationDataContract> GetOrganizationsByIds(IEnumerable<int> orgIds, int siteId)
        {
            // A null id list yields an empty list instead of an exception.
            if (orgIds == null)
                return new List<OrganizationDataContract>();
            using (var context = new Context(connectionString))
            {
                // Contains becomes an IN filter in SQL. Ids not found in the site are left out
                // silently, so the result can be shorter than orgIds.
                var organizations = context.Organizations.Include(o => o.Children).Where(item => item.Site.Id == siteId && orgIds.Contains(item.Id)).ToList();
                return organizations.Select(item => OrganizationConverter.Convert(item)).ToList();
            }
        }

        public virtual IEnumerable<OrganizationExDataContract> GetOrganizationsExByIds(IEnumerable<int> orgIds, int siteId)
        {
            if (orgIds == null)
                return new List<OrganizationExDataContract>();
            using (var context = new Context(connectionString))
            {
                // Same query as GetOrganizationsByIds; only the converter differs.
                var organizations = context.Organizations.Include(o => o.Children).Where(item => item.Site.Id == siteId && orgIds.Contains(item.Id)).ToList();
                return organizations.Select(item => OrganizationExConverter.ConvertEx(item)).ToList();
            }
        }
    }
}
