/*
 * Builds the tooltip text for a competence title: the localized level label, a space, then the
 * title's Level, so a level of 3 reads as the label followed by " 3".
 */
namespace Ascom.Unite.Presentation.Users.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Data;
    using Ascom.Unite.Presentation.Facades.Models;
    using Ascom.Unite.Presentation.Users.Resources;

    public class CompetenceTitleTooltipConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var titleModel = value as CompetenceTitleModel;

            // Any value that is not a CompetenceTitleModel, including null, gives an empty
            // tooltip.
            if (titleModel is null)
            {
                return string.Empty;
            }

            return $"{LocalizationResource.Titles_TitleInformation_Level} {titleModel.Level}";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
