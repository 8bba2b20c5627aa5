using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;

namespace Ascom.Unite.Presentation.Facades.Models
{
    /// <summary>
    /// Represents an event template.
    /// </summary>
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public class EventTemplateModel : TimestampModel
    {
        /// <summary>
        /// Id is a Guid here, whereas events use an int id.
        /// </summary>
        private Guid id;
        private string name;
        private string description;
        private EventKindModel kind;
        private int assignableLevels;
        private ObservableCollection<StaticEventElementValueTemplateModel> staticEventElementValues = new ObservableCollection<StaticEventElementValueTemplateModel>();
        
        /// <summary>
        /// Gets or sets the id of this instance.
        /// </summary>
        public Guid Id
        {
            set
            {
                this.id = value;
                this.OnPropertyChanged(() => this.Id);
            }
            get => this.id;
        }
        
        /// <summary>
        /// Gets or sets the name of this instance.
        /// </summary>
        public string Name
        {
            set
            {
                this.name = value;
                this.OnPropertyChanged(() => this.Name);
            }
            get => this.name;
        }
        
        /// <summary>
        /// Gets or sets the description of this instance.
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
        /// Gets or sets the kind of this instance.
        /// </summary>
        public EventKindModel Kind
        {
            set
            {
                this.kind = value;
                this.OnPropertyChanged(() => this.Kind);
            }
            get => this.kind;
        }

        /// <summary>
        /// Gets or sets the Assignable levels of this instance.
        /// </summary>
        public int AssignableLevels
        {
            set
            {
                this.assignableLevels = value;
                this.OnPropertyChanged(() => this.AssignableLevels);
            }
            get => this.assignableLevels;
        }
        
        /// <summary>
        /// Gets or sets the static event element values of the event.
        /// </summary>
        public ICollection<StaticEventElementValueTemplateModel> StaticEventElementValues
        {
            set
            {
                // Passing the same instance does nothing, because clearing it first would wipe out
                // the source. Other collections are copied item by item into the existing
                // ObservableCollection. A null value throws after Clear has run.
                if (Equals(value, this.staticEventElementValues))
                {
                    return;
                }

                this.staticEventElementValues.Clear();
                foreach (var item in value)
                {
                    this.staticEventElementValues.Add(item);
                }
            }
            get => this.staticEventElementValues;
        }
    }
}
