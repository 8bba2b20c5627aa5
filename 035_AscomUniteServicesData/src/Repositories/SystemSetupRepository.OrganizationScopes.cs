using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity;
using Ascom.Unite.Services.Data.Converters;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.Services.Exceptions;
using Ascom.Unite.UtilityLibrary.Extensions;

namespace Ascom.Unite.Services.Data.Repositories
{
  /// <summary>
  /// Repository for <see cref="SystemSetup"/> model.
  /// </summary>
  public partial class SystemSetupRepository : Repository
  {
    /// <summary>
    /// Returns the organization scopes limited to batch count.
    /// </summary>
    /// <param name="index">
    /// Start index in a data collection.
    /// </param>
    /// <param name="batchCount">
    /// Requested batch count.
    /// </param>
    /// <returns>
    /// The <see cref="OrganizationScopeResultDataContract"/> instance.
    /// </returns>
    public virtual OrganizationScopeResultDataContract GetOrganizationScopes(int index, int batchCount)
    {
      // The requested size is capped before use. BatchCount reports the cap actually applied, not
      // the value requested.
      var limitedBatchCount = LimitBatchCount(batchCount);

      using (var context = new Context(connectionString))
      {
        var query = context.OrganizationScopes;

        // Ordering by Id gives Skip and Take a stable sequence. Without it, consecutive batches
        // could overlap or miss rows.
        var organizationScopes = query
          .OrderBy(item => item.Id)
          .Skip(index)
          .Take(limitedBatchCount);

        var result = new OrganizationScopeResultDataContract
          {
            Index = index + organizationScopes.Count(),
            TotalCount = query.Count(),
            BatchCount = limitedBatchCount,
            Result =
              organizationScopes.ToList()
                .Select(item => OrganizationScopeConverter.Convert(item)).ToList()
          };

        return result;
      }
    }

    /// <summary>
    /// Returns the organization scope by identifier.
    /// </summary>
    /// <param name="id">
    /// The organization scope identifier.
    /// </param>
    /// <returns>
    /// The <see cref="OrganizationScopeDataContract"/> instance.
    /// </returns>
    public virtual OrganizationScopeDataContract GetOrganizationScope(Guid id)
    {
      using (var context = new Context(connectionString))
      {
        // Single throws if the id is unknown or matches more than one row, so callers never
        // receive null.
        var organizationScope =
          context.OrganizationScopes.Single(role => role.Id == id);

        return OrganizationScopeConverter.Convert(organizationScope);
      }
    }

    /// <summary>
    /// Adds a new organization scope.
    /// </summary>
    /// <param name="organizationScope">
    /// The organization scope data contract.
    /// </param>
    /// <returns>
    /// The added <see cref="OrganizationScopeDataContract"/> instance.
    /// </returns>
    public virtual OrganizationScopeDataContract AddOrganizationScope(OrganizationScopeDataContract organizationScope)
    {
      using (var context = new Context(connectionString))
      {
        var model = new OrganizationScope();
        OrganizationScopeConverter.Populate(model, organizationScope);
        context.OrganizationScopes.Add(model);
        // The model is converted after SaveChanges so the result carries any values the database
        // set on save.
        context.SaveChanges();

        return OrganizationScopeConverter.Convert(model);
      }
    }

    /// <summary>
    /// Updates an existing organization scope.
    /// </summary>
    /// <param name="organizationScope">
    /// The organization scope data contract.
    /// </param>
    /// <returns>
    /// The updated <see cref="OrganizationScopeDataContract"/> instance.
    /// </returns>
    public virtual OrganizationScopeDataContract UpdateOrganizationScope(OrganizationScopeDataContract organizationScope)
    {
      using (var context = new Context(connectionString))
      {
        var model = context.OrganizationScopes.Single(item => item.Id == organizationScope.Id);

        // Optimistic concurrency check: the caller's timestamp must match the stored one byte for
        // byte. Otherwise the stored row changed since the caller read it, and saving would
        // overwrite that change.
        if (!model.Timestamp.SequenceEqual(organizationScope.Timestamp))
        {
          throw new UpdateConflictException(typeof(OrganizationScope), organizationScope.Id, organizationScope.Timestamp, model.Timestamp);
        }

        OrganizationScopeConverter.Populate(model, organizationScope);
        context.SaveChanges();

        return OrganizationScopeConverter.Convert(model);
      }
    }

    /// <summary>
    /// Deletes an existing organization scope.
    /// </summary>
    /// <param name="id">
    /// The organization scope identifier.
    /// </param>
    public virtual void DeleteOrganizationScope(Guid id)
    {
      using (var context = new Context(connectionString))
      {
        var model = context.OrganizationScopes.Single(organizationScope => organizationScope.Id == id);

        // Marking the entity Deleted removes the row on SaveChanges. Rules for rows linked to this
        // scope are enforced by the database and model mapping, not here.
        context.Entry(model).State = EntityState.Deleted;
        context.SaveChanges();
      }
    }

    /// <summary>
    /// Adds the organization scope to the role association.
    /// </summary>
    /// <param name="organizationScopeId">
    /// Organization scope identifier.
    /// </param>
    /// <param name="roleAssociationId">
    /// Role association identifier.
    /// </param>
    public virtual void AddOrganizationScopeToRoleAssociation(Guid organizationScopeId, Guid roleAssociationId)
    {
      using (var context = new Context(connectionString))
      {
        var organizationScope = context.OrganizationScopes.Single(item => item.Id == organizationScopeId);

        var roleAssociations = context.RoleAssociations.Single(item => item.Id == roleAssociationId);

        // Both ends must exist, or Single throws before any change is saved.
        roleAssociations.OrganizationScopes.Add(organizationScope);

        context.SaveChanges();
      }
    }

    /// <summary>
    /// Removes the organization scope from the role association.
    /// </summary>
    /// <param name="organizationScopeId">
    /// Organization scope identifier.
    /// </param>
    /// <param name="roleAssociationId">
    /// Role association identifier.
    /// </param>
    public virtual void RemoveOrganizationScopeFromRoleAssociation(Guid organizationScopeId, Guid roleAssociationId)
    {
      using (var context = new Context(connectionString))
      {
        var organizationScope = context.OrganizationScopes.Single(item => item.Id == organizationScopeId);

        var roleAssociations = context.RoleAssociations.Single(item => item.Id == roleAssociationId);

        // Only the link between scope and role association is removed; neither entity is deleted.
        roleAssociations.OrganizationScopes.Remove(organizationScope);

        context.SaveChanges();
      }
    }

    /// <summary>
    /// Adds the organization to the organization scope.
    /// </summary>
    /// <param name="organizationId">
    /// Organization identifier.
    /// </param>
    /// <param name="organizationScopeId">
    /// Organization scope identifier.
    /// </param>
    public virtual void AddOrganizationToOrganizationScope(int organizationId, Guid organizationScopeId)
    {
      using (var context = new Context(connectionString))
      {
        var organization = context.Organizations.Single(item => item.Id == organizationId);

        var scope = context.OrganizationScopes.Single(item => item.Id == organizationScopeId);

        // Adds a link only; the organization and scope themselves are unchanged.
        scope.Organizations.Add(organization);

        context.SaveChanges();
      }
    }

    /// <summary>
    /// Asserts the organization is not in use.
    /// </summary>
    /// <param name="organizationId">
    /// The organization identifier.
    /// </param>
    public virtual void AssertOrganizationNotInUse(int organizationId)
    {
      using (var context = new Context(connectionString))
      {
        var organization = context.Organizations.Single(item => item.Id == organizationId);

        // Single throws when no organization matches. This branch is reached only if Single ever
        // yields null.
        if (organization == null)
        {
          return;
        }

        // The check covers the organization and every descendant reachable through Children. A
        // sub-unit in use therefore blocks removal of its ancestors too.
        var orgIds = organization.FlattenHierarchy(org => org.Children).Select(o => o.Id).ToList();

        // Checks run in a fixed order: integrations, assignment areas, RTLS badges, devices. Only
        // the first category found in use is reported; the later checks are not reached.
        var integrations =
          context
            .Integrations
            .SelectMany(integration => integration.Organizations, (integration, org) => new { integration, org })
            .Where(h => orgIds.Contains(h.org.Id))
            .Select(h => h.org.Id).Distinct().ToList();

        if (integrations.Any())
        {
          throw new OrganizationInUseException($"Organization(s) {string.Join(",", integrations)} has integrations.");
        }

        var assignmentAreas =
          context
            .AssignmentAreas
            .SelectMany(assignmentArea => assignmentArea.Organizations, (assignmentArea, org) => new { assignmentArea, org })
            .Where(h => orgIds.Contains(h.org.Id))
            .Select(h => h.org.Id).Distinct().ToList();

        if (assignmentAreas.Any())
        {
          throw new OrganizationInUseException($"Organization(s) {string.Join(",", assignmentAreas)} uses Assign.");
        }

        var badges = GetRtlsBadgesByOrganizations(orgIds);
        if (badges.Any())
        {
          throw new OrganizationInUseException($"Organization(s) {string.Join(",", badges)} uses RTLS badges.");
        }

        var devices = StoredProcedureHelper.GetDeviceAddressesByOrganization(orgIds, context);
        if (devices.Any())
        {
          throw new OrganizationInUseException($"Organization(s) {string.Join(",", devices)} uses devices.");
        }

      }
    }

    /// <summary>
    /// Removes the organization from the organization scope.
    /// </summary>
    /// <param name="organizationId">
    /// Organization identifier.
    /// </param>
    /// <param name="organizationScopeId">
    /// Organization scope identifier.
    /// </param>
    public virtual void RemoveOrganizationFromOrganizationScope(int organizationId, Guid organizationScopeId)
    {
      using (var context = new Context(connectionString))
      {
        var organization = context.Organizations.Single(item => item.Id == organizationId);

        var scope = context.OrganizationScopes.Single(item => item.Id == organizationScopeId);

        // Removing the link leaves the organization row in place.
        scope.Organizations.Remove(organization);

        context.SaveChanges();
      }
    }

    /// <summary>
    /// Gets the specific access right group.
    /// </summary>
    /// <param name="id">
    /// Access right group identifier.
    /// </param>
    /// <returns>
    /// The <see cref="AccessRightGroupDataContract"/> instance.
    /// </returns>
    public virtual AccessRightGroupDataContract GetAccessRightGroup(Guid id)
    {
      using (var context = new Context(connectionString))
      {
        var accessRightGroup =
          context.AccessRightGroups
          .Include(item => item.RoleAssociations.Select(ra => ra.Roles.Select(r => r.Claims)))
          .Single(group => group.Id == id);

        return AccessRightGroupConverter.Convert(accessRightGroup);
      }
    }

    /// <summary>
    /// Gets the access right groups.
    /// </summary>
    /// <param name="ids">
    /// Access right group identifier collection.
    /// </param>
    /// <returns>
    /// The <see cref="IEnumerable{AccessRightGroupDataContract}"/> instance.
    /// </returns>
    public virtual IEnumerable<AccessRightGroupDataContract> GetAccessRightGroups(IEnumerable<Guid> ids)
    {
      using (var context = new Context(connectionString))
      {
        // The list is materialized inside the using block, so the returned sequence does not
        // depend on the disposed context.
        var groups =
          context.AccessRightGroups
            .Include(item => item.RoleAssociations.Select(ra => ra.Roles.Select(r => r.Claims)))
            .Where(group => ids.Contains(group.Id))
            .ToList()
            .Select(group => AccessRightGroupConverter.Convert(group)).ToList();

        // Fewer groups than ids means at least one requested id has no row. The Single lookup on
        // the first such id then throws the same exception a single-group read would. If ids
        // contains duplicates, the count comparison can report a missing id when none exists;
        // Except then yields nothing and First throws.
        if (groups.Count() < ids.Count())
        {
          var missingId = ids.Except(groups.Select(group => group.Id)).First();

          context.AccessRightGroups
            .Include(item => item.RoleAssociations.Select(ra => ra.Roles.Select(r => r.Claims)))
            .Single(group => group.Id == missingId);
        }

        return groups;
      }
    }
  }
}
