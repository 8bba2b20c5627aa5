/*
 * Holds one event assignment: an event with a priority and a list of conditions, validated so that
 * at least one non-empty condition exists. Priority is an integer key into a shared label table,
 * and PriorityString and TriggerName are computed from it, so the Priority setter also raises
 * change notification for both. The condition collection is one instance for the model's lifetime,
 * and assigning the property replaces its contents. Validate checks the condition count and then
 * each condition, and setting NumberOfConditions also runs the count check.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.UtilityLibrary.Extensions;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Models
{
    public class EventAssignmentGuiModel : ValidationObject
    {
        private int id;
        private bool isExpanded;
        private int eventId;
        private string eventName;
        private string description;
        /// <summary>
        /// Non-zero keys run from 1 "Alarm" to 4 "Low", and 0 means no priority was chosen.
        /// Priority must be one of these keys, or reading PriorityString and TriggerName throws
        /// KeyNotFoundException.
        /// </summary>
        private static Dictionary<int, string> priorityList = new Dictionary<int, string>
        {
            { 0, "Not Set" },
            { 4, "Low" },
            { 3, "Normal" },
            { 2, "High" },
            { 1, "Alarm" }
        };

        private ObservableCollection<EventConditionGuiModel> eventConditions = new ObservableCollection<EventConditionGuiModel>();
        private int priority;
        private int numberOfConditions;
        private bool isEditing;

        public EventAssignmentGuiModel()
        {
            // Registers EventConditions for validation, because the at-least-one-condition error
            // is recorded against this property rather than against NumberOfConditions.
            AddValidationEntry(() => EventConditions);
        }

        public int Id
        {
            get => id;
            set
            {
                id = value;
                OnPropertyChanged(() => Id);
            }
        }

        public int NumberOfConditions
        {
            get => numberOfConditions;
            set
            {
                // Validates the incoming value before it is stored, and the check reads
                // EventConditions as they are at that moment.
                ValidateNumberOfConditions(value);
                numberOfConditions = value;
                OnPropertyChanged(() => NumberOfConditions);
            }
        }

        public int EventId
        {
            get => eventId;
            set
            {
                eventId = value;
                OnPropertyChanged(() => EventId);
            }
        }

        public string EventName
        {
            get => eventName;
            set
            {
                eventName = value;
                OnPropertyChanged(() => EventName);
            }
        }

        public string Description
        {
            get => description;
            set
            {
                description = value;
                OnPropertyChanged(() => Description);
            }
        }

        public static Dictionary<int, string> PriorityList => priorityList;

        public string PriorityString => priorityList[Priority];

        /// <summary>
        /// Example: EventName "Door" with Priority 2 gives "Door (High)".
        /// </summary>
        public string TriggerName => EventName + " (" + PriorityString + ")";

        public int Priority
        {
            get => priority;
            set
            {
                priority = value;
                OnPropertyChanged(() => Priority);
                OnPropertyChanged(() => PriorityString);
                OnPropertyChanged(() => TriggerName);
            }
        }

        public ObservableCollection<EventConditionGuiModel> EventConditions
        {
            get => eventConditions;
            set
            {
                // The check is needed because calling Clear on the same instance would empty the
                // source before the copy loop reads it. A null value throws when it is enumerated.
                if (Equals(value, eventConditions))
                    return;
                // Items are copied into the existing collection, so anything bound to it keeps the
                // same instance. No notification is raised for the property itself.
                eventConditions.Clear();
                foreach (var item in value)
                    eventConditions.Add(item);
            }
        }

        public bool IsEditing
        {
            get => isEditing;
            set
            {
                if (isEditing == value)
                    return;

                isEditing = value;
                OnPropertyChanged(() => IsEditing);
            }
        }

        public bool IsExpanded
        {
            get => isExpanded;
            set
            {
                if (isExpanded != value)
                {
                    isExpanded = value;
                    OnPropertyChanged(() => IsExpanded);
                }
            }
        }

        public void Validate()
        {
            ValidateNumberOfConditions(NumberOfConditions);
            EventConditions.ForEach(c => c.Validate());
        }

        private void ValidateNumberOfConditions(int value)
        {
            // All returns true on an empty collection, so having no conditions at all also fails.
            // Example: NumberOfConditions 2, but both conditions have element 0, a blank value and
            // comparison 0, gives the error.
            if (value == 0 || EventConditions.All(c => c.IsEmpty()))
            {
                AddError(() => EventConditions, "There must be at least one condition.");
            }
            else
            {
                ClearErrors(() => EventConditions);
            }
        }
    }
}
