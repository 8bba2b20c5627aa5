/*
 * Reads and writes teams, opening a new Context for each call and eager-loading each team's
 * assignment-area organizations with their site, parent and children, so the converters find them
 * already loaded. Reads select teams by team id, by assignment area id, or by site, meaning any
 * organization in the team's area belongs to that site. The icon variants also load or create the
 * uploaded icon. Adds resolve the assignment area inside the same context before saving, and
 * updates check the stored timestamp against the caller's before copying fields.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using Ascom.Unite.Services.Data.Converters;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;
using System.Data.Entity;
using Ascom.Unite.Services.Exceptions;

namespace Ascom.Unite.Services.Data.Repositories
{
    public partial class UserAssignmentRepository : Repository
    {
        // TEAM Functions
        public virtual TeamDataContract GetTeam(int id)
        {
            using (var context = new Context(connectionString))
            {
                // Single throws when no team has this id, unlike GetTeamWithOptionalIcon, which
                // returns null for a missing team.
                var team = context.Teams
                    .Include(t => t.AssignmentArea.Organizations.Select(o => o.Site))
                    .Include(t => t.AssignmentArea.Organizations.Select(o => o.Parent))
                    .Include(t => t.AssignmentArea.Organizations.Select(o => o.Children))
                    .Single(item => item.Id == id);
                return TeamConverter.Convert(team);
            }
        }

        public virtual IEnumerable<TeamDataContract> GetTeams(int assignmentAreaId)
        {
            using (var context = new Context(connectionString))
            {
                // The first ToList runs the SQL query so that TeamConverter.Convert runs in
                // memory, since it cannot be translated to SQL.
                var items = context.Teams
                    .Include(t => t.AssignmentArea.Organizations.Select(o => o.Site))
                    .Include(t => t.AssignmentArea.Organizations.Select(o => o.Parent))
                    .Include(t => t.AssignmentArea.Organizations.Select(o => o.Children))
                    .Where(item => item.AssignmentArea.Id == assignmentAreaId).ToList()
                    .Select(delegate (Team item)
                    {
                        return TeamConverter.Convert(item);
                    });
                // This ToList forces the deferred Select to run while the context is still open.
                // Returning the lazy sequence would run the conversion only after the context had
                // been disposed.
                return items.ToList();
            }
        }

        public virtual IEnumerable<TeamDataContract> GetTeamsBySite(int siteId)
        {
            using (var context = new Context(connectionString))
            {
                // Any means a team whose area has three organizations, only one of them on siteId,
                // is still returned, and it is returned once rather than once for each matching
                // organization.
                var items = context.Teams
                    .Include(t => t.AssignmentArea.Organizations.Select(o => o.Site))
                    .Include(t => t.AssignmentArea.Organizations.Select(o => o.Parent))
                    .Include(t => t.AssignmentArea.Organizations.Select(o => o.Children))
                    .Where(item => item.AssignmentArea.Organizations.Any(org => org.Site.Id == siteId)).ToList()
                    .Select(delegate (Team item)
                    {
                        return TeamConverter.Convert(item);
                    });
                // Materialized before the context is disposed, for the same reason as in GetTeams.
                return items.ToList();
            }
        }

        public virtual TeamWithOptionalIconDataContract GetTeamWithOptionalIcon(int id)
        {
            using (var context = new Context(connectionString))
            {
                // SingleOrDefault yields null for an unknown id, but it still throws if more than
                // one team matched.
                var team = context.Teams
                                    .Include(t => t.AssignmentArea.Organizations.Select(o => o.Site))
                                    .Include(t => t.AssignmentArea.Organizations.Select(o => o.Parent))
                                    .Include(t => t.AssignmentArea.Organizations.Select(o => o.Children))
                                    .Include(t => t.UploadedIcon)
                                    .SingleOrDefault(item => item.Id == id);
                {
                    // A missing team gives a null contract, so callers must check the result.
                    return team == null
                        ? null
                        : TeamConverter.ConvertWithOptionalIcon(team);
                }
            }
        }

        public virtual IEnumerable<TeamWithOptionalIconDataContract> GetTeamsWithOptionalIcons(int assignmentAreaId)
        {
            using (var context = new Context(connectionString))
            {
                var items = context.Teams
                    .Include(t => t.AssignmentArea.Organizations.Select(o => o.Site))
                    .Include(t => t.AssignmentArea.Organizations.Select(o => o.Parent))
                    .Include(t => t.AssignmentArea.Organizations.Select(o => o.Children))
                    .Include(t => t.UploadedIcon)
                    .Where(item => item.AssignmentArea.Id == assignmentAreaId).ToList()
                    .Select(delegate(Team item)
                    {
                        // Same flow as GetTeams, but the contract also carries the uploaded icon
                        // loaded by the extra Include.
                        return TeamConverter.ConvertWithOptionalIcon(item);
                    });
                return items.ToList();
            }
        }

        public virtual IEnumerable<TeamWithOptionalIconDataContract> GetTeamsWithOptionalIconsBySite(int siteId)
        {
            using (var context = new Context(connectionString))
            {
                var items = context.Teams
                    .Include(t => t.AssignmentArea.Organizations.Select(o => o.Site))
                    .Include(t => t.AssignmentArea.Organizations.Select(o => o.Parent))
                    .Include(t => t.AssignmentArea.Organizations.Select(o => o.Children))
                    .Include(t => t.UploadedIcon)
                    .Where(item => item.AssignmentArea.Organizations.Any(org => org.Site.Id == siteId)).ToList()
                    .Select(delegate (Team item)
                    {
                        return TeamConverter.ConvertWithOptionalIcon(item);
                    });
                return items.ToList();
            }
        }

        public virtual TeamDataContract AddTeam(TeamDataContract team)
        {
            // An id of 0 counts as no area chosen, so a contract whose area has only a name set is
            // rejected here.
            if (team.AssignmentArea == null || team.AssignmentArea.Id == 0)
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Team must specify an assignment area"), "team");
            }

            using (var context = new Context(connectionString))
            {
                var teamEntity = new Team();
                TeamConverter.Populate(teamEntity, team);

                // The area is looked up in this context and assigned after Populate, so the new
                // team refers to the tracked row. Single throws if that area id does not exist.
                teamEntity.AssignmentArea =
                    context.AssignmentAreas.Single(item => item.Id == team.AssignmentArea.Id);
                context.Teams.Add(teamEntity);
                context.SaveChanges();

                // The result is converted after SaveChanges, so it reflects the entity as saved.
                return TeamConverter.Convert(teamEntity);
            }
        }

        public virtual TeamWithOptionalIconDataContract AddTeamWithOptionalIcon(TeamWithOptionalIconDataContract team)
        {
            if (team.AssignmentArea == null || team.AssignmentArea.Id == 0)
            {
                throw new ArgumentException(
                    string.Format(CultureInfo.InvariantCulture, "TeamWithOptionalIcon must specify an assignment area"),
                    "team");
            }

            // Length is counted in UTF-16 characters. "" fails and a 41-character name fails,
            // while 1 to 40 characters pass. A null name shows as '' in the message because
            // concatenating null gives an empty string.
            if (team.Name == null || team.Name.Length < 1 || team.Name.Length > 40)
            {
                throw new ArgumentException("Team name must have 1-40 characters - '" + team.Name + "' is not OK.");
            }

            using (var context = new Context(connectionString))
            {
                var assignmentArea =
                    context.AssignmentAreas.Single(item => item.Id == team.AssignmentArea.Id);

                // Names need only be unique within one assignment area; the same name in another
                // area is allowed. The comparison runs in the database, so its case rules follow
                // the column collation.
                var dupNameExists = context.Teams.Any(item => item.AssignmentArea.Id == team.AssignmentArea.Id && item.Name == team.Name);
                if (dupNameExists)
                {
                    throw new ArgumentException(
                        string.Format(
                            "Team name '{0}' already exists in assignment area '{1}' (id={2})",
                            team.Name, assignmentArea.Name, team.AssignmentArea.Id));
                }

                var teamEntity = new Team();
                TeamConverter.Populate(teamEntity, team);

                teamEntity.AssignmentArea = assignmentArea;
                context.Teams.Add(teamEntity);

                // A null or zero-length byte array both mean no icon, so no TeamIcon row is
                // created.
                if (team.UploadedIcon != null && team.UploadedIcon.Length > 0)
                {
                    // The icon and its team point at each other, so the one SaveChanges call saves
                    // both.
                    teamEntity.UploadedIcon = new TeamIcon { Team = teamEntity, Image = team.UploadedIcon };
                }

                context.SaveChanges();
                return TeamConverter.ConvertWithOptionalIcon(teamEntity);
            }
        }

        public virtual TeamDataContract UpdateTeam(TeamDataContract team)
        {
            using (var context = new Context(connectionString))
            {
                // Single throws when the team id is unknown, before any timestamp check.
                var teamEntity = context.Teams.Single(item => item.Id == team.Id);
                // Optimistic concurrency check: the caller's timestamp must match the stored one
                // byte for byte, otherwise someone changed the row since it was read. A null
                // team.Timestamp makes SequenceEqual throw ArgumentNullException instead.
                if (!teamEntity.Timestamp.SequenceEqual(team.Timestamp))
                {
                    throw new UpdateConflictException(typeof (Team), team.Id, team.Timestamp,
                        teamEntity.Timestamp);
                }

                // Fields are copied only after the check passes, so a conflicting update leaves
                // the tracked entity unchanged and nothing is saved.
                TeamConverter.Populate(teamEntity, team);
                context.SaveChanges();

                return TeamConverter.Convert(teamEntity);
            }
        }
    }
}
