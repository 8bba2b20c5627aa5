/*
 * Tracks the shift template groups so callers can ask whether any group has claimed a given
 * weekday. Adding or removing a group raises ChildrenUpdated, and so does UpdateChildren after it
 * has each group refresh its view state.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ascom.Unite.CriticalAlarm.Presentation.WorkShift.Models.ShiftTemplateModels
{
    public class WeekdaySelectionCoordinator
    {
        private readonly List<ShiftTemplateGroupUiModel> templateList = new List<ShiftTemplateGroupUiModel>();

        public event EventHandler ChildrenUpdated;

        public bool IsEmpty => !templateList.Any();

        public bool IsWeekdayFree(DayOfWeek weekday)
        {
            // A weekday is free when no group's SelectedWeekdays contains it, so every day is free
            // while the list is empty.
            return !templateList.Any(t => t.SelectedWeekdays.Contains(weekday));
        }

        /// <summary>
        /// Returns true if at least one of the seven days is unclaimed.
        /// </summary>
        public bool IsAnyWeekDayFree()
        {
            return IsWeekdayFree(DayOfWeek.Monday) || IsWeekdayFree(DayOfWeek.Tuesday)
                || IsWeekdayFree(DayOfWeek.Wednesday) || IsWeekdayFree(DayOfWeek.Thursday)
                || IsWeekdayFree(DayOfWeek.Friday) || IsWeekdayFree(DayOfWeek.Saturday)
                || IsWeekdayFree(DayOfWeek.Sunday);
        }

        public void AddChild(ShiftTemplateGroupUiModel templateGroup)
        {
            templateList.Add(templateGroup);
            ChildrenUpdated?.Invoke(this, new EventArgs());
        }

        public void UpdateChildren()
        {
            foreach (var group in templateList)
            {
                group.UpdateViewState();
            }
            ChildrenUpdated?.Invoke(this, new EventArgs());
        }

        public void RemoveChild(ShiftTemplateGroupUiModel templateGroup)
        {
            templateList.Remove(templateGroup);
            ChildrenUpdated?.Invoke(this, new EventArgs());
        }
    }
}
