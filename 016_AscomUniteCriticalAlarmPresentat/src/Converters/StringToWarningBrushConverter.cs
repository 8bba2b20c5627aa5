/*
 * Picks a brush from whether a bound string is empty. It works in one-way bindings only, because
 * ConvertBack throws.
 */
namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Data;
    using System.Windows.Media;

    public class StringToWarningBrushConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || value.GetType() != typeof(string))
            {
                return new SolidColorBrush(Colors.Gray);
            }

            // A non-empty string, including one of only spaces, gives gray; only an empty string
            // gets the fixed custom color. A new brush is created on each call.
            return ((string)value).Length > 0 ? new SolidColorBrush(Colors.Gray) : new SolidColorBrush(Color.FromArgb(255, 239, 187, 60));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
