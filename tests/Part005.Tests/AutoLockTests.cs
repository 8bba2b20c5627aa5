/*
 * Checks AutoLockViewModel.GetTimeUntilLock, which takes the set minutes and the idle time and
 * returns the time left before locking.
 */
using System;
using Ascom.Unite.Presentation.ViewModels;
using Xunit;

namespace Part005.Tests
{
    /// <summary>
    /// The timing rule AutoLockControl applies on every tick.
    /// </summary>
    public class AutoLockTests
    {
        [Fact]
        public void LocksOnceTheIdleTimeReachesTheSetMinutesAndNotBefore()
        {
            Assert.True(AutoLockViewModel.GetTimeUntilLock(5, TimeSpan.FromSeconds(299)) > TimeSpan.Zero);
            Assert.True(AutoLockViewModel.GetTimeUntilLock(5, TimeSpan.FromMinutes(5)) <= TimeSpan.Zero);
            // With 5 minutes set, 290 seconds idle leaves 300 − 290 = 10 seconds.
            Assert.Equal(TimeSpan.FromSeconds(10), AutoLockViewModel.GetTimeUntilLock(5, TimeSpan.FromSeconds(290)));
        }

        [Fact]
        public void ZeroMinutesNeverLocks()
        {
            // Zero minutes gives null rather than a span, even after a whole day idle.
            Assert.Null(AutoLockViewModel.GetTimeUntilLock(0, TimeSpan.FromDays(1)));
        }
    }
}
