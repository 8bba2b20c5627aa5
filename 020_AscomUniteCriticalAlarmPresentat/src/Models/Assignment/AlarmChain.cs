/*
 * Holds the assignments for each level of one alarm event in two parallel object arrays, the
 * normal chain and the overrides, both sized by Create from the event's AssignableLevels. A slot
 * is null, a single WorkShiftAssignmentGuiModel or TeamGuiModel entry, or a GroupAssignmentModel
 * that DoGroupAssign builds once a second entry lands there. Assign and AssignToGroup consult
 * CanAssign or CanAssignOverride first, while the Direct methods write unchecked. Removal goes
 * through CanDelete, and the comparison methods treat groups and teams as equal when their members
 * match in any order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Ascom.Unite.Presentation.Facades.Models;

namespace Ascom.Unite.CriticalAlarm.Presentation.Models.Assignment
{
    public partial class AlarmChain
    {
        /// <summary>
        /// Event the chain was built for. CanAssignOverride reads its assignment rule, and Clone
        /// passes it back to Create.
        /// </summary>
        private Event currentEvent;
        /// <summary>
        /// The normal assignment for each level, indexed by level. Create sizes it from the same
        /// value as overrides, and Clear and Clone rely on the two arrays having equal lengths.
        /// </summary>
        private object[] chain;
        /// <summary>
        /// The override assignment for each level, parallel to chain. A level counts as assigned
        /// when either array has an entry.
        /// </summary>
        private object[] overrides;

        public int AssignableLevels
        {
            // This comes from the array length, so it stays fixed after Create even if the event's
            // own level count changes later.
            get { return chain.Length; }
        }

        public bool IsEmpty
        {
            get
            {
                // With zero levels both All calls return true, so a chain without levels reports
                // empty.
                var chainEmpty = chain.All(x => x == null);
                var overridesEmpty = overrides.All(x => x == null);
                return chainEmpty && overridesEmpty;
            }
        }

        public bool HasOverrides
        {
            get
            {
                return overrides.Any(x => x != null);
            }
        }

        public bool FirstAssignmentIsOverride
        {
            get
            {
                // Finds the lowest level that holds anything and reports whether that level has an
                // override, even if a normal entry also sits there. Example: level 0 empty and
                // level 1 holding both gives true; level 1 holding only a chain entry gives false;
                // no entries at all gives false.
                for (int i = 0; i < AssignableLevels; i++)
                {
                    if (!Empty(i, true))
                    {
                        return overrides[i] != null;
                    }
                }
                return false;
            }
        }

        public bool IsAssignedForLevel(int level)
        {
            // Negative or too-high levels answer false instead of indexing the arrays.
            if (level < 0 || level >= chain.Length)
            {
                return false;
            }
            else
            {
                return chain[level] != null || overrides[level] != null;
            }
        }

        public static AlarmChain Create(Event @event)
        {
            // Both arrays start all null. @event and its EventState are dereferenced here, so both
            // must be set.
            AlarmChain alarmChain = new AlarmChain
            {
                currentEvent = @event,
                chain = new object[@event.EventState.AssignableLevels],
                overrides = new object[@event.EventState.AssignableLevels]
            };

            return alarmChain;
        }

        public bool Empty(int level, bool includeOverrides = true)
        {
            // A level past the end counts as not empty, so range checks that run off the end fail.
            // Example: with 3 levels, EmptyRange(2, 2) checks levels 2 and 3 and returns false
            // even when level 2 is empty.
            if (level >= AssignableLevels)
            {
                return false;
            }

            // With includeOverrides false, an override at this level is ignored.
            if (!includeOverrides)
            {
                return chain[level] == null;
            }

            return chain[level] == null && overrides[level] == null;
        }

        public bool EmptyRange(int startLevel, int levelRange, bool includeOverrides = true)
        {
            int i = 0;
            // i counts levelRange steps while currentLevel walks up from startLevel. A levelRange
            // of zero or less checks nothing and returns true.
            for (int currentLevel = startLevel; i < levelRange; currentLevel++)
            {
                if (!Empty(currentLevel, includeOverrides))
                {
                    return false;
                }
                i++;
            }
            return true;
        }

        public bool EmptyOverride(int level)
        {
            // As in Empty, an out-of-range level answers false.
            return level < AssignableLevels && overrides[level] == null;
        }

        public bool EmptyOverrideRange(int startLevel, int levelRange)
        {
            int i = 0;
            // This is the same walk as EmptyRange but over overrides only, so levels past the end
            // make it false.
            for (int level = startLevel; i < levelRange; level++)
            {
                if (!EmptyOverride(level))
                {
                    return false;
                }
                i++;
            }
            return true;
        }

        /// <summary>
        /// Returns the internal array itself, not a copy, so the caller's writes into it show up in
        /// this chain without passing any of the checks below.
        /// </summary>
        public object[] GetAssignments(bool getOverrides = false)
        {
            if (getOverrides)
            {
                return overrides;
            }
            else
            {
                return chain;
            }
        }

        // Blocks cannot have more than 1 assignment
        public void Assign(object staffOrTeam, int level, bool isOverride = false)
        {
            // Nothing is returned, so a caller that needs to know whether the assignment took must
            // ask CanAssign or CanAssignOverride itself. An accepted entry replaces whatever the
            // slot held, a group included.
            if (isOverride)
            {
                if (CanAssignOverride(staffOrTeam, level) && level < AssignableLevels)
                {
                    overrides[level] = staffOrTeam;
                }
            }
            else
            {
                if (CanAssign(staffOrTeam, level) && level < AssignableLevels)
                {
                    chain[level] = staffOrTeam;
                }
            }
        }

        // Blocks may have many assignments in a group
        public void AssignToGroup(object staffOrTeam, int level, bool isOverride = false)
        {
            if (isOverride)
            {
                if (CanAssignOverride(staffOrTeam, level) && level < AssignableLevels)
                {
                    // DoGroupAssign takes the array element by ref, so a first entry or a newly
                    // built group is written straight into the slot.
                    DoGroupAssign(ref overrides[level], staffOrTeam);
                }
            }
            else
            {
                if (CanAssignToGroup(staffOrTeam, level) && level < AssignableLevels)
                {
                    DoGroupAssign(ref chain[level], staffOrTeam);
                }
            }
        }

        // NOTE: It is an error to use these methods to allocate more than 1 assignment unless you know you're doing for example. 3 assignments to one block
        // You should call DirectAssignToGroup to manually allocate many assignments in one block
        public void DirectAssign(object staffOrTeam, int level, bool isOverride = false)
        {
            if (isOverride)
            {
                // No null, type or shared-staff checks apply here. Null clears the slot without
                // asking CanDelete, and any object is stored as it is.
                if (level < AssignableLevels)
                {
                    overrides[level] = staffOrTeam;
                }
            }
            else
            {
                if (level < AssignableLevels)
                {
                    chain[level] = staffOrTeam;
                }
            }
        }

        public void DirectAssignToGroup(object staffOrTeam, int level, bool isOverride)
        {
            // This is the same unchecked write as DirectAssign, but it merges into the slot
            // through DoGroupAssign instead of replacing it.
            if (isOverride)
            {
                if (level < AssignableLevels)
                {
                    DoGroupAssign(ref overrides[level], staffOrTeam);
                }
            }
            else
            {
                if (level < AssignableLevels)
                {
                    DoGroupAssign(ref chain[level], staffOrTeam);
                }
            }
        }

        public bool CanAssign(object staffOrTeam, int level)
        {
            // The null and range checks come first, so chain[level] is only read for a valid
            // level. Anything that is neither a WorkShiftAssignmentGuiModel nor a TeamGuiModel
            // fails the next check.
            if (staffOrTeam == null || level >= AssignableLevels)
            {
                return false;
            }

            if (!IsStaffOrTeam(staffOrTeam))
            {
                return false;
            }

            // Only this level's normal slot is checked. Overrides and other levels are not, so the
            // same staff may appear at several levels.
            if (HaveStaffInCommon(staffOrTeam, chain[level]))
            {
                return false;
            }

            return true;
        }

        public bool CanDelete(object staffOrTeam)
        {
            // Staff are deletable unless externally owned, and a team is deletable only if none of
            // its members is. Whatever IsStaffOrTeam rejects, null included, falls through to
            // true.
            if (IsStaffOrTeam(staffOrTeam))
            {
                if (staffOrTeam is WorkShiftAssignmentGuiModel staffModel)
                {
                    return !staffModel.HasExternalOwner;
                }
                else if (staffOrTeam is TeamGuiModel teamModel)
                {
                    return !teamModel.WorkShiftAssignments.Any(x => x.HasExternalOwner);
                }
                else if (staffOrTeam is GroupAssignmentModel groupAssignment)
                {
                    return groupAssignment.Assignments.All(CanDelete);
                }
            }
            return true;
        }

        public bool CanAssignOverride(object staffOrTeam, int level)
        {
            // Each && short-circuits, so overrides[level] on the next line is only indexed after
            // the null, range and type checks pass.
            var overrideResult = staffOrTeam != null && level < AssignableLevels && IsStaffOrTeam(staffOrTeam);

            overrideResult = overrideResult && !HaveStaffInCommon(staffOrTeam, overrides[level]);
            // Under FirstAssignmentWins an override is also refused when it shares staff with an
            // entry at any level of the normal chain, not just this level.
            if (currentEvent.EventKind.AssignmentRule == EventKindAssignmentRuleEnumModel.FirstAssignmentWins)
            {
                // We cannot assign to an overrides if there's already someone assigned
                overrideResult = overrideResult && chain.All((assignee) => !HaveStaffInCommon(staffOrTeam, assignee));
            }
            return overrideResult;
        }

        public bool CanAssignToGroup(object staffOrTeam, int level)
        {
            return CanAssign(staffOrTeam, level);
        }

        public bool Remove(int level, bool isOverride = false)
        {
            bool result = false;
            if (level < AssignableLevels)
            {
                if (isOverride)
                {
                    // Only a filled slot whose entry passes CanDelete is cleared. The result tells
                    // the caller whether anything changed.
                    if (overrides[level] != null && CanDelete(overrides[level]))
                    {
                        overrides[level] = null;
                        result = true;
                    }
                }
                else
                {
                    if (chain[level] != null && CanDelete(chain[level]))
                    {
                        chain[level] = null;
                        result = true;
                    }
                }
            }

            return result;
        }

        public bool CanAssignOverrideToGroup(object staffOrTeam, int level)
        {
            return CanAssignOverride(staffOrTeam, level);
        }

        public bool RemoveFromGroup(object staffOrTeam, int level, bool isOverride = false)
        {
            bool result = false;
            if (level < AssignableLevels)
            {
                // Picks the array by reference, so writes through localArray land in chain or
                // overrides.
                object[] localArray = isOverride ? overrides : chain;

                if (localArray[level] is GroupAssignmentModel groupAssignment && CanDelete(groupAssignment))
                {
                    groupAssignment.Remove(staffOrTeam);
                    // A group left with one member collapses back to that member, the shape
                    // DoGroupAssign gives a slot with a single entry. Example: removing B from the
                    // group {A, B} leaves the slot holding A.
                    if (groupAssignment.Count == 1)
                    {
                        localArray[level] = groupAssignment.Assignments.First();
                    }

                    result = true;
                }
                else if (localArray[level] == staffOrTeam && localArray[level] != null && CanDelete(localArray[level]))
                {
                    // Reached for a slot with a single entry. == on object compares references, so
                    // only the exact stored instance is removed.
                    localArray[level] = null;
                    result = true;
                }
            }

            return result;
        }

        public void Clear()
        {
            // Uses chain.Length for both arrays, which relies on their equal lengths.
            for (int i = 0; i < chain.Length; i++)
            {
                chain[i] = null;
                overrides[i] = null;
            }
        }

        public AlarmChain Clone()
        {
            // Create allocates fresh arrays for the copy, so later assigns or removes on either
            // chain leave the other's slots alone. The entries are the same objects in both
            // chains.
            AlarmChain newAlarmChain = AlarmChain.Create(currentEvent);

            for (int i = 0; i < AssignableLevels; i++)
            {
                newAlarmChain.chain[i] = chain[i];
                newAlarmChain.overrides[i] = overrides[i];
            }

            return newAlarmChain;
        }

        public bool HasSameAssignmentsAs(AlarmChain otherChain)
        {
            // Only the levels both chains have are compared, and a longer chain's extra levels are
            // ignored. Example: 3 levels against 5 compares levels 0 to 2.
            for (int i = 0; i < AssignableLevels && i < otherChain.AssignableLevels; i++)
            {
                if (!IsSameAssignment(chain[i], otherChain.chain[i]))
                {
                    return false;
                }
            }

            return true;
        }

        public bool HasSameOverrideAssignmentsAs(AlarmChain otherChain)
        {
            for (int i = 0; i < AssignableLevels && i < otherChain.AssignableLevels; i++)
            {
                if (!IsSameAssignment(overrides[i], otherChain.overrides[i]))
                {
                    return false;
                }
            }

            return true;
        }

        public override string ToString()
        {
            // Counts filled slots, not the members inside groups.
            return string.Format(CultureInfo.InvariantCulture, "Levels: {0}, chain: {1}, overrides: {2}", AssignableLevels, chain.Count(x => x != null), overrides.Count(x => x != null));
        }

        private static bool IsStaffOrTeam(object TeamOrStaff)
        {
            return TeamOrStaff != null && (TeamOrStaff is WorkShiftAssignmentGuiModel || TeamOrStaff is TeamGuiModel);
        }

        private static bool HaveStaffInCommon(object staffOrTeam, object assigned)
        {
            // An empty slot shares nothing. The same entry, or one already in the slot's group,
            // counts as shared even when it is a team without members.
            if (staffOrTeam == null || assigned == null)
            {
                return false;
            }

            if (staffOrTeam == assigned || (assigned is GroupAssignmentModel group && group.Assignments.Contains(staffOrTeam)))
            {
                return true;
            }

            // Otherwise the Ids of the WorkShiftAssignmentGuiModel items that ExpandAssignments
            // yields for each side are compared, and one matching Id is enough. The first side's
            // Ids are listed once so that the second side is walked only once.
            var staffIds = staffOrTeam.ExpandAssignments().OfType<WorkShiftAssignmentGuiModel>().Select(staff => staff.Id).ToList();
            return assigned.ExpandAssignments().OfType<WorkShiftAssignmentGuiModel>().Any(staff => staffIds.Contains(staff.Id));
        }

        private static void DoGroupAssign(ref object currentAssignment, object staffOrTeam)
        {
            // Appends to an existing group, puts the entry alone into an empty slot, or wraps an
            // existing single entry and the new one, old first, into a new group. Duplicates are
            // not filtered here; the checked callers use CanAssign or CanAssignOverride for that.
            if (currentAssignment is GroupAssignmentModel groupAssignment)
            {
                groupAssignment.Add(staffOrTeam);
            }
            else if (currentAssignment == null)
            {
                currentAssignment = staffOrTeam;
            }
            else
            {
                groupAssignment = new GroupAssignmentModel();
                groupAssignment.Add(currentAssignment, staffOrTeam);
                currentAssignment = groupAssignment;
            }
        }

        private static bool IsSameAssignment(object assignmentA, object assignmentB)
        {
            // The reference check comes first, which also makes two nulls the same.
            if (assignmentA == assignmentB)
            {
                return true;
            }

            if (assignmentA == null || assignmentB == null)
            {
                return false;
            }

            // Different runtime types never match, so a team and a group holding the same staff
            // are different.
            if (assignmentA.GetType() != assignmentB.GetType())
            {
                return false;
            }

            if (assignmentA is GroupAssignmentModel groupAssignmentA && assignmentB is GroupAssignmentModel groupAssignmentB)
            {

                // Sorting by Id makes member order irrelevant: {A with Id 2, B with Id 1} and {B,
                // A} both become [B, A]. The members are then compared pairwise with !=.
                var assignmentsA = groupAssignmentA.ExpandedAssignments.OrderBy(wsa => wsa.Id).ToArray();
                var assignmentsB = groupAssignmentB.ExpandedAssignments.OrderBy(wsa => wsa.Id).ToArray();

                if (assignmentsA.Length != assignmentsB.Length)
                {
                    return false;
                }
                else
                {
                    for (int i = 0; i < assignmentsA.Length; i++)
                    {
                        if (assignmentsA[i] != assignmentsB[i])
                        {
                            return false;
                        }
                    }

                    return true;
                }
            }
            else if (assignmentA is TeamGuiModel teamA && assignmentB is TeamGuiModel teamB)
            {

                // Teams get the same order-free comparison over their WorkShiftAssignments.
                var assignmentsA = teamA.WorkShiftAssignments.OrderBy(wsa => wsa.Id).ToArray();
                var assignmentsB = teamB.WorkShiftAssignments.OrderBy(wsa => wsa.Id).ToArray();

                if (assignmentsA.Length != assignmentsB.Length)
                {
                    return false;
                }
                else
                {
                    for (int i = 0; i < assignmentsA.Length; i++)
                    {
                        if (assignmentsA[i] != assignmentsB[i])
                        {
                            return false;
                        }
                    }

                    return true;
                }
            }

            // For any other type the reference check at the top has already failed, so two
            // distinct instances never count as the same here.
            return assignmentA == assignmentB;
        }
    }
}
