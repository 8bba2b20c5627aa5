namespace Ascom.Unite.Presentation.Users.Converters
{
    using System;
    using System.Globalization;
    using System.Reflection;
    using System.Resources;
    using System.Threading;
    using System.Windows.Data;

    /// <summary>
    /// The <see cref="LocalizationConverter"/> is a converter.
    /// It is used to convert a resource
    /// The converter is one-way and should be used from source to target.
    /// </summary>
    public class LocalizationConverter : IValueConverter
    {
        /// <summary>
        /// Created once and shared, looking up strings in the resources embedded in this assembly.
        /// </summary>
        private static readonly ResourceManager ResourceManager = new ResourceManager(typeof(Resources.LocalizationResource).FullName, Assembly.GetExecutingAssembly());

        /// <summary>
        /// The parameter is the resource key and the bound value is ignored, so the text depends
        /// only on the key.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Uses the thread's UI culture instead of the binding culture, and a null parameter
            // throws.
            return ResourceManager.GetString(parameter.ToString(), Thread.CurrentThread.CurrentUICulture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
