/*
 * Checks that in Dynamic mode adding two shifts yields one placeholder before them and two after,
 * that Clear leaves the three placeholders, and that after switching to Fixed the collection holds
 * only the shifts added.
 */
using System;
using System.Linq;
using Ascom.Unite.CriticalAlarm.Presentation.Models;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.UtilityLibrary.Extensions;
using Xunit;

namespace Part037.Tests
{
    public class WorkShiftCollectionTests
    {
        [Fact]
        public void DynamicShiftsSitBetweenThePaddingTheSelectorStepsOverAndFixedShiftsHaveNone()
        {
            var day = new WorkShiftGuiModel { Id = 1, Name = "Day", Start = new DateTime(2026, 12, 13, 7, 0, 0) };
            var night = new WorkShiftGuiModel { Id = 2, Name = "Night", Start = new DateTime(2026, 12, 13, 19, 0, 0) };
            var shifts = new WorkShiftCollection(WorkShiftKind.Dynamic);

            // The selector loads the area's shifts in start order; the date picker and stepping use
            // positions 1 to Count - 3.
            shifts.AddRange(new[] { day, night });
            // Two shifts plus three EmptyWorkShiftModel placeholders: index 0 sits before the
            // shifts, indexes 3 and 4 after.
            Assert.Equal(5, shifts.Count);
            Assert.Same(day, shifts[1]);
            Assert.Same(night, shifts[shifts.Count - 3]);
            Assert.All(new[] { shifts[0], shifts[3], shifts[4] }, item => Assert.IsType<EmptyWorkShiftModel>(item));

            // Clearing for the next load keeps only the padding.
            shifts.Clear();
            Assert.Equal(3, shifts.Count);
            Assert.All(shifts, item => Assert.IsType<EmptyWorkShiftModel>(item));

            // Switching kind on the cleared collection drops the padding, so Fixed starts empty.
            shifts.SetWorkshiftKind(WorkShiftKind.Fixed);
            shifts.AddRange(new[] { day, night });
            Assert.Equal(new[] { day, night }, shifts.ToArray());
        }
    }
}
