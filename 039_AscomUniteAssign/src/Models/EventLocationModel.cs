namespace Ascom.Unite.Assign.Models
{
    using Ascom.Unite.Presentation.Facades.Models;

    /// <summary>
    /// Holder for connection between event and location.
    /// </summary>
    public class EventLocationModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EventLocationModel" /> class.
        /// </summary>
        /// <param name="event">The event.</param>
        /// <param name="location">The location.</param>
        public EventLocationModel(EventLiteWithLocationLiteModel @event, LocationModel location)
        {
            // Both values are stored without a null check; ToString reads Name on each of them, so
            // a null here only fails when the model is printed.
            this.Event = @event;
            this.Location = location;
        }

        /// <summary>
        /// Gets event.
        /// </summary>
        public EventLiteWithLocationLiteModel Event
        {
            get;
        }

        /// <summary>
        /// Gets location.
        /// </summary>
        public LocationModel Location
        {
            get;
        }

        /// <summary>
        /// {@inheritDoc}
        /// </summary>
        public override string ToString() => this.Event.Name + ", " + this.Location.Name;
    }
}
