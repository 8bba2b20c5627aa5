/*
 * One-way WPF converter that shows a single Version, or the highest non-null Version of a
 * sequence, as text. The field count is taken from the parameter but capped by the fields the
 * version defines.
 */
namespace Ascom.Unite.Presentation.SystemSetup.Converters
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Data;

    /// <summary>
    /// Shows the highest of the given versions with as many fields as the parameter says (e.g. 3 gives "7.2.1").
    /// </summary>
    public class VersionConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // An empty or all-null sequence becomes a single null through DefaultIfEmpty, so Max
            // gives null and the result is an empty string.
            var version = value is IEnumerable<Version> versions ? versions.Where(item => item != null).DefaultIfEmpty().Max() : value as Version;
            if (version == null)
            {
                return string.Empty;
            }

            var fieldCount = parameter == null ? 4 : System.Convert.ToInt32(parameter, CultureInfo.InvariantCulture);
            return version.ToString(Math.Min(fieldCount, version.Revision >= 0 ? 4 : version.Build >= 0 ? 3 : 2));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
