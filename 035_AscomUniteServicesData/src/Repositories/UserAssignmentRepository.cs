/*
 * Reads and writes assignment areas, assignment roles and event levels through Entity Framework,
 * and turns the entities into data contracts with the converter classes. Every public method opens
 * its own Context from the stored connection string, queries it and disposes it before returning,
 * so calls share no tracking state. Any related data a converter reads must be loaded eagerly with
 * Include inside that context. Collection queries run in the database with ToList first, and the
 * conversion to contracts then happens in memory.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.Entity;
using System.Data.Entity.SqlServer;
using System.Linq;
using Ascom.Unite.Services.Data.Converters;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.UtilityLibrary.Extensions;
using LinqKit;

namespace Ascom.Unite.Services.Data.Repositories
{
    public partial class UserAssignmentRepository : Repository
    {
        /// <summary>
        /// Reads the connection string entry named "Context" from the application configuration and
        /// passes it to the string overload.
        /// </summary>
        public UserAssignmentRepository()
            : this(ConfigurationManager.ConnectionStrings["Context"].ConnectionString)
        {
        }

        public UserAssignmentRepository(string connectionString)
            : base(connectionString)
        {
        }

        /// <summary>
        /// Include loads organizations, teams, zones and their zone locations so the converter can
        /// read them after the context is disposed. Single throws when no area, or more than one,
        /// has the id.
        /// </summary>
        public virtual AssignmentAreaDataContract GetAssignmentArea(int assignmentAreaId)
        {
            using (var context = new Context(this.connectionString))
            {
                var assignmentArea = context.AssignmentAreas.
                    Include(a => a.Organizations).
                    Include(a => a.Teams).
                    Include(a => a.Zones.Select(z => z.ZoneLocations)).
                    Single(item => item.Id == assignmentAreaId);

                return AssignmentAreaConverter.Convert(assignmentArea);
            }
        }

        /// <summary>
        /// Returns null when no area lists the organization. SingleOrDefault still throws if two
        /// areas list the same organization.
        /// </summary>
        public virtual AssignmentAreaDataContract GetAssignmentAreaByOrganization(int organizationId)
        {
            using (var context = new Context(this.connectionString))
            {
                var assignmentArea = context.AssignmentAreas.
                    Include(a => a.Organizations).
                    Include(a => a.Teams).
                    Include(a => a.Zones.Select(z => z.ZoneLocations)).
                    SingleOrDefault(item => item.Organizations.Select(o => o.Id).Contains(organizationId));

                return assignmentArea != null ? AssignmentAreaConverter.Convert(assignmentArea) : null;
            }
        }

        public virtual IEnumerable<AssignmentAreaDataContract> GetAssignmentAreasByOrganizations(ICollection<int> organizationIds)
        {
            using (var context = new Context(this.connectionString))
            {
                // Reuses the caller's array when one was passed and copies it otherwise, so the
                // query gets a fixed array that Contains can translate into a SQL IN list.
                var ids = organizationIds as int[] ?? organizationIds.ToArray();

                // Each area matches at most once: with ids {3, 7}, an area linked to both 3 and 7
                // appears once in the result.
                return context.AssignmentAreas
                    .Include(a => a.Teams)
                    .Include(a => a.Zones.Select(z => z.ZoneLocations))
                    .Include(a => a.Organizations)
                    .Where(item => item.Organizations.Any(o => ids.Contains(o.Id))).ToList().Select(
                        area =>
                        {
                            return AssignmentAreaConverter.Convert(area);
                        }).ToList();
            }
        }

        public virtual AssignmentAreaDataContract GetAssignmentAreaByShiftActivation(int shiftActivationId)
        {
            using (var context = new Context(this.connectionString))
            {
                // Navigates from the shift activation to its assignment area and loads the area
                // and its organizations in the same query.
                return AssignmentAreaConverter.Convert(context.ShiftActivations
                    .Include(a => a.AssignmentArea)
                    .Include(a => a.AssignmentArea.Organizations)
                    .SingleOrDefault(item => item.Id == shiftActivationId).AssignmentArea);
            }
        }

        public virtual int GetOrganizationIdByAssignmentArea(int assignmentAreaId)
        {
            using (var context = new Context(this.connectionString))
            {
                // The null-conditional operators carry a missing area or an empty organization
                // list through to the fallback. The result is the id of the first linked
                // organization, or 0 in either case.
                return context.AssignmentAreas.Include(item => item.Organizations)
                .SingleOrDefault(area => area.Id == assignmentAreaId)?.Organizations.FirstOrDefault()?.Id ?? 0;
            }
        }

        public virtual IEnumerable<int> GetAssignmentAreaIdsByUser(int userId)
        {
            using (var context = new Context(this.connectionString))
            {
                // Keeps duplicates: a user with two work shift assignments in area 5 yields 5
                // twice.
                return context.WorkShiftAssignments.Where(wsa => wsa.User.Id == userId).Include("WorkShift").Select(wsa => wsa.WorkShift.AssignmentArea.Id).ToList();
            }
        }

        public virtual int GetAssignmentAreaCount(int siteId)
        {
            using (var context = new Context(this.connectionString))
            {
                // An area counts for a site only through the site of its first linked
                // organization.
                return context.AssignmentAreas.Count(item => item.Organizations.FirstOrDefault().Site.Id == siteId);
            }
        }

        public virtual IEnumerable<OrganizationDataContract> GetOrganizationsWithAssignmentArea(int siteId, bool andAnyWorkShiftTemplates = false)
        {
            using (var context = new Context(this.connectionString))
            {
                // When the flag is true, only organizations of areas referenced by some work shift
                // template item are returned, with Distinct removing repeats. The other branch has
                // no Distinct, so an organization linked to two areas appears twice.
                return andAnyWorkShiftTemplates
                    ? context.WorkShiftTemplateItems.SelectMany(item => item.AssignmentArea.Organizations).Distinct()
                      .Where(org => org.Site.Id == siteId).ToList()
                      .Select(item =>
                      {
                          return OrganizationConverter.Convert(item);
                      }).ToList()

                    : context.AssignmentAreas.SelectMany(item => item.Organizations)
                      .Where(org => org.Site.Id == siteId).ToList()
                      .Select(item =>
                      {
                          return OrganizationConverter.Convert(item);
                      }).ToList();
            }
        }

        public virtual AssignmentRoleDataContract GetAssignmentRole(int assignmentRoleId)
        {
            using (var context = new Context(this.connectionString))
            {
                // Loads each event level together with its event and that event's kind for the
                // converter. Single throws unless exactly one role has the id.
                var assignmentRole = context.AssignmentRoles.
                    Include(ar => ar.EventLevels.Select(el => el.Event.Kind)).
                    Single(item => item.Id == assignmentRoleId);

                return AssignmentRoleConverter.Convert(assignmentRole);
            }
        }

        public virtual AssignmentRoleDataContract GetAssignmentRoleOrDefault(int assignmentRoleId)
        {
            using (var context = new Context(this.connectionString))
            {
                // Runs the same query as GetAssignmentRole but returns null when nothing matches.
                var assignmentRole = context.AssignmentRoles.
                    Include(ar => ar.EventLevels.Select(el => el.Event.Kind)).
                    SingleOrDefault(item => item.Id == assignmentRoleId);

                return assignmentRole == null ? null
                    : AssignmentRoleConverter.Convert(assignmentRole);
            }
        }

        public virtual IEnumerable<int> GetUserRoleIdsFromAssignmentRoleIds(params int[] assignmentRoleIds)
        {
            using (var context = new Context(this.connectionString))
            {
                // Ids with no matching role are skipped, and the result follows database order
                // rather than input order. Two roles that share a user role yield that user role
                // id twice.
                return context.AssignmentRoles.Where(role => assignmentRoleIds.Contains(role.Id)).Select(item => item.UserRole.Id).ToList();
            }
        }

        public virtual IEnumerable<AssignmentRoleDataContract> GetAssignmentRolesByAssignmentArea(int assignmentAreaId)
        {
            using (var context = new Context(this.connectionString))
            {
                // Sorts by role type descending, then by sort order ascending. A type 2 role comes
                // before a type 1 role, and within one type sort order 1 comes before 2.
                return context.AssignmentRoles.
                    Include(ar => ar.EventLevels.Select(el => el.Event.Kind)).
                    Where(role => role.AssignmentAreaId == assignmentAreaId).
                    OrderByDescending(role => role.AssignmentRoleType).ThenBy(role => role.SortOrder).ToList().Select(
                        item =>
                        {
                            return AssignmentRoleConverter.Convert(item);
                        }).ToList();
            }
        }

        public virtual EventLevelDataContract GetEventLevel(int eventLevelId)
        {
            using (var context = new Context(this.connectionString))
            {
                // Single throws unless exactly one event level has the id.
                var eventLevel = context.EventLevels.
                Single(item => item.Id == eventLevelId);

                return EventLevelConverter.Convert(eventLevel);
            }
        }

        public virtual AssignmentAreaDataContract AddAssignmentArea(AssignmentAreaDataContract assignmentArea)
        {
            using (var context = new Context(this.connectionString))
            {
                // Passes false as the third argument to CreateAssignmentArea, using the context
                // opened here.
                return CreateAssignmentArea(assignmentArea, context, false);
            }
        }

        public virtual AssignmentAreaDataContract AddAssignmentAreaWithTeamNone(AssignmentAreaDataContract assignmentArea)
        {
            using (var context = new Context(this.connectionString))
            {
                // Does the same as AddAssignmentArea except that the third argument to
                // CreateAssignmentArea is true.
                return CreateAssignmentArea(assignmentArea, context, true);
            }
        }

        public virtual AssignmentRoleDataContract AddAssignmentRole(AssignmentRoleDataContract assignmentRole)
        {
            using (var context = new Context(this.connectionString))
            {
                var assignmentRoleResult = new AssignmentRole();
                // The converter copies the contract's fields onto the new entity before the user
                // role and event levels are set.
                AssignmentRoleConverter.Populate(assignmentRoleResult, assignmentRole);
                // Reuses the first user role whose name equals the assignment role's name.
                // Otherwise it creates a new one, which is inserted by the same SaveChanges.
                assignmentRoleResult.UserRole = context.UserRoles.FirstOrDefault(ur => ur.Name == assignmentRole.Name) ??
                    new UserRole()
                    {
                        Name = assignmentRole.Name
                    };

                // Starts with no event levels because they are added below, once the role has a
                // database id to point to.
                assignmentRoleResult.EventLevels = new List<EventLevel>();
                context.AssignmentRoles.Add(assignmentRoleResult);
                // We need to populate the Id field manually
                context.SaveChanges();

                // With no event levels to add, the tracked entity is converted directly without a
                // reload.
                if (assignmentRole.EventLevels.IsNullOrEmpty())
                {
                    return AssignmentRoleConverter.Convert(assignmentRoleResult);
                }

                foreach (var eventLevel in assignmentRole.EventLevels)
                {
                    // Only levels whose id is not already in the database are added, each pointed
                    // at the new role. A level whose id matches an existing row is skipped and not
                    // linked to this role.
                    if (!context.EventLevels.Any(el => el.Id == eventLevel.Id))
                    {
                        eventLevel.AssignmentRoleId = assignmentRoleResult.Id;
                        this.AddEventLevel(eventLevel);
                    }
                }

                return AssignmentRoleConverter.Convert(context.AssignmentRoles.Include(ar => ar.EventLevels.Select(el => el.Event.Kind)).Single(ar => ar.Id == assignmentRoleResult.Id)); // load again so we can include all the properties that were added above
            }
        }

        public virtual int[] GetJustGottenUsedUserRoles(params int[] userRoleIds)
        {
            using (var context = new Context(this.connectionString))
            {
                // Returns only the given user roles that are referenced by exactly one assignment
                // role. A user role with one assignment role is returned; one with zero or two is
                // not.
                return context.
                    UserRoles.
                    Where(ur => userRoleIds.Contains(ur.Id) && ur.AssignmentRoles.Count() == 1).
                    Select(ur => ur.Id).
                    ToArray();
            }
        }
    }
}
