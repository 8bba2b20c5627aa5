namespace Ascom.Unite.Presentation.Users.Converters
{
    using System;
    using System.Windows.Data;

    /// <summary>
    /// The <see cref="GetHashStringFromValueConverter"/> is a converter extension.
    /// It is used to convert an object to a hashcode string.
    /// The converter is one-way and should be used from source to target.
    /// It is used for binding DataTrigger in styles of TabItems is a TabControl because the same style is used for all TabItems in the control.
    /// </summary>
    public class GetHashStringFromValueConverter : IValueConverter
    {
        /// <summary>
        /// Gives each bound object its hash code as text so one shared tab item style can tell
        /// items apart in a data trigger.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null value throws, so the binding source must always be set.
            if (value == null)
            {
                throw new ArgumentNullException();
            }

            return value.GetHashCode().ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException("This converter is only intended for one way conversion.");
        }
    }
}
