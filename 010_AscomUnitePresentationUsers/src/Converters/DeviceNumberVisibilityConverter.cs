/*
 * Turns a boolean selection state into a Visibility. The binding's ConverterParameter picks the
 * rule: "Selected" shows the element when the value is true, and "NotSelected" shows it when the
 * value is false.
 */
namespace Ascom.Unite.Presentation.Users.Converters
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;

    /// <summary>
    /// This converter determine wether the element is visile or not.
    /// </summary>
    public class DeviceNumberVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string enumerationType = parameter.ToString();
            // The value's text must parse as a boolean, such as "True" or "false"; other text
            // throws FormatException, and a null value or parameter throws on ToString.
            bool isSelected = bool.Parse(value.ToString());

            // Any parameter other than the two names leaves the element visible whatever the
            // value.
            Visibility visibility = Visibility.Visible;

            if (enumerationType.Equals("Selected"))
            {
                visibility = isSelected ? Visibility.Visible : Visibility.Collapsed;
            }
            else if (enumerationType.Equals("NotSelected"))
            {
                visibility = !isSelected ? Visibility.Visible : Visibility.Collapsed;
            }

            return visibility;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
