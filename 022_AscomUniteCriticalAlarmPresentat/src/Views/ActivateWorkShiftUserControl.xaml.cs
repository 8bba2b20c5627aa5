/*
 * Plays storyboard animations when a work shift's activation state changes. While the state is a
 * changed one, a one-second timer pulses a glow. A change made through the ActivationState
 * dependency property reaches GoToState, which maps each (old, new) pair to a storyboard and
 * starts or stops the timer. If the control is not yet loaded, the pair is parked in from/to and
 * replayed by the Loaded handler. The timer fires on a thread-pool thread and hands each tick to
 * the UI dispatcher. There it alternates the glow and no-glow storyboards, but only while the
 * state is ChangedTeam.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Ascom.Unite.CriticalAlarm.Presentation.Common.Models;

namespace Ascom.Unite.CriticalAlarm.Presentation.PatientAssignment.Views
{
    /// <summary>
    /// A user control for the activation of an assignment
    /// </summary>
    public partial class ActivateWorkShiftUserControl
    {
        /// <summary>
        /// Created with no due time or period, so it stays idle until GoToState calls Change(1000,
        /// 1000) and stops again on Change(Timeout.Infinite, Timeout.Infinite).
        /// </summary>
        private readonly Timer activeChangedGlowTimer;
        /// <summary>
        /// Looked up once in the constructor and reused on every glow tick, together with noGlow.
        /// </summary>
        private readonly Storyboard iGlow;
        private readonly Storyboard noGlow;

        /// <summary>
        /// Holds a transition that arrived before Loaded. Each early change overwrites both fields,
        /// so only the latest pair is replayed. For example, Inactive→Active and then
        /// Active→ChangedTeam before load replay only Active→ChangedTeam.
        /// </summary>
        private WorkshiftActivationState? from;
        private WorkshiftActivationState? to;

        /// <summary>
        /// Initializes a new instance of the <see cref="ActivateWorkShiftUserControl"/> class
        /// </summary>
        public ActivateWorkShiftUserControl()
        {
            this.activeChangedGlowTimer = new Timer(this.ActiveChangedGlowTimerCallback);
            // LayoutRoot exists only after InitializeComponent, so the storyboard lookups must
            // follow it. FindResource throws if a key is missing.
            this.InitializeComponent();
            this.iGlow = (Storyboard)this.LayoutRoot.FindResource("StoryboardGlow");
            this.noGlow = (Storyboard)this.LayoutRoot.FindResource("StoryboardNoGlow");

            this.Loaded += this.ActivateWorkShiftUserControl_Loaded;
        }

        private void ActivateWorkShiftUserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Both fields are set only by OnActivationStateChanged while the control is unloaded,
            // so the pair is always a real change of value.
            if (this.from.HasValue && this.to.HasValue)
            {
                this.GoToState(this.from.Value, this.to.Value);
                // Cleared so that a later Loaded, for example after the control is re-added to the
                // tree, does not replay the same transition.
                this.from = this.to = null;
            }
        }

        #region FromState

        /// <summary>
        /// Workshift activation state
        /// </summary>
        public static readonly DependencyProperty ActivationStateProperty =
            DependencyProperty.Register(
                "ActivationState",
                typeof(WorkshiftActivationState),
                typeof(ActivateWorkShiftUserControl),
                new PropertyMetadata(
                    WorkshiftActivationState.Inactive,
                    OnActivationStateChanged));

        /// <summary>
        /// Gets or sets the activation state of the workshift
        /// </summary>
        public WorkshiftActivationState ActivationState
        {
            get
            {
                return (WorkshiftActivationState)this.GetValue(ActivationStateProperty);
            }

            set
            {
                this.SetValue(ActivationStateProperty, value);
            }
        }

        private static void OnActivationStateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ActivateWorkShiftUserControl control)
            {
                // Transitions before load are deferred rather than animated, and
                // ActivateWorkShiftUserControl_Loaded picks them up.
                if (!control.IsLoaded)
                {
                    control.from = (WorkshiftActivationState)e.OldValue;
                    control.to = (WorkshiftActivationState)e.NewValue;
                    return;
                }

                // Dependency properties do not raise this callback when the value is set to the
                // same value. Same-state pairs such as Active→Active therefore never reach
                // GoToState, where they would throw.
                control.GoToState((WorkshiftActivationState)e.OldValue, (WorkshiftActivationState)e.NewValue);
            }
        }

        /// <summary>
        /// Only the listed transitions animate. An unlisted pair throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private void GoToState(WorkshiftActivationState from, WorkshiftActivationState to)
        {
            switch (from)
            {
                case WorkshiftActivationState.Inactive:
                    switch (to)
                    {
                        case WorkshiftActivationState.Active:
                            ((Storyboard)this.LayoutRoot.FindResource("StoryboardNotActiveToActive"))?.Begin();
                            break;
                        case WorkshiftActivationState.ChangedTeam:
                        case WorkshiftActivationState.ChangedResponsibilities:
                        case WorkshiftActivationState.OngoingCheckIn:
                            ((Storyboard)this.LayoutRoot.FindResource("StoryboardNotActiveToChanged"))?.Begin();
                            // The timer also starts for ChangedResponsibilities and
                            // OngoingCheckIn, but its callback only animates while the state is
                            // ChangedTeam.
                            this.activeChangedGlowTimer.Change(1000, 1000);
                            break;
                        default:
                            throw new ArgumentOutOfRangeException("to");
                    }

                    break;
                case WorkshiftActivationState.Active:
                    switch (to)
                    {
                        case WorkshiftActivationState.Inactive:
                            ((Storyboard)this.LayoutRoot.FindResource("StoryboardActiveToNotActive"))?.Begin();
                            break;
                        case WorkshiftActivationState.ChangedTeam:
                        case WorkshiftActivationState.ChangedResponsibilities:
                        case WorkshiftActivationState.OngoingCheckIn:
                            ((Storyboard)this.LayoutRoot.FindResource("StoryboardActiveToChanged"))?.Begin();
                            this.activeChangedGlowTimer.Change(1000, 1000);
                            break;
                        default:
                            throw new ArgumentOutOfRangeException("to");
                    }

                    break;
                case WorkshiftActivationState.ChangedTeam:
                    // Stops the glow before the inner switch. So even ChangedTeam to another
                    // changed state, which plays no storyboard, still ends the pulsing.
                    this.activeChangedGlowTimer.Change(Timeout.Infinite, Timeout.Infinite);
                    switch (to)
                    {
                        case WorkshiftActivationState.Active:
                            ((Storyboard)this.LayoutRoot.FindResource("StoryboardChangedToActive"))?.Begin();
                            break;
                        case WorkshiftActivationState.Inactive:
                            ((Storyboard)this.LayoutRoot.FindResource("StoryboardChangedToNotActive"))?.Begin();
                            break;
                        case WorkshiftActivationState.ChangedTeam:
                        case WorkshiftActivationState.ChangedResponsibilities:
                        case WorkshiftActivationState.OngoingCheckIn:
                            // not supported
                            break;
                        default:
                            throw new ArgumentOutOfRangeException("to");
                    }

                    break;
                case WorkshiftActivationState.ChangedResponsibilities:
                case WorkshiftActivationState.OngoingCheckIn:
                    // Unlike ChangedTeam, these two states stop the timer only on a move to Active
                    // or Inactive. A move between changed states leaves it running.
                    switch (to)
                    {
                        case WorkshiftActivationState.Active:
                            this.activeChangedGlowTimer.Change(Timeout.Infinite, Timeout.Infinite);
                            ((Storyboard)this.LayoutRoot.FindResource("StoryboardChangedToActive"))?.Begin();
                            break;
                        case WorkshiftActivationState.Inactive:
                            this.activeChangedGlowTimer.Change(Timeout.Infinite, Timeout.Infinite);
                            ((Storyboard)this.LayoutRoot.FindResource("StoryboardChangedToNotActive"))?.Begin();
                            break;
                        case WorkshiftActivationState.ChangedTeam:
                        case WorkshiftActivationState.ChangedResponsibilities:
                        case WorkshiftActivationState.OngoingCheckIn:
                            // not supported
                            break;
                        default:
                            throw new ArgumentOutOfRangeException("to");
                    }

                    break;
                default:
                    // Reached only by an enum value with no case above.
                    throw new ArgumentOutOfRangeException("from");
            }
        }

        private void ActiveChangedGlowTimerCallback(object state)
        {
            // Runs on a thread-pool thread, so the work is queued to the UI dispatcher, where
            // GetValue and storyboard calls are allowed. If Application.Current is null, the tick
            // does nothing.
            Application.Current?.Dispatcher?.BeginInvoke(
                new Action(
                    () =>
                    {
                        // Read again at each tick, so after a move to ChangedResponsibilities or
                        // OngoingCheckIn the running timer keeps firing without animating.
                        if (this.ActivationState == WorkshiftActivationState.ChangedTeam)
                        {
                            // The current opacity of glowEllipse decides the storyboard: below 0.5
                            // starts the glow, otherwise the no-glow one. Successive ticks switch
                            // between them this way.
                            if (this.glowEllipse.Opacity < 0.5)
                            {
                                this.iGlow?.Begin();
                            }
                            else
                            {
                                this.noGlow?.Begin();
                            }
                        }
                    }));
        }
        #endregion
    }
}
