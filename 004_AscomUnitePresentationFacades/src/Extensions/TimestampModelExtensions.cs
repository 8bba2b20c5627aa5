/*
 * Stores the given timestamp array reference on any model implementing ITimestampModel.
 */
using Ascom.Unite.Presentation.Facades.Models;

namespace Ascom.Unite.Presentation.Facades.Extensions
{
	public static class TimestampModelExtensions
	{
		public static void Refresh<T>(this T item, byte[] timestamp) where T : ITimestampModel
		{
			item.Timestamp = timestamp;
		}
	}
}
