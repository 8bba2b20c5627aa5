/*
 * Holds one event's per-level assignments on a static assignment screen and routes edits back to
 * the owning StaticAssignUiModel. The constructor creates one LevelAssignmentsModel per assignable
 * level, linking to this object only the levels the event itself supports. The HasLevel flags then
 * tell the view which of the first three levels to show. Saving asks the master to merge the
 * chosen users with the event's call ids, then hands the merged set back to the master to persist.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ascom.Unite.Presentation.Facades.Models;
using Prism.Mvvm;

namespace Ascom.Unite.CriticalAlarm.Presentation.WorkShift.Models.StaticAssign
{
    public class EventAssignmentUiModel : BindableBase, IDoAssignmentUpdates
    {
        private readonly StaticAssignUiModel master;

        private readonly List<LevelAssignmentsModel> levels;

        public EventAssignmentUiModel(StaticAssignUiModel master, EventLiteModel @event, int assignableLevels)
        {
            this.master = master;
            Event = @event;

            levels = new List<LevelAssignmentsModel>();

            // Example: with assignableLevels 3 and an event supporting 2, levels 0 and 1 get this
            // object as their owner, and level 2 is built from its index alone.
            int eventAssignableLevels = @event.AssignableLevels;
            for (int level = 0; level < assignableLevels; ++level)
            {
                var withinEventLevels = level < eventAssignableLevels;
                var lvl = withinEventLevels switch
                {
                    true  => new LevelAssignmentsModel(this, level),
                    false => new LevelAssignmentsModel(level),
                };
                levels.Add(lvl);
            }
        }

        public EventLiteModel Event { get; set; }
        /// <summary>
        /// These index the list directly, so reading Level3 when the list has fewer than three
        /// entries throws; the HasLevel properties check Count first.
        /// </summary>
        public LevelAssignmentsModel Level1 => levels[0];
        public LevelAssignmentsModel Level2 => levels[1];
        public LevelAssignmentsModel Level3 => levels[2];

        public bool HasLevel1 => levels.Count > 0 && !Level1.IsOutOfRange;
        public bool HasLevel2 => levels.Count > 1 && !Level2.IsOutOfRange;
        public bool HasLevel3 => levels.Count > 2 && !Level3.IsOutOfRange;

        public bool HasErrors => levels is {} && levels.Any(level => level.HasErrors);

        public List<LevelAssignmentsModel> Levels => levels;

        public StaticAssignUiModel Master => master;

        /// <summary>
        /// Both methods pass true as the second SetCallIds argument; clearing a level simply sets
        /// an empty list.
        /// </summary>
        public void ClearCallIds(int level)
        {
            levels[level].SetCallIds(new List<string>(), true);
        }

        public void AddCallIds(int level, IEnumerable<string> callIds)
        {
            levels[level].SetCallIds(callIds.ToList(), true);
        }

        public void SaveAssignments(int level, IEnumerable<UserModel> users, Action? onSuccess = null)
        {
            var assignmentSet = master.MergeCallIdsWithAssignmentsForEvent(Event.Id, level, users);

            master.SaveAssignmentSet(assignmentSet, onSuccess);
        }
    }
}
