/*
 * Supplies the fixed time-to-live choices: minute steps from one to five, then 10, 15, 30 and 60,
 * and last a zero entry that means forever.
 */
using System;
using System.Collections.Generic;

namespace Ascom.Unite.Presentation.SystemSetup.ViewModels.AlertTemplate
{
    public static class TimeToLiveFactory
    {
        public static IReadOnlyCollection<TimeToLiveViewModel> GetTimeToLiveOptions()
        {
            // A new list and new items are created on each call. Items compare by duration, so a
            // stored duration converted with ToTimeToLive matches one of these entries.
            var timeToLives = new List<TimeToLiveViewModel>
            {
                new TimeToLiveViewModel(TimeSpan.FromMinutes(1)),
                new TimeToLiveViewModel(TimeSpan.FromMinutes(2)),
                new TimeToLiveViewModel(TimeSpan.FromMinutes(3)),
                new TimeToLiveViewModel(TimeSpan.FromMinutes(4)),
                new TimeToLiveViewModel(TimeSpan.FromMinutes(5)),
                new TimeToLiveViewModel(TimeSpan.FromMinutes(10)),
                new TimeToLiveViewModel(TimeSpan.FromMinutes(15)),
                new TimeToLiveViewModel(TimeSpan.FromMinutes(30)),
                new TimeToLiveViewModel(TimeSpan.FromMinutes(60)),
                new TimeToLiveViewModel(TimeSpan.FromMinutes(0))
            };

            return timeToLives;
        }
    }
}
