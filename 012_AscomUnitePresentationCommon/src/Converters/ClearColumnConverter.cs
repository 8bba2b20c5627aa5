/*
 * Binding converter that blanks out whatever it is bound to: Convert ignores the value, target
 * type, parameter and culture and always returns an empty string.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Ascom.Unite.Presentation.Common.Converters;

public class ClearColumnConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        return string.Empty;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}
