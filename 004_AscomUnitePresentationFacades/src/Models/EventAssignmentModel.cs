using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;

namespace Ascom.Unite.Presentation.Facades.Models
{
    /// <summary>
    /// Represents a event assignment.
    /// </summary>
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public class EventAssignmentModel : TimestampModel
    {
        /// <summary>
        /// numberOfConditions and isEditing have no properties and are not read anywhere in this
        /// class.
        /// </summary>
        private int id;
        private int eventId;
        private string eventName;
        private string description;
        private int priority;
        private int numberOfConditions;
        private bool isEditing;
        private ObservableCollection<EventConditionModel> eventConditions = new ObservableCollection<EventConditionModel>();

        /// <summary>
        /// Gets or sets the id of this instance.
        /// </summary>
        public int Id
        {
            set
            {
                this.id = value;
                this.OnPropertyChanged(() => this.Id);
            }
            get => this.id;
        }

        /// <summary>
        /// Gets or sets the event id on the assignment.
        /// </summary>
        public int EventId
        {
            set
            {
                this.eventId = value;
                this.OnPropertyChanged(() => this.EventId);
            }
            get => this.eventId;
        }

        /// <summary>
        /// Gets or sets the event name on the assignment.
        /// </summary>
        public string EventName
        {
            set
            {
                this.eventName = value;
                this.OnPropertyChanged(() => this.EventName);
            }
            get => this.eventName;
        }

        /// <summary>
        /// Gets or sets the description on the assignment.
        /// </summary>
        public string Description
        {
            set
            {
                this.description = value;
                this.OnPropertyChanged(() => this.Description);
            }
            get => this.description;
        }

        /// <summary>
        /// Gets or sets the priority of the assignment.
        /// </summary>
        public int Priority
        {
            set
            {
                this.priority = value;
                this.OnPropertyChanged(() => this.Priority);
            }
            get => this.priority;
        }
        
        /// <summary>
        /// Gets or sets the event conditions in the assignment.
        /// </summary>
        public ICollection<EventConditionModel> EventConditions
        {
            set
            {
                // Passing the same instance does nothing. Otherwise the items are copied into the
                // existing collection, so observers of CollectionChanged see a Clear followed by
                // one Add per item.
                if (Equals(value, this.eventConditions))
                {
                    return;
                }

                this.eventConditions.Clear();
                foreach (var item in value)
                {
                    this.eventConditions.Add(item);
                }
            }
            get => this.eventConditions;
        }
    }
}
