namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels.Rule
{
    using Ascom.Unite.Presentation.Facades.Models.Rules;

    using Prism.Events;

    /// <summary>
    /// The RouteViewModel class.
    /// Extend the functionality of the RouteModel class.
    /// </summary>
    public class RouteViewModel : RouteModel
    {
        private IEventAggregator eventAggregator;

        /// <summary>
        /// Initializes a new instance of the <see cref="RouteViewModel"/> class.
        /// </summary>
        /// <param name="eventAggregator">
        /// The event aggregator.
        /// </param>
        public RouteViewModel(IEventAggregator eventAggregator)
        {
            // Stored but not used by any code in this class.
            this.eventAggregator = eventAggregator;
        }
    }
}
