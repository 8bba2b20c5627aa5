/*
 * Holds the assignment levels of one location, and acts as the IDoAssignmentUpdates owner that
 * each level model calls to save through the shared StaticAssignUiModel. The constructor decides
 * which levels can be edited from the events linked to the location. The level models call
 * SaveAssignments, which merges the looked-up users with the master's existing assignments and
 * saves them as a one-item set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.UtilityLibrary.Functional;
using Prism.Commands;
using Prism.Mvvm;

namespace Ascom.Unite.CriticalAlarm.Presentation.WorkShift.Models.StaticAssign
{
    public class LocationAssignmentUiModel : BindableBase, IDoAssignmentUpdates
    {
        private StaticAssignUiModel master;
        private LocationModel location;
        private List<LevelAssignmentsModel> levels;
        private bool isHiddenInAssign;
        private List<EventLiteModel> events = new List<EventLiteModel>();

        public LocationAssignmentUiModel(StaticAssignUiModel master, LocationModel location,
            IEnumerable<EventLiteModel> events, int assignableLevels)
        {
            this.master = master;
            this.location = location;
            // The events are copied into a new list, which replaces the empty list from the field
            // initializer.
            this.events = new List<EventLiteModel>(events);
            this.levels = new List<LevelAssignmentsModel>();

            // Levels at or above the highest AssignableLevels of any event become out-of-range
            // placeholders. Example: assignableLevels 3 and events with at most 2 give levels 0
            // and 1 editable and level 2 showing "--". With no events, every level is a
            // placeholder.
            var maxAssignableLevels = this.events.Any() ?
                this.events.Max(e => e.AssignableLevels) : 0;

            for (int level = 0; level < assignableLevels; level++)
            {
                var levelModel = level < maxAssignableLevels ?
                    new LevelAssignmentsModel(this, level) : new LevelAssignmentsModel(level);

                this.levels.Add(levelModel);
            }
        }

        public bool HasErrors
        {
            get
            {
                return this.levels != null && this.levels.Any(level => level.HasErrors);
            }
        }

        public bool IsFullyAssigned
        {
            get
            {
                // An out-of-range first level counts as assigned, since nothing can be entered
                // there.
                return this.Level1.IsOutOfRange || this.Level1.CallIds.Any();
            }
        }

        public LocationModel Location
        {
            get
            {
                return this.location;
            }
        }

        public LevelAssignmentsModel Level1
        {
            get
            {
                // These indexers do not check the count, and List throws when the level is
                // missing, so HasLevel1 to HasLevel3 check Count first.
                return this.levels[0];
            }
        }

        public LevelAssignmentsModel Level2
        {
            get
            {
                return this.levels[1];
            }
        }

        public LevelAssignmentsModel Level3
        {
            get
            {
                return this.levels[2];
            }
        }

        public bool HasLevel1
        {
            get
            {
                return this.levels.Count > 0 && !this.Level1.IsOutOfRange;
            }
        }

        public bool HasLevel2
        {
            get
            {
                return this.levels.Count > 1 && !this.Level2.IsOutOfRange;
            }
        }

        public bool HasLevel3
        {
            get
            {
                return this.levels.Count > 2 && !this.Level3.IsOutOfRange;
            }
        }

        public List<LevelAssignmentsModel> Levels
        {
            get
            {
                return this.levels;
            }
        }

        public bool IsHiddenInAssign
        {
            get
            {
                return this.isHiddenInAssign;
            }
            set
            {
                this.isHiddenInAssign = value;
                ((DelegateCommandBase)this.master.ApplyCommand).RaiseCanExecuteChanged();
            }
        }

        public void ClearCallIds(int level)
        {
            // With updateTextList true the text is rebuilt too. Placeholder levels ignore the
            // call.
            this.levels[level].SetCallIds(new List<string>(), true);
        }

        public void AddCallIds(int level, IEnumerable<string> callIds)
        {
            this.levels[level].SetCallIds(callIds.ToList(), true);
        }

        public void SaveAssignments(int level, IEnumerable<UserModel> users, Action onSuccess)
        {
            // The users of this level are merged with the location's other assignments by the
            // master, and the result is saved as a single-item set. onSuccess runs only through
            // SaveAssignmentSet.
            var staticAssignment = this.master
                .MergeCallIdsWithAssignmentsForLocation(this.location.Id, level, users);

            this.master.SaveAssignmentSet(Seq.One(staticAssignment).ToList(), onSuccess);
        }

        public StaticAssignUiModel Master
        {
            get
            {
                return this.master;
            }
        }
    }
}
