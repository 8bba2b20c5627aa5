/*
 * Expands an assignee into the staff assignments it covers. A staff assignment yields itself, a
 * team its work shift assignments and a group its expanded assignments. Any other type throws an
 * ArgumentException naming that type.
 */
using System;
using System.Collections.Generic;
using Ascom.Unite.CriticalAlarm.Presentation.Models.Assignment;
using Ascom.Unite.UtilityLibrary.Functional;

namespace Ascom.Unite.CriticalAlarm.Presentation.Models
{
    public static class AssignmentModelExtensions
    {
        public static IEnumerable<object> ExpandAssignments(this object model)
        {
            if (model is WorkShiftAssignmentGuiModel)
            {
                return Seq.One(model);
            }

            if (model is TeamGuiModel team)
            {
                return team.WorkShiftAssignments;
            }

            if (model is GroupAssignmentModel group)
            {
                return group.ExpandedAssignments;
            }

            throw new ArgumentException(string.Format("model instance of type {0} cannot be expanded!", model.GetType().FullName));
        }
    }
}
