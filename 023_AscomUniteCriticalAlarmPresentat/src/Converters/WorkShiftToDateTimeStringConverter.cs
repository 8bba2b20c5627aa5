/*
 * Turns a work shift into a label for the day it starts on, for one-way bindings. The label is a
 * localized Today, Tomorrow or Yesterday, or else the short date in the binding's culture.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Ascom.Unite.CriticalAlarm.Presentation.Common.Resources;
using Ascom.Unite.CriticalAlarm.Presentation.Models;

namespace Ascom.Unite.CriticalAlarm.Presentation.Common.Converters
{
    /// <summary>
    /// Names the day a work shift starts on: Today, Tomorrow, Yesterday, else the short date.
    /// </summary>
    public class WorkShiftToDateTimeStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null, or any value that is not a WorkShiftGuiModel, shows as an empty string.
            if (!(value is WorkShiftGuiModel workShift))
            {
                return string.Empty;
            }

            // Both sides are dates at midnight, so the time of day drops out. A shift starting at
            // 23:30 on the day after today gives exactly 1 day, which is Tomorrow. One starting
            // the day before today gives -1, which is Yesterday.
            var days = (workShift.Start.Date - DateTime.Today).Days;
            switch (days)
            {
                case 0:
                    return LocalizationResource.WorkShiftToDateTimeStringConverter_Today;
                case 1:
                    return LocalizationResource.WorkShiftToDateTimeStringConverter_Tomorrow;
                case -1:
                    return LocalizationResource.WorkShiftToDateTimeStringConverter_Yesterday;
                default:
                    // "d" is the short date pattern. The current culture is used when the binding
                    // passes none.
                    return workShift.Start.ToString("d", culture ?? CultureInfo.CurrentCulture);
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The label cannot be turned back into a shift, so the converter only works one way.
            throw new NotSupportedException();
        }
    }
}
