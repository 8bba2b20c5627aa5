/*
 * Joins a collection into one line of text. Non-null items are formatted with the binding culture,
 * and the ConverterParameter is used as the separator. A value that is not enumerable is returned
 * as its own text.
 */
namespace Ascom.Unite.Presentation.Users.Converters
{
    using System;
    using System.Collections;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Data;
    using System.Text;

    public class ListConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // With no separator given, items are joined with a comma and a space.
            if (parameter == null)
            {
                parameter = ", ";
            }

            if (value is IEnumerable sourceList)
            {
                var stringBuilder = new StringBuilder();

                // Null items are skipped, so they add neither text nor a separator; a string value
                // is itself enumerable and is split into its characters.
                foreach (var item in sourceList.Cast<object>().Where(item => item != null))
                {
                    stringBuilder.Append(System.Convert.ToString(item, culture));
                    stringBuilder.Append(parameter);
                }

                // An empty list, or one holding only nulls, returns an empty string.
                if (stringBuilder.Length > 0)
                {
                    // Trims the trailing separator: for 1 and 2 the builder holds "1, 2, " (6
                    // characters), and removing 2 leaves "1, 2".
                    return stringBuilder.ToString().Substring(0, stringBuilder.Length - parameter.ToString().Length);
                }

                return string.Empty;
            }

            // A null value throws here, because it fails the enumerable test.
            return value.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
