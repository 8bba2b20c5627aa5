/*
 * Holds an ordered, duplicate-free set of staff and team assignments stored as plain objects.
 * Staff are WorkShiftAssignmentGuiModel and teams are TeamGuiModel. Add skips staff already
 * present directly or inside a held team. ExpandedAssignments flattens teams into their work-shift
 * assignments, and Equals compares groups by staff and team Ids.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Ascom.Unite.CriticalAlarm.Presentation.Models.Assignment
{
	public class GroupAssignmentModel
	{
		public IEnumerable<object> Assignments => assignments;

		public IEnumerable<WorkShiftAssignmentGuiModel> ExpandedAssignments
		{
			get
			{
				List<WorkShiftAssignmentGuiModel> expandedAssignments = new List<WorkShiftAssignmentGuiModel>();
				// Team members come first, then directly added staff. A person who is in a team
				// and was also added directly, before the team was added, appears twice.
				expandedAssignments.AddRange(assignments.OfType<TeamGuiModel>().SelectMany(t => t.WorkShiftAssignments));
				expandedAssignments.AddRange(assignments.OfType<WorkShiftAssignmentGuiModel>());
				return expandedAssignments;
			}
		}

		public int Count => assignments.Count;

		public bool ContainsStaff(WorkShiftAssignmentGuiModel staff)
		{
			if (staff == null)
			{
				return false;
			}

			foreach (var assignment in Assignments)
			{
				if (assignment is WorkShiftAssignmentGuiModel staffAssignment)
				{
					if (staffAssignment.Id == staff.Id)
					{
						return true;
					}
				}

				if (assignment is TeamGuiModel teamAssignment)
				{
					// Team membership uses the list's Contains, so it depends on the model's own
					// equality rather than on the Id comparison above.
					if (teamAssignment.WorkShiftAssignments.Contains(staff))
					{
						return true;
					}
				}
			}

			return false;
		}

		public void Add(params object[] staffOrTeams)
		{
			foreach (var staffOrTeam in staffOrTeams)
			{
				// For a team the cast yields null and ContainsStaff returns false, so teams are
				// checked only by the Contains below.
				if (!ContainsStaff(staffOrTeam as WorkShiftAssignmentGuiModel))
				{
					if (!assignments.Contains(staffOrTeam))
					{
						assignments.Add(staffOrTeam);
					}
				}
			}
		}

		public void Remove(params object[] staffOrTeams)
		{
			foreach (var staffOrTeam in staffOrTeams)
			{
				assignments.Remove(staffOrTeam);
			}
		}

		public override bool Equals(object obj)
		{
			if (obj is GroupAssignmentModel group)
			{
				// Groups match when the counts agree and every staff Id and team Id of this group
				// is also found in the other group.
				if (Count != group.Count)
				{
					return false;
				}

				var users = Assignments.OfType<WorkShiftAssignmentGuiModel>().ToArray();
				var otherUsers = group.Assignments.OfType<WorkShiftAssignmentGuiModel>().ToArray();

				if (users.Any(x => otherUsers.All(y => y.Id != x.Id)))
				{
					return false;
				}

				var teams = Assignments.OfType<TeamGuiModel>().ToArray();
				var otherTeams = group.Assignments.OfType<TeamGuiModel>().ToArray();

				if (teams.Any(x => otherTeams.All(y => y.Team.Id != x.Team.Id)))
				{
					return false;
				}

				return true;
			}

			return false;
		}

		public override int GetHashCode()
		{
			return Assignments.Aggregate(13, (current, obj) => current * 27 + obj.GetHashCode());
		}

		public override string ToString()
		{
			return string.Format("GROUP: {0}", Count);
		}

		[Conditional("DEBUG")]
		[DebuggerStepThrough]
		private void ValidateAssignments()
		{
			var copy1 = ExpandedAssignments.ToList();
			var copy2 = ExpandedAssignments.ToList();
			foreach (var item in copy1)
			{
				copy2.Count(obj => obj == item);
			}
		}

		private readonly List<object> assignments = new List<object>();
	}
}
