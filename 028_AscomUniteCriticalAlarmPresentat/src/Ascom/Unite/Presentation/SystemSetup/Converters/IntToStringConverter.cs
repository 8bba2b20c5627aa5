/*
 * Converts between int values and text for WPF bindings, showing only positive integers and
 * turning text back into an int.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Ascom.Unite.Presentation.SystemSetup.Converters
{
    public class IntToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is null || value.GetType() != typeof(int))
            {
                return string.Empty;
            }
            // Zero and negatives display blank, so 0 or -5 give an empty field.
            if ((int)value <= 0)
            {
                return string.Empty;
            }
            return value.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is null || value.GetType() != typeof(string))
            {
                return 0;
            }
            // When parsing fails, i stays 0, so "abc" or an empty string returns 0, which Convert
            // then shows blank.
            int.TryParse((string)value, NumberStyles.Integer, CultureInfo.CurrentCulture, out var i);
            return i;
        }
    }
}
