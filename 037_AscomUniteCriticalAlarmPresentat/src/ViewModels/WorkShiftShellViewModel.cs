using System.Configuration;
using System.Windows;
using Ascom.Unite.CriticalAlarm.Presentation.Events;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;

namespace Ascom.Unite.CriticalAlarm.Presentation.WorkShift.ViewModels
{
    /// <summary>
    ///     The work shift shell view model.
    /// </summary>
    public class WorkShiftShellViewModel : BindableBase, INavigationAware
    {
        private readonly IEventAggregator eventAggregator;

        /// <summary>
        ///     The is busy.
        /// </summary>
        private bool isBusy;

        /// <summary>
        ///     Initializes a new instance of the <see cref="WorkShiftShellViewModel" /> class.
        /// </summary>
        /// <param name="eventAggregator">
        ///     The event aggregator.
        /// </param>
        public WorkShiftShellViewModel(IEventAggregator eventAggregator)
        {
            this.eventAggregator = eventAggregator;
            // The aggregator's own default for this overload is a weak reference, so this
            // subscription alone does not keep the view model alive.
            eventAggregator.GetEvent<IsBusyEvent>().Subscribe(OnIsBusyChanged);
        }

        /// <summary>
        ///     Gets or sets a value indicating whether the view is busy.
        /// </summary>
        public bool IsBusy
        {
            get
            {
                return isBusy;
            }

            set
            {
                if (isBusy != value)
                {
                    isBusy = value;
                    // Raised only on a real change, so a repeated busy event causes no extra
                    // binding update.
                    OnPropertyChanged(() => IsBusy);
                }
            }
        }

        /// <summary>
        /// The on busy.
        /// </summary>
        /// <param name="busy">
        /// The busy flag.
        /// </param>
        public void OnIsBusyChanged(bool busy)
        {
            IsBusy = busy;
        }

        /// <summary>
        ///     The is target of navigation.
        /// </summary>
        /// <param name="navigationContext">
        ///     The navigation context.
        /// </param>
        /// <returns>
        ///     The <see cref="bool" />.
        /// </returns>
        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            // Always true, so navigation back to this screen reuses this instance and keeps its
            // busy state and subscription.
            return true;
        }

        /// <summary>
        ///     Gets Visibility for other settings.
        /// </summary>
        public Visibility OtherSettingsVisible
        {
            // Collapsed, not Hidden, so the section takes no layout space when the service runs in
            // the same process.
            get { return InProcess() ? Visibility.Collapsed : Visibility.Visible; }
        }

        /// <summary>
        ///     Gets Visibility for shifts.
        /// </summary>
        public Visibility ShiftsVisible
        {
            get { return InProcess() ? Visibility.Collapsed : Visibility.Visible; }
        }

        private bool InProcess()
        {
            // Reads the setting on every call and nothing caches it, so a changed value shows up
            // on the next read. bool.Parse accepts only "true" or "false" in any case, with
            // surrounding spaces allowed. A missing key gives null and throws
            // ArgumentNullException, and any other text throws FormatException.
            return bool.Parse(ConfigurationManager.AppSettings["UseInProcessService"]);
        }

        /// <summary>
        ///     The on navigated from.
        /// </summary>
        /// <param name="navigationContext">
        ///     The navigation context.
        /// </param>
        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
            // False marks leaving the screen and true marks entering it.
            eventAggregator.GetEvent<CriticalAlarmNavigatedToOrFromEvent>().Publish(false);
        }

        /// <summary>
        /// Triggers when navigated to page
        /// </summary>
        /// <param name="navigationContext">Navigation context</param>
        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            eventAggregator.GetEvent<CriticalAlarmNavigatedToOrFromEvent>().Publish(true);
        }
    }
}
