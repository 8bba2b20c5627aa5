/*
 * Gives shift-based view models one place to hear about the chosen assignment area and shift,
 * shift activation and active shift changes. It subscribes to these through Prism's event
 * aggregator. It also hears the server's publish/subscribe notifications about shifts and shift
 * assignments. Every input is forwarded to a protected Core hook. Derived classes must implement
 * the area and shift selection hooks, and may override the empty notification hooks. Server
 * notifications are forwarded only when their shift id matches SelectedWorkShift, so a derived
 * class has to keep that property set.
 */
namespace Ascom.Unite.CriticalAlarm.Presentation.Common.ViewModels
{
    using System.Collections.Generic;
    using System.Linq;
    using Ascom.Unite.CriticalAlarm.Presentation.Events;
    using Ascom.Unite.Presentation.Facades;
    using Ascom.Unite.Presentation.Facades.Models;
    using Ascom.Unite.Services.DataContracts.Notification;
    using Prism.Events;
    using Prism.Mvvm;

    /// <summary>
    /// Base of the views that work on the shift chosen in the shift selector (staff scheduling,
    /// patient assignment): it follows the selected assignment area and shift, their activation and
    /// the server's changes to the selected shift, and hands each to the matching Core hook.
    /// </summary>
    public abstract class WorkShiftViewModelBase : BindableBase
    {
        /// <summary>
        /// Backing field for SelectedWorkShift. It is read by the filter that drops notifications
        /// for other shifts.
        /// </summary>
        private WorkShiftModel selectedWorkShift;

        /// <summary>
        /// All subscriptions are made here, so the hooks can be called as soon as the constructor
        /// returns.
        /// </summary>
        protected WorkShiftViewModelBase(IEventAggregator eventAggregator)
        {
            EventAggregator = eventAggregator;

            // A user is restricted to its own assignments unless a service claim value begins
            // with "AssignEveryOne", as in the assign application.
            var claims = ClaimsIdentitySessionManager.Current;
            LoggedInUserId = claims.UserId;
            // When the session identity carries no ClaimsIdentity, the Any check falls back to
            // false, which makes the user restricted.
            UserCanOnlyHandleItself = !(claims.User.ClaimsIdentity?.Claims.Any(item => item.Type == "urn:claim:unite/service" && item.Value.StartsWith("AssignEveryOne")) ?? false);

            // ThreadOption.UIThread makes Prism run these handlers on the UI thread, so the Core
            // hooks may touch bound collections.
            eventAggregator.GetEvent<AssignmentAreaSelectedEvent>().Subscribe(OnSelectedAssignmentAreaChanged, ThreadOption.UIThread);
            eventAggregator.GetEvent<WorkShiftSelectedEvent>().Subscribe(OnSelectedWorkShiftChanged, ThreadOption.UIThread);
            eventAggregator.GetEvent<WorkShiftActivatedEvent>().Subscribe(OnWorkShiftActivatedCore, ThreadOption.UIThread);
            eventAggregator.GetEvent<ActiveWorkshiftChangedEvent>().Subscribe(OnActiveWorkShiftChangedCore, ThreadOption.UIThread);

            // Server notifications are handled only for the selected shift.
            PublishSubscribeFacade.Instance.Subscribe(WorkShiftNotification.ChangedTopic, data =>
            {
                // Before any shift is selected, IsSelectedWorkShift is false and the notification
                // is dropped.
                if (IsSelectedWorkShift(WorkShiftNotification.Parse(data).WorkShiftId))
                {
                    OnWorkShiftChangedCore(SelectedWorkShift);
                }
            });
            PublishSubscribeFacade.Instance.Subscribe(WorkShiftAssignmentNotification.AddedTopic, data =>
            {
                var notification = WorkShiftAssignmentNotification.Parse(data);
                // An added or deleted notification without an assignment id is ignored, because
                // its hook needs a single id.
                if (IsSelectedWorkShift(notification.WorkShiftId) && notification.WorkShiftAssignmentId.HasValue)
                {
                    OnReceivedWorkShiftAssignmentAddedCore(notification.WorkShiftAssignmentId.Value);
                }
            });
            PublishSubscribeFacade.Instance.Subscribe(WorkShiftAssignmentNotification.UpdatedTopic, data =>
            {
                var notification = WorkShiftAssignmentNotification.Parse(data);
                if (IsSelectedWorkShift(notification.WorkShiftId))
                {
                    // An update can name several assignments, so the whole id list is passed on.
                    OnReceivedWorkShiftAssignmentsUpdatedCore(notification.AssignmentIds);
                }
            });
            PublishSubscribeFacade.Instance.Subscribe(WorkShiftAssignmentNotification.DeletedTopic, data =>
            {
                var notification = WorkShiftAssignmentNotification.Parse(data);
                if (IsSelectedWorkShift(notification.WorkShiftId) && notification.WorkShiftAssignmentId.HasValue)
                {
                    OnReceivedWorkShiftAssignmentDeletedCore(notification.WorkShiftAssignmentId.Value);
                }
            });
        }

        public IEventAggregator EventAggregator { get; }

        public WorkShiftModel SelectedWorkShift
        {
            get => selectedWorkShift;
            // SetProperty raises PropertyChanged only when the value changes. This class never
            // assigns the property from WorkShiftSelectedEvent; OnSelectedWorkShiftChanged only
            // forwards the shift.
            set => SetProperty(ref selectedWorkShift, value);
        }

        public bool UserCanOnlyHandleItself { get; }

        public int LoggedInUserId { get; }

        /// <summary>
        /// Also subscribed to AssignmentAreaSelectedEvent, so a direct call and the event take the
        /// same path.
        /// </summary>
        public void OnSelectedAssignmentAreaChanged(AssignmentAreaModel assignmentArea)
        {
            OnSelectedAssignmentAreaChangedCore(assignmentArea);
        }

        public void OnSelectedWorkShiftChanged(WorkShiftModel workShift)
        {
            OnSelectedWorkShiftChangedCore(workShift);
        }

        protected abstract void OnSelectedAssignmentAreaChangedCore(AssignmentAreaModel assignmentArea);

        protected abstract void OnSelectedWorkShiftChangedCore(WorkShiftModel workShift);

        /// <summary>
        /// The notification hooks do nothing by default, so a derived class overrides only those it
        /// needs.
        /// </summary>
        protected virtual void OnWorkShiftActivatedCore(WorkShiftModel workShift)
        {
        }

        protected virtual void OnActiveWorkShiftChangedCore(WorkShiftModel workShift)
        {
        }

        protected virtual void OnWorkShiftChangedCore(WorkShiftModel workShift)
        {
        }

        protected virtual void OnReceivedWorkShiftAssignmentAddedCore(int workShiftAssignmentId)
        {
        }

        protected virtual void OnReceivedWorkShiftAssignmentsUpdatedCore(IEnumerable<int> workShiftAssignmentIds)
        {
        }

        protected virtual void OnReceivedWorkShiftAssignmentDeletedCore(int workShiftAssignmentId)
        {
        }

        /// <summary>
        /// Matches on Id alone. A selected shift with Id 42 accepts every notification carrying
        /// shift id 42, even when the model instance differs.
        /// </summary>
        private bool IsSelectedWorkShift(int workShiftId) => SelectedWorkShift != null && SelectedWorkShift.Id == workShiftId;
    }
}
