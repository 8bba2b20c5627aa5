using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Ascom.Unite.CriticalAlarm.Presentation.Models;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;
using Xunit;

namespace Part022.Tests
{
    // The assignment view model needs WPF (CollectionViewSource), which Mono lacks. A staff member dropped
    // on its unit's alarm chain, or removed from it, ends in the unit model it owns (PatientAssignmentViewModel.Unit):
    // IAssignmentTarget.Assign / Remove, which save through the user assignment facade.
    public class AssignmentTests
    {
        private class RecordingFacade : UserAssignmentFacadeWeb
        {
            public override int ServerPort => 0;

            public readonly List<List<UserAssignmentLiteModel>> Saved = new List<List<UserAssignmentLiteModel>>();

            public override Task<SetUserAssignmentsResultModel> SetUserAssignments(WorkShiftModel workShift, IEnumerable<UserAssignmentLiteModel> userAssignments, IEnumerable<int> locationIds, Func<Exception, bool> error = null)
            {
                Saved.Add(userAssignments.ToList());
                // The server has not answered yet: the continuation refreshes alarm chains, which need WPF.
                return new TaskCompletionSource<SetUserAssignmentsResultModel>().Task;
            }
        }

        [Fact]
        public void AssigningStaffSavesTheAssignmentAndRemovingItSavesItGone()
        {
            SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());
            var facade = new RecordingFacade();
            UserAssignmentFacade.Instance = facade;
            var shift = new Shift();
            shift.Load();
            IAssignmentTarget unit = shift.Unit;

            unit.Assign(shift.Ann, 0);
            try
            {
                unit.Remove(0);
            }
            catch (Exception e) when (e.ToString().Contains("PresentationCore"))
            {
                // After sending the save, Remove redraws the alarm chains at once; their models hold WPF types.
            }

            Assert.Equal(2, facade.Saved.Count);
            Assert.Equal(new[] { 101, 102 }, facade.Saved[0].Select(a => a.EventId).OrderBy(id => id));
            Assert.All(facade.Saved[0], a => Assert.Equal((1001, 0, 7, false), (a.UserId, a.Level, a.WorkShiftId, a.IsOverride)));
            Assert.Empty(facade.Saved[1]);
            UserAssignmentFacade.Instance = null;
        }
    }
}
