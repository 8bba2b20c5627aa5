/*
 * Holds one view of who is assigned to an event kind, as a mixed list of work-shift, team and
 * group assignments plus a count and flags. Views come from Empty or FromStaff. Set replaces the
 * list with one entry, and AddIfNotExists appends entries while skipping ones already present.
 * ExpandedAssignments flattens groups into their members, and HasExternalOwner reads from that
 * flattened sequence. Equality and hashing depend on the list contents in order.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using Ascom.Unite.Presentation.Facades.Models;

namespace Ascom.Unite.CriticalAlarm.Presentation.Models.Assignment
{
    public class AssignmentView
    {
        /// <summary>
        /// Gets the assigned staff, teams or groups.
        /// </summary>
        /// <value>
        /// The assigned staff.
        /// </value>
        public IList<object> AssignedStaff { get; private set; }

        /// <summary>
        /// Get assignments that has some group expanded
        /// </summary>
        public IEnumerable<object> ExpandedAssignments
        {
            // Runs lazily and re-reads AssignedStaff on every enumeration, so later changes to the
            // list show up. Groups are flattened only one level deep.
            get
            {
                foreach (var assignment in AssignedStaff)
                {
                    GroupAssignmentModel groupAssignment = assignment as GroupAssignmentModel;

                    if (groupAssignment != null)
                    {
                        foreach (var ga in groupAssignment.Assignments)
                        {
                            yield return ga;
                        }
                    }
                    else
                    {
                        yield return assignment;
                    }
                }
            }
        }

        public EventKindModel EventKind { get; set; }
        public int NumberAssigned { get; private set; }
        public bool IsFullyAssigned { get; set; }
        public bool IsOverrideView { get; set; }

        public bool HasExternalOwner
        {
            get
            {
                // An item that is not a WorkShiftAssignmentGuiModel is read as a TeamGuiModel, and
                // the team counts as external if any of its shift assignments has a non-zero
                // OwnerId.
                foreach (var a in ExpandedAssignments)
                {
                    var staffAssignment = a as WorkShiftAssignmentGuiModel;

                    if (staffAssignment != null)
                    {
                        // An OwnerId of zero means the assignment has no owner, so the search
                        // moves on to the next item.
                        if (staffAssignment.OwnerId == default(int))
                        {
                            continue;
                        }

                        return true;


                    }

                    var teamAssignment = (TeamGuiModel)a;
                    if (teamAssignment.WorkShiftAssignments.Any(x => x.OwnerId != default(int)))
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// An empty view counts as fully assigned and has a null-safe, empty list that the other
        /// methods can modify.
        /// </summary>
        public static AssignmentView Empty(EventKindModel kind)
        {
            return new AssignmentView
            {
                AssignedStaff = new List<object>(),
                NumberAssigned = 0,
                EventKind = kind,
                IsFullyAssigned = true,
            };
        }

        public static AssignmentView FromStaff(object staffOrTeam, EventKindModel kind)
        {
            var a = Empty(kind);
            // The view is marked as an override only when an event kind is given.
            a.Set(staffOrTeam, kind, kind != null);
            return a;
        }

        public static IList<AssignmentView> CreateEmptyAssignmentViews(int levels)
        {
            List<AssignmentView> views = new List<AssignmentView>(levels);

            for (var i = 0; i < levels; i++)
            {
                // Each level gets its own instance with a null kind, so changing one level does
                // not affect the others.
                views.Add(AssignmentView.Empty(null));
            }

            return views;
        }

        /// <summary>
        /// IsFullyAssigned is left unchanged. NumberAssigned is reset to 1 regardless of the
        /// earlier count.
        /// </summary>
        public void Set(object staffOrTeam, EventKindModel kind, bool isOverride)
        {
            AssignedStaff.Clear();
            AssignedStaff.Add(staffOrTeam);
            IsOverrideView = isOverride;

            NumberAssigned = 1;

            EventKind = kind;
        }

        public override int GetHashCode()
        {
            var hash = 13;
            // Multiplies rather than adds, so the result is order-sensitive. For example, one
            // entry with hash 3 gives 13 * (27 + 3) = 390.
            hash = AssignedStaff.Aggregate(
                hash, (current, staff) => current * (27 + staff.GetHashCode()));

            return hash;
        }

        public override bool Equals(object obj)
        {
            var other = obj as AssignmentView;
            if ((other == null) ||
                (AssignedStaff.Count != other.AssignedStaff.Count) ||
                (IsFullyAssigned != other.IsFullyAssigned))
            {
                return false;
            }

            // The comparison uses object operands, so entries must be the same instances at the
            // same positions. EventKind, NumberAssigned and IsOverrideView are not compared.
            return !AssignedStaff.Where((t, i) => t != other.AssignedStaff[i]).Any();
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture,
                                 "Assigned: {0}, Kind; {1}, FullyAssigned: {2}, IsOverride {3}",
                                 NumberAssigned, EventKind != null ? EventKind.ToString() : "null", IsFullyAssigned,
                                 IsOverrideView);
        }

        /// <summary>
        /// Arguments of any other type are ignored. Because each check runs against the list as it
        /// grows, repeats within one call are also skipped. For example, passing the same shift Id
        /// twice adds it once and raises NumberAssigned by 1.
        /// </summary>
        public void AddIfNotExists(params object[] staffOrTeamsOrGroups)
        {
            for (int i = 0; i < staffOrTeamsOrGroups.Length; i++)
            {
                var workShiftAssignment = staffOrTeamsOrGroups[i] as WorkShiftAssignmentGuiModel;
                if (workShiftAssignment != null)
                {
                    // Work shifts are de-duplicated by Id, not by reference.
                    if (AssignedStaff.OfType<WorkShiftAssignmentGuiModel>().All(staff => staff.Id != workShiftAssignment.Id))
                    {
                        AssignedStaff.Add(workShiftAssignment);
                        NumberAssigned++;
                    }
                }

                var teamAssignment = staffOrTeamsOrGroups[i] as TeamGuiModel;
                if (teamAssignment != null)
                {
                    // Teams are compared by the Id of their Team, so two distinct TeamGuiModel
                    // objects for the same team count as one.
                    if (AssignedStaff.OfType<TeamGuiModel>().All(team => team.Team.Id != teamAssignment.Team.Id))
                    {
                        AssignedStaff.Add(teamAssignment);
                        NumberAssigned++;
                    }
                }

                var groupAssignment = staffOrTeamsOrGroups[i] as GroupAssignmentModel;
                if (groupAssignment != null)
                {
                    // Groups use their own Equals, since no Id comparison is applied to them here.
                    if (!AssignedStaff.OfType<GroupAssignmentModel>().Any(group => group.Equals(groupAssignment)))
                    {
                        AssignedStaff.Add(groupAssignment);
                        NumberAssigned++;
                    }
                }
            }
        }
    }
}
