/*
 * Supplies localized text to WPF bindings in one direction only.
 */
namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Converters
{
    using System;
    using System.Globalization;
    using System.Resources;
    using System.Threading;
    using System.Windows.Data;

    using Ascom.Unite.Presentation.Facades.Extensions;

    /// <summary>
    /// One-way converter that looks the parameter up as a key in this assembly's localization resources.
    /// </summary>
    public class LocalizationConverter : IValueConverter
    {
        /// <summary>
        /// Built once over this assembly's LocalizationResource resources and shared by every
        /// instance.
        /// </summary>
        private static readonly ResourceManager ResourceManager = new ResourceManager(typeof(Resources.LocalizationResource).FullName, typeof(LocalizationConverter).Assembly);

        public virtual object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The bound value and culture are not used; only the parameter serves as the key, so a
            // binding must supply a non-null ConverterParameter, because ToString is called on it.
            // Derived classes can override this method.
            return ResourceManager.GetStringSafe(parameter.ToString());
        }

        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
