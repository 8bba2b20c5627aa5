using System.Diagnostics.CodeAnalysis;
using AutoMapper;

namespace Ascom.Unite.Presentation.Facades.Models
{
    /// <summary>
    /// Presents an assigned event.
    /// </summary>
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public class EventLevelModel : NotificationModel
    {
        /// <summary>
        /// Backing fields. AssignmentRoleId is nullable, so a level can exist without any role
        /// assigned.
        /// </summary>
        private int id;
        private int? assignmentRoleId;
        private int assignmentAreaId;
        private int level;
        private bool forAllAssigned;
        private KindAssignedEnum kindAssigned;
        private EventLiteModel @event;

        /// <summary>
        /// Gets or sets the unique id of this instance.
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
        /// Gets or sets the id of the assigned role as understood by the Organizational Model.
        /// </summary>
        public int? AssignmentRoleId
        {
            get => this.assignmentRoleId;
            set
            {
                this.assignmentRoleId = value;
                this.OnPropertyChanged(() => this.AssignmentRoleId);
            }
        }

        /// <summary>
        /// Gets or sets the event level (1, 2, or 3).
        /// </summary>
        public int Level
        {
            // The documented range is 1 to 3, but the setter does not check it, so any int is
            // stored.
            get => this.level;
            set
            {
                this.level = value;
                this.OnPropertyChanged(() => this.Level);
            }
        }

        /// <summary>
        /// Gets or sets information about the event.
        /// </summary>
        public EventLiteModel Event
        {
            get => this.@event;
            set
            {
                this.@event = value;
                this.OnPropertyChanged(() => this.Event);
            }
        }

        /// <summary>
        /// Gets or sets whether the event is assigned for all people (ref: KindAssigned).
        /// </summary>
        public bool ForAllAssigned
        {
            // This flag and KindAssigned are set independently. Nothing here keeps them consistent
            // with each other.
            get => this.forAllAssigned;
            set
            {
                this.forAllAssigned = value;
                this.OnPropertyChanged(() => this.ForAllAssigned);
            }
        }

        /// <summary>
        /// Gets or sets how it is determined who gets the assignment.
        /// </summary>
        public KindAssignedEnum KindAssigned
        {
            get => this.kindAssigned;
            set
            {
                this.kindAssigned = value;
                this.OnPropertyChanged(() => this.KindAssigned);
            }
        }

        /// <summary>
        /// Gets or sets the id of the assigned area as understood by the Organizational Model.
        /// </summary>
        public int AssignmentAreaId
        {
            get => this.assignmentAreaId;
            set
            {
                this.assignmentAreaId = value;
                this.OnPropertyChanged(() => this.AssignmentAreaId);
            }
        }
      
        /// <inheritdoc/>
        public override string ToString()
        {
            // The output has no separator between level and kind; for example, Level 2 with kind X
            // gives "<Name, 2X>". This throws if Event is null.
            return $"<{this.Event.Name}, {this.Level}{this.KindAssigned.ToString()}>";
        }
    }
}
