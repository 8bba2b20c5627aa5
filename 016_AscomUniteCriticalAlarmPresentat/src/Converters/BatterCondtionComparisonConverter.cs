/*
 * A value converter that splits a camel-case name into words for display; it converts one way
 * only.
 */
namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Converters
{
    using System;
    using System.Globalization;
    using System.Text.RegularExpressions;
    using System.Windows.Data;

    /// <summary>
    /// Shows a battery condition comparison type as words: "StringEquals" as "String Equals".
    /// </summary>
    public class BatterCondtionComparisonConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Inserts a space at each point where a lowercase letter is followed by an uppercase
            // one, so "IPAddressMatch" becomes "IPAddress Match"; null stays null.
            return value == null ? null : Regex.Replace(value.ToString(), "(?<=[a-z])(?=[A-Z])", " ");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
