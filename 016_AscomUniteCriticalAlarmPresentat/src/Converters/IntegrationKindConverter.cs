/*
 * Provides a one-way WPF binding converter that shows an integration kind as display text.
 */
namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Converters
{
    using System;
    using System.Globalization;
    using System.Resources;
    using System.Windows.Data;

    using Ascom.Unite.Presentation.Facades.Models;

    /// <summary>
    /// Gives the display text of an integration kind: its localized text where the resources hold one, else its name.
    /// </summary>
    public class IntegrationKindConverter : IValueConverter
    {
        /// <summary>
        /// Reads this assembly's LocalizationResource strings and is shared by every instance.
        /// </summary>
        private static readonly ResourceManager ResourceManager = new ResourceManager(typeof(Resources.LocalizationResource).FullName, typeof(IntegrationKindConverter).Assembly);

        public object Convert(IntegrationKindModel kind)
        {
            // The key is built from the kind's first declared enum name: a kind first declared as
            // Telligence looks up IntegrationKindModel_Telligence. A null lookup falls back to
            // that same name, and the lookup always uses the current UI culture.
            return ResourceManager.GetString("IntegrationKindModel_" + IntegrationKindDataContractConverter.Name(kind), CultureInfo.CurrentUICulture) ?? IntegrationKindDataContractConverter.Name(kind);
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Values that are not an integration kind, null included, pass through unchanged; the
            // culture argument is not used.
            return value is IntegrationKindModel kind ? Convert(kind) : value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
