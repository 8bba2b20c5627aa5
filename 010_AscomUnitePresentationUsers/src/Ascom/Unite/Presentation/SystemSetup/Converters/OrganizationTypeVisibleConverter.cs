/*
 * Shows an element only for a user-organization row whose organization is neither a Site nor a
 * SubProject; a null value or a value of any other type collapses it, so such rows take up no
 * layout space.
 */
namespace Ascom.Unite.Presentation.SystemSetup.Converters
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;

    public class OrganizationTypeVisibleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var model = value as Ascom.Unite.Presentation.Users.Models.UserOrganizationModel;
            bool visible = false;
            if (model != null)
            {
                visible = model.Organization.Kind != Ascom.Unite.Presentation.Facades.Models.OrganizationKindModel.Site && model.Organization.Kind != Ascom.Unite.Presentation.Facades.Models.OrganizationKindModel.SubProject;
            }

            return visible ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way only: pushing a value back from the view raises NotSupportedException.
            throw new NotSupportedException();
        }
    }
}
