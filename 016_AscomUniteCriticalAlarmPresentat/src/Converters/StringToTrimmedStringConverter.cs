/*
 * Converts a bound value to its trimmed string for one-way display. ConvertBack throws, so the
 * converter cannot serve two-way bindings.
 */
namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    public class StringToTrimmedStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only an exact string passes this check; null or any other type yields an empty
            // string.
            if (value == null || value.GetType() != typeof(string))
            {
                return string.Empty;
            }

            return ((string)value).Trim();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
