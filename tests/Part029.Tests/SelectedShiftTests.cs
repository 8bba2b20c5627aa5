using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Ascom.Unite.CriticalAlarm.Presentation.Common.ViewModels;
using Ascom.Unite.CriticalAlarm.Presentation.Events;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.DataContracts.Notification;
using Prism.Events;
using Xunit;

namespace Part029.Tests
{
    public class SelectedShiftTests
    {
        // The staff scheduling view keeps the selected shift the way ManageStaffViewModel does.
        private sealed class Scheduling : WorkShiftViewModelBase
        {
            public Scheduling(IEventAggregator eventAggregator) : base(eventAggregator) { }

            public List<string> Seen { get; } = new List<string>();

            protected override void OnSelectedAssignmentAreaChangedCore(AssignmentAreaModel assignmentArea) { }

            protected override void OnSelectedWorkShiftChangedCore(WorkShiftModel workShift)
            {
                SelectedWorkShift = workShift;
                Seen.Add("shift " + workShift.Id);
            }

            protected override void OnReceivedWorkShiftAssignmentAddedCore(int workShiftAssignmentId) => Seen.Add("added " + workShiftAssignmentId);

            protected override void OnReceivedWorkShiftAssignmentDeletedCore(int workShiftAssignmentId) => Seen.Add("deleted " + workShiftAssignmentId);
        }

        [Fact]
        public void ATeamMembersAssignmentMovedToAnotherShiftReachesTheViewOfTheSelectedShiftOnly()
        {
            var pubSub = new LoopbackPubSub();
            PublishSubscribeFacade.Instance = pubSub;
            // xunit runs the test under its own context, which would post the UI-thread events to
            // another thread; without one they reach the view in the order they are published.
            var runnerContext = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(null);
            var eventAggregator = new EventAggregator();
            SynchronizationContext.SetSynchronizationContext(runnerContext);
            var view = new Scheduling(eventAggregator);

            eventAggregator.GetEvent<WorkShiftSelectedEvent>().Publish(new WorkShiftModel { Id = 1 });
            // Moved from the day shift (1) to the night shift (2): deleted there, added here.
            pubSub.Publish(WorkShiftAssignmentNotification.Deleted(1, 5, 42, Guid.NewGuid()));
            pubSub.Publish(WorkShiftAssignmentNotification.Added(2, 6, 42, Guid.NewGuid()));
            eventAggregator.GetEvent<WorkShiftSelectedEvent>().Publish(new WorkShiftModel { Id = 2 });
            pubSub.Publish(WorkShiftAssignmentNotification.Deleted(1, 7, 43, Guid.NewGuid()));
            pubSub.Publish(WorkShiftAssignmentNotification.Added(2, 8, 43, Guid.NewGuid()));

            Assert.Equal(new[] { "shift 1", "deleted 5", "shift 2", "added 8" }, view.Seen);
        }

    }
}
