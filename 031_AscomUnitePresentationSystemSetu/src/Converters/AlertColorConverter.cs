namespace Ascom.Unite.Presentation.SystemSetup.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Data;
    using System.Windows.Media;
    using Ascom.Unite.Presentation.Facades.Models;

    /// <summary>
    /// Converts an alert colour to the brush of the same name; no colour gives a transparent brush.
    /// </summary>
    public class AlertColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var known = value is AlertColorEnum color ? typeof(Colors).GetProperty(color.ToString()) : null;
            return known == null ? Brushes.Transparent : new SolidColorBrush((Color)known.GetValue(null));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
