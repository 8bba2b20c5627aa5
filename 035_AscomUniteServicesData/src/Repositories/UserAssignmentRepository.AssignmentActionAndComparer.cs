
/*
 * Holds helpers for the user assignment repository: a kind of assignment change, an equality rule
 * for lite assignments, and a routine that creates an assignment area. Creating an area links it
 * to one organization, can add a "None" team, and adds an active static base work shift. All of
 * these are committed with a single save, and the stored model is then converted back to a data
 * contract.
 */
using Ascom.Unite.Services.Data.Converters;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.Services.Exceptions;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;
using Ascom.Unite.Services.Data.Extension.Interfaces;
using System.Globalization;

namespace Ascom.Unite.Services.Data.Repositories
{
    public partial class UserAssignmentRepository : Repository
    {
        /// <summary>
        /// Kind of change to apply to a user assignment.
        /// </summary>
        internal enum UserAssignmentAction
        {
            Add,
            Replace,
            Delete
        }
        public class UserAssignmentLiteEqualityComparer : IEqualityComparer<UserAssignmentLiteDataContract>
        {
            public bool Equals(UserAssignmentLiteDataContract x, UserAssignmentLiteDataContract y)
            {
                // Two assignments match when the override flag, level and the event, location,
                // team, user, role, badge and device address ids are all equal; any other field is
                // ignored.
                if (x.IsOverride == y.IsOverride
                    && x.Level == y.Level
                    && x.EventId == y.EventId
                    && x.LocationId == y.LocationId
                    && x.TeamId == y.TeamId
                    && x.UserId == y.UserId
                    && x.AssignmentRoleId == y.AssignmentRoleId
                    && x.RtlsBadgeId == y.RtlsBadgeId
                    && x.DeviceAddressId == y.DeviceAddressId)
                    return true;
                return false;
            }

            public int GetHashCode(UserAssignmentLiteDataContract x)
            {
                // A constant hash keeps equal items sharing a hash, so hash-based collections
                // decide matches through Equals alone.
                return 0;
            }

        }


        private static AssignmentAreaDataContract CreateAssignmentArea(AssignmentAreaDataContract assignmentArea, Context context, bool addTeamNone)
        {
            // Make sure organization is not already connected with an assignment area.
            if (context.AssignmentAreas.Any(item => item.Organizations.Select(org => org.Id).Contains(assignmentArea.Organization.Id)))
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Organization area with id {0} has already been connected with an assignment area.", assignmentArea.Organization.Id), "assignmentArea");

            var assignmentAreaModel = new AssignmentArea();
            AssignmentAreaConverter.Populate(assignmentAreaModel, assignmentArea);

            // Single throws if no organization has this id.
            var organization = context.Organizations.Single(item => item.Id == assignmentArea.Organization.Id);
            assignmentAreaModel.Organizations.Add(organization);

            if (addTeamNone)
            {
                // The team references the new area model, so it is stored along with the area on
                // the same save.
                var team = new Team { AssignmentArea = assignmentAreaModel, Kind = TeamKind.None, Name = "None" };
                context.Teams.Add(team);
            }

            context.AssignmentAreas.Add(assignmentAreaModel);

            context.WorkShifts.Add(new WorkShift
            {
                AssignmentArea = assignmentAreaModel,
                Name = "Base Shift for " + assignmentArea.Name,
                Start = new DateTime(1900, 1, 1),
                WorkShiftKind = WorkShiftKindEnum.Static,
                IsActive = true,
                IsBase = true
            });

            // Nothing is persisted before this call, so the area, team and shift are saved
            // together.
            context.SaveChanges();

            // Converting after the save lets the result carry any values assigned during the save.
            return AssignmentAreaConverter.Convert(assignmentAreaModel);
        }


    }
}
