/*
 * Times one synchronous run of a delegate and returns the elapsed time in milliseconds as a
 * double.
 */
using System;
using System.Diagnostics;

namespace Ascom.Unite.UtilityLibrary.DotNet
{
    public static class StopWatch
    {
        public static double MeasureTime(Action action)
        {
            return MeasureTime("Total calculation time:", action);
        }

        public static double MeasureTime(string description, Action action)
        {
            var stopWatch = new Stopwatch();
            stopWatch.Start();

            // If the action throws, the exception propagates and no time is returned.
            action();

            stopWatch.Stop();
            return stopWatch.Elapsed.TotalMilliseconds;
        }
    }
}
