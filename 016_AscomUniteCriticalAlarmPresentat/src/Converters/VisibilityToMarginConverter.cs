/*
 * Converts a Visibility into a Thickness and widens the right margin when the element is not
 * visible. The margins come from a comma-separated string parameter, or from fixed defaults when
 * there is no string parameter.
 */
namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Converters
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;

    public class VisibilityToMarginConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || value.GetType() != typeof(Visibility))
            {
                return new Thickness(0);
            }

            var visibility = (Visibility)value;
            // A non-string or missing parameter falls back to defaults, where the right margin
            // grows from 9 to 25.
            if (parameter == null || parameter.GetType() != typeof(string))
            {
                return visibility == Visibility.Visible ? new Thickness(0, -7, 9, 0) : new Thickness(0, -7, 25, 0);
            }

            // Expects left,top,right,bottom,extra. A count other than five, or any part that
            // int.TryParse rejects, returns a zero Thickness.
            var param = ((string)parameter).Split(',');
            if (param.Length != 5)
            {
                return new Thickness(0);
            }

            int i = 0;
            var margins = new int[5];
            foreach (var p in param)
            {
                if (!int.TryParse(p, out margins[i++]))
                {
                    return new Thickness(0);
                }
            }

            // For example, "0,-7,9,0,16" gives (0,-7,9,0) when Visible and (0,-7,25,0) otherwise.
            return visibility == Visibility.Visible ? new Thickness(margins[0], margins[1], margins[2], margins[3]) : new Thickness(margins[0], margins[1], margins[2] + margins[4], margins[3]);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
