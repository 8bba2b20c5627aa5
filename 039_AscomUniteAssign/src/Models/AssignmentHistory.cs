/*
 * Keeps an undo history of role assignments as a stack of snapshots. Record captures the current
 * assignee of each given role as one operation, and Undo pops the most recent operation and writes
 * those captured assignees back through each role's Assigned setter. Because Record copies
 * Assigned at call time, it must be called before the roles are changed for the change to be
 * undoable.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace Ascom.Unite.Assign.Models
{
    public class AssignmentHistory
    {
        /// <summary>
        /// Most recent operation is on top, so Undo reverses operations in the opposite order to
        /// Record.
        /// </summary>
        private Stack<RecordedAssignmentOperation> operations = new Stack<RecordedAssignmentOperation>();

        /// <summary>
        /// All roles passed in one call become a single operation and are restored together by one
        /// Undo.
        /// </summary>
        public void Record(params RoleAssignmentModel[] assignmentRoleModels)
        {
            operations.Push(new RecordedAssignmentOperation(assignmentRoleModels));
        }

        [SuppressMessage("ReSharper", "UnusedMember.Global", Justification = "Used in XAML.")]
        public bool IsEmpty => operations.Count == 0;

        public void Undo()
        {
            // Undo on an empty history does nothing.
            if (operations.Count == 0)
                return;
            operations.Pop().Undo();
        }

        public void Clear()
        {
            // Replaces the stack, dropping every recorded operation; nothing is undone.
            operations = new Stack<RecordedAssignmentOperation>();
        }
    }

    public class RecordedAssignmentOperation
    {
        public RecordedAssignmentOperation(params RoleAssignmentModel[] assignments)
        {
            Assignments = assignments.Select(a => new RecordedAssignment(a)).ToArray();
        }

        public RecordedAssignment[] Assignments { get; }

        public void Undo()
        {
            foreach (var assignment in Assignments)
            {
                assignment.Undo();
            }
        }
    }

    public class RecordedAssignment
    {
        public RecordedAssignment(RoleAssignmentModel role)
        {
            RoleAssigned = role;
            // Captures the assignee as it is now; later changes to role.Assigned do not affect
            // this value.
            OldAssignee = role.Assigned;
        }

        public RoleAssignmentModel RoleAssigned { get; }
        public DeviceWithUserModel OldAssignee { get; }

        public void Undo()
        {
            // Goes through the Assigned setter, so the role's expansion handling and change
            // notifications run as they do for a normal assignment.
            RoleAssigned.Assigned = OldAssignee;
        }

        [SuppressMessage("ReSharper", "UnusedMember.Global", Justification = "Used in troubleshooting.")]
        public override string ToString()
        {
            return $"{RoleAssigned} <- <{OldAssignee?.DisplayName}, {OldAssignee?.CallId}>";
        }
    }
}
