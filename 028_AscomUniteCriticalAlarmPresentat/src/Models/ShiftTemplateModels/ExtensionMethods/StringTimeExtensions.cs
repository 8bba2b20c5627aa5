/*
 * Parses a string as a time of day in the given format with the invariant culture, returning null
 * instead of throwing.
 */
using System;
using System.Globalization;

namespace Ascom.Unite.CriticalAlarm.Presentation.WorkShift.Models.ShiftTemplateModels.ExtensionMethods
{
    internal static class StringTimeExtensions
    {
        internal static TimeSpan? ToTimeSpan(this string str, string format = "hh\\:mm")
        {
            return TimeSpan.TryParseExact(str, format, CultureInfo.InvariantCulture, out TimeSpan result) ? (TimeSpan?)result : null;
        }
    }
}
