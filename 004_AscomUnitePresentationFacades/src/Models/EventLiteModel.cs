using System.Diagnostics.CodeAnalysis;

namespace Ascom.Unite.Presentation.Facades.Models
{
    /// <summary>
    /// A lightweight model for presenting Core's Event data that is only required for the present.
    /// </summary>
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public class EventLiteModel : TimestampModel
    {
        /// <summary>
        /// Backing fields for a reduced form of the event. Setters notify without checking whether
        /// the value changed.
        /// </summary>
        private int id;
        private string name;
        private int moduleEventId;
        private string description;
        private int assignableLevels;
        private EventKindModel kind;
        
        /// <summary>
        /// Gets or sets the unique id of the event.
        /// </summary>
        public int Id
        {
            get => this.id;
            set
            {
                this.id = value;
                this.OnPropertyChanged(() => this.Id);
            }
        }

        /// <summary>
        /// Gets or sets the name of the event.
        /// </summary>
        public string Name
        {
            get => this.name;
            set
            {
                this.name = value;
                this.OnPropertyChanged(() => this.Name);
            }
        }

        /// <summary>
        /// Gets or sets the event id as defined by the module.
        /// </summary>
        public int ModuleEventId
        {
            get => this.moduleEventId;
            set
            {
                this.moduleEventId = value;
                this.OnPropertyChanged(() => this.ModuleEventId);
            }
        }

        /// <summary>
        /// Gets or sets the description of the event.
        /// </summary>
        public string Description
        {
            get => this.description;
            set
            {
                this.description = value;
                this.OnPropertyChanged(() => this.Description);
            }
        }

        /// <summary>
        /// Gets or sets the number of levels that can be assigned.
        /// </summary>
        public int AssignableLevels
        {
            // AssignableLevels is a count, and EventLevelModel.Level is expected to fall within
            // it. Neither class checks this.
            get => this.assignableLevels;
            set
            {
                this.assignableLevels = value;
                this.OnPropertyChanged(() => this.AssignableLevels);
            }
        }

        /// <summary>
        /// Gets or sets the kind of this event.
        /// </summary>
        public EventKindModel Kind
        {
            get => this.kind;
            set
            {
                this.kind = value;
                this.OnPropertyChanged(() => this.Kind);
            }
        }

        /// <inheritdoc/>
        public override string ToString()
        {
            // Output looks like "12: Name". A null Name leaves only "12: ".
            return $"{this.Id}: {this.Name}";
        }
    }
}
