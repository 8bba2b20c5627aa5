namespace Ascom.Unite.Services.Data.Repositories {
  using System;
  using System.Collections.Generic;
  using System.Data.Entity;
  using System.Data.Entity.Migrations;
  using System.Linq;
  using System.Linq.Expressions;

  using Ascom.Unite.Services.Data.Models;
  using Ascom.Unite.Services.DataContracts;
  using Ascom.Unite.UtilityLibrary.Extensions;

  /// <summary>
  /// Repository to manage alarm management operations.
  /// </summary>
  public partial class AlarmManagementRepository : Repository {
    #region Event Element

    /// <summary>
    /// Retrieves the event element by module id.
    /// </summary>
    /// <param name="id">The event element module id.</param>
    /// <param name="integrationId">The integration id.</param>
    public virtual EventElementDataContract GetEventElementByModuleId(int id, int integrationId) {
      using (var context = new Context(this.connectionString)) {
        // Single throws when no element, or more than one element, matches the module id within
        // the integration. A module id is therefore expected to be unique per integration, not
        // globally.
        var eventElement = context.EventElements.Single(item => item.ModuleEventElementId == id && item.Integration.Id == integrationId);
        return Converters.EventElementConverter.Convert(eventElement);
      }
    }

    #endregion Event Element

    #region Event Assignment Condition

    /// <summary>
    /// Deletes the event assignment conditions by integration.
    /// </summary>
    /// <param name="integrationId">The integration id.</param>
    public void DeleteEventAssignmentConditionsByIntegration(int integrationId) {
      using (var context = new Context(this.connectionString)) {
        // SaveChanges here only saves tracked changes; the delete itself is carried out by the
        // stored procedure the helper calls.
        StoredProcedureHelper.DeleteEventAssignmentConditionsByIntegration(integrationId, context);
        context.SaveChanges();
      }
    }

    #endregion Event Assignment Condition

    #region Event Manager

    /// <summary>
    /// Gets the event managers.
    /// </summary>
    /// <returns>List of EventManagerDataContract.</returns>
    public virtual IEnumerable<EventManagerDataContract> GetEventManagers() {
      using (var context = new Context(this.connectionString)) {
        // The first ToList loads the rows from the database so that the converter runs in memory
        // rather than inside the LINQ to Entities query. The second ToList builds the result
        // before the context is disposed.
        return context.EventManagers.ToList().Select(e => Converters.EventManagerConverter.Convert(e)).ToList();
      }
    }

    #endregion Event Manager

    #region Event Manager Settings

    /// <summary>
    /// Gets all the integrations of a site that use an Event Manager.
    /// </summary>
    /// <param name="siteId">The site id.</param>
    /// <returns>IEnumerable&lt;IntegrationDataContract&gt;.</returns>
    public virtual IEnumerable<IntegrationDataContract> GetIntegrationsUsingEventManager(int siteId) {
      using (var context = new Context(this.connectionString)) {
        // The null checks on EventManager and Site are translated into the SQL filter.
        // Integrations without a manager or without a site are left out of the result.
        return context.Integrations
          .Where(i => i.EventManager != null && i.Site != null && i.Site.Id == siteId)
          .ToList()
          .Select(i => Converters.IntegrationConverter.Convert(i))
          .ToList();
      }
    }

    #endregion Event Manager Settings

    #region Hidden locations

    /// <summary>
    /// Gets the hidden locations.
    /// </summary>
    public virtual IEnumerable<int> GetHiddenLocations() {
      using (Context context = new Context(connectionString)) {
        // ToList runs the query while the context is still open. Returning the deferred query
        // would fail once the context is disposed.
        return context.HiddenLocations.Select(x => x.Location.Id).ToList();
      }
    }

    /// <summary>
    /// Gets the hidden locations by organization.
    /// </summary>
    /// <param name="organizationId">The organization identifier.</param>
    public virtual IEnumerable<int> GetHiddenLocationsByOrganization(int organizationId) {
      using (var context = new Context(connectionString)) {
        return context.HiddenLocations.Where(l => l.Location.PrimaryOrganization == organizationId)
                                      .Select(x => x.Location.Id)
                                      .ToList();
      }
    }

    /// <summary>
    /// Adds the hidden locations.
    /// </summary>
    /// <param name="locationIds">The location ids.</param>
    public virtual void AddHiddenLocations(params int[] locationIds) {
      using (Context context = new Context(connectionString)) {
        foreach (var locationId in locationIds) {
          // AddOrUpdate with no key selector matches on the entity key, so ids that are already
          // hidden are updated rather than inserted twice. The set stays free of duplicates, and
          // an empty array saves nothing.
          HiddenLocation linkedServer = new HiddenLocation { Location_Id = locationId };
          context.HiddenLocations.AddOrUpdate(linkedServer);
        }
        context.SaveChanges();
      }
    }

    /// <summary>
    /// Deletes the hidden locations.
    /// </summary>
    /// <param name="locationIds">The location ids.</param>
    public virtual void DeleteHiddenLocations(params int[] locationIds) {
      using (Context context = new Context(connectionString)) {
        foreach (var locationId in locationIds) {
          // SingleOrDefault returns null for ids that are not hidden, and those ids are skipped.
          // All removals are saved in one SaveChanges call.
          var hiddenLoc = context.HiddenLocations.SingleOrDefault(x => x.Location_Id == locationId);
          if (hiddenLoc != null) {
            context.Entry(hiddenLoc).State = EntityState.Deleted;
          }
        }
        context.SaveChanges();
      }
    }

    #endregion Hidden locations

    #region Integration

    /// <summary>
    /// Deletes the event assignment conditions by assignment id.
    /// </summary>
    /// <param name="assignmentId">The assignment id.</param>
    private void DeleteEventAssignmentConditions(int assignmentId) {
      using (var context = new Context(this.connectionString)) {
        // The condition ids are read through the assignment's Conditions navigation before the
        // helper runs. Single throws when no assignment has this id, so nothing is deleted for an
        // unknown assignment.
        StoredProcedureHelper.DeleteEventAssignmentConditionsByIds(context.EventAssignments.Single(item => item.Id == assignmentId).Conditions.Select(c => c.Id).ToList(), context);
        context.SaveChanges();
      }
    }

    #endregion Integration
  }
}
