/*
 * Two independent debounced channels, one for the shift selector and one for assignments and
 * locations, each made of a reason field and a one-second DispatcherTimer on the dispatcher of the
 * constructing thread. A NeedsRefresh call queues work onto that dispatcher, which stores the
 * reason and restarts the timer. When the timer fires, it stops itself and raises the matching
 * event with the latest stored reason.
 */
using System;
using System.Windows.Threading;

namespace Ascom.Unite.Assign.ApplicationParts.Main
{
    /// <summary>
    /// Collects the change notifications of the main view, which may come from any thread, and
    /// raises one refresh per area on the UI thread once the changes have settled for a moment.
    /// </summary>
    public class MainViewRefreshManager
    {
        private static readonly TimeSpan SettleTime = TimeSpan.FromSeconds(1);

        /// <summary>
        /// Captured at construction, so the manager must be created on the UI thread, whose
        /// dispatcher runs the timers and the queued calls.
        /// </summary>
        private readonly Dispatcher dispatcher = Dispatcher.CurrentDispatcher;
        private readonly DispatcherTimer shiftSelectorTimer;
        private readonly DispatcherTimer assignmentsAndLocationsTimer;
        private RefreshReason shiftSelectorReason;
        private RefreshReason assignmentsAndLocationsReason;

        public MainViewRefreshManager()
        {
            shiftSelectorTimer = new DispatcherTimer(SettleTime, DispatcherPriority.Normal, (sender, e) =>
            {
                shiftSelectorTimer.Stop();
                ShiftSelectorRefresh?.Invoke(this, shiftSelectorReason);
            }, dispatcher);
            // A DispatcherTimer built with a callback starts at once; this stop keeps it idle
            // until the first request.
            shiftSelectorTimer.Stop();
            assignmentsAndLocationsTimer = new DispatcherTimer(SettleTime, DispatcherPriority.Normal, (sender, e) =>
            {
                assignmentsAndLocationsTimer.Stop();
                AssignmentsAndLocationsRefresh?.Invoke(this, assignmentsAndLocationsReason);
            }, dispatcher);
            assignmentsAndLocationsTimer.Stop();
        }

        public event EventHandler<RefreshReason> ShiftSelectorRefresh;

        public event EventHandler<RefreshReason> AssignmentsAndLocationsRefresh;

        public void ShiftSelectorNeedsRefresh(RefreshReason reason)
        {
            dispatcher.BeginInvoke(new Action(() =>
            {
                shiftSelectorReason = reason;
                // Restarting resets the countdown: calls at 0.0 s, 0.5 s and 0.9 s raise a single
                // refresh at 1.9 s, carrying the last reason.
                shiftSelectorTimer.Stop();
                shiftSelectorTimer.Start();
            }));
        }

        public void AssignmentsAndLocationsNeedsRefresh(RefreshReason reason)
        {
            dispatcher.BeginInvoke(new Action(() =>
            {
                assignmentsAndLocationsReason = reason;
                assignmentsAndLocationsTimer.Stop();
                assignmentsAndLocationsTimer.Start();
            }));
        }

        /// <summary>
        /// Drops the pending refreshes.
        /// </summary>
        public void Reset()
        {
            shiftSelectorTimer.Stop();
            assignmentsAndLocationsTimer.Stop();
        }
    }
}
