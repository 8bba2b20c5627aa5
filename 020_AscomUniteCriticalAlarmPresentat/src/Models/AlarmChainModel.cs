/*
 * Holds an observable list of AssignmentModel objects, one per AssignmentView, each given its
 * position as its level and this chain as its parent. Reset fits the list to a new sequence of
 * views. It reuses models in place, appends or drops from the end, and marks the stored
 * multi-assign level again. SetLevelSelectedForMultiAssign sets or clears that level. Every model
 * gets the same IAssignmentTarget.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Ascom.Unite.CriticalAlarm.Presentation.Models.Assignment;
using Ascom.Unite.Presentation.Extensions;
using Ascom.Unite.UtilityLibrary.Extensions;
using Prism.Mvvm;

namespace Ascom.Unite.CriticalAlarm.Presentation.Models
{
    public class AlarmChainModel : BindableBase
    {
        private readonly IAssignmentTarget target;
        /// <summary>
        /// Level chosen for multi-assign, or null when none. ClearAllMultiAssignSelections leaves
        /// it as it is, so a later Reset marks that level again.
        /// </summary>
        private int? selectedMultiAssignLevel;

        public AlarmChainModel(IEnumerable<AssignmentView> views, IAssignmentTarget assignmentTarget)
        {
            Assignments = new ObservableCollection<AssignmentModel>();
            Assignments.AddRange(
                views.SelectWithIndex((v, i) => new AssignmentModel(v, i, assignmentTarget, this)));
            target = assignmentTarget;
        }

        public ObservableCollection<AssignmentModel> Assignments { get; private set; }

        public int? SelectedMultiAssignLevel => selectedMultiAssignLevel;

        public void Reset(IEnumerable<AssignmentView> views)
        {
            var list = views.ToList();

            // i holds the count from before the loop, so the loop runs until both the old count
            // and the new count are covered. Example: with 3 models and 1 view, index 0 is
            // updated. The last model is then removed at j 1 and again at j 2, which leaves 1.
            for (int i = Assignments.Count, j = 0; j < list.Count || j < i; j++)
            {
                if (j < Assignments.Count && j < list.Count)
                {
                    Assignments[j].InitializeFromAssignmentView(list[j]);
                    // HasValue is needed because a null level reads as 0 through GetValueOrDefault
                    // and would otherwise mark level 0.
                    Assignments[j].IsSelectedForMultiAssign = j == SelectedMultiAssignLevel.GetValueOrDefault() && SelectedMultiAssignLevel.HasValue;
                }
                else if (j < list.Count)
                {
                    var assignModel = new AssignmentModel(list[j], j, target, this);
                    assignModel.IsSelectedForMultiAssign = j == SelectedMultiAssignLevel.GetValueOrDefault() && SelectedMultiAssignLevel.HasValue;
                    Assignments.Add(assignModel);
                }
                else
                {
                    Assignments.RemoveAt(Assignments.Count - 1);
                }
            }
        }

        public void SetLevelSelectedForMultiAssign(int level, bool isSelected)
        {
            selectedMultiAssignLevel = isSelected ? level : (int?)null;
            for (var index = 0; index < Assignments.Count; index++)
            {
                Assignments[index].IsSelectedForMultiAssign = index == level && isSelected;
            }
        }

        public bool HasAssignmentsSelectedForMultiAssign()
        {
            return Assignments.Any(assignment => assignment.IsSelectedForMultiAssign && !assignment.IsEmpty);
        }

        public void ClearAllMultiAssignSelections()
        {
            foreach (var assignment in Assignments)
            {
                assignment.IsSelectedForMultiAssign = false;
            }
        }
    }
}
