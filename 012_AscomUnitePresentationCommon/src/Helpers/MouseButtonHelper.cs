/*
 * Detects double clicks across separate calls by keeping the previous click's time, position and
 * sender in static fields shared by every caller. Both public methods stamp the click time and
 * pass a timing test to one shared routine. That routine compares the sender and the distance,
 * then either records the click as a new first click or clears the stored click.
 */
namespace Ascom.Unite.Presentation.Common.Helpers
{
	using System;
	using System.Windows;
	using System.Windows.Input;

	public static class MouseButtonHelper
	{
		private const long DoubleClickSpeed = 500;
		private const double MaxMoveDistance = 10;

		private static long lastClickTicks;
		private static Point lastPosition;
		private static WeakReference lastSender;

		public static bool IsDoubleClick(object sender, MouseButtonEventArgs e)
		{
			var clickTicks = DateTime.Now.Ticks;

			return IsDoubleClick(sender, e, clickTicks, () => GetElapsedTime(clickTicks) <= DoubleClickSpeed);
		}

		public static bool IsSlowDoubleClick(object sender, MouseButtonEventArgs e)
		{
			var clickTicks = DateTime.Now.Ticks;

			return IsDoubleClick(sender, e, clickTicks, () => GetElapsedTime(clickTicks) >= DoubleClickSpeed);
		}

		private static long GetElapsedTime(long currentTick)
		{
			// Ticks are 100 ns each, so dividing by 10000 gives milliseconds.
			return (currentTick - lastClickTicks) / 10000;
		}

		private static bool IsDoubleClick(object sender, MouseEventArgs e, long clickTicks, Func<bool> clickFunction)
		{
			var currentPosition = e.GetPosition(null);
			var timeThreshold = clickFunction();

			var sameSender = lastSender != null && sender.Equals(lastSender.Target);

			// A match clears the state so a third quick click starts a new pair, e.g. two clicks
			// 300 ms and 4 units apart on one element return true.
			if (sameSender && timeThreshold && currentPosition.Distance(lastPosition) <= MaxMoveDistance)
			{
				lastClickTicks = 0;
				lastSender = null;

				return true;
			}
			else if (sameSender && !timeThreshold && currentPosition.Distance(lastPosition) <= MaxMoveDistance)
			{
				lastClickTicks = 0;
				lastSender = null;
			}
			else
			{
				lastClickTicks = clickTicks;
				lastPosition = currentPosition;
				lastSender = new WeakReference(sender);
			}

			return false;
		}

		private static double Distance(this Point pointA, Point pointB)
		{
			var xDiff = pointA.X - pointB.X;
			var yDiff = pointA.Y - pointB.Y;

			return Math.Sqrt(xDiff * xDiff + yDiff * yDiff);
		}
	}
}
