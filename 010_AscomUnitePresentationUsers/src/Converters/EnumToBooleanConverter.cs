/*
 * Decides whether a section of the user details view is enabled, from the view model's current
 * mode and a section name passed as the ConverterParameter. It is a fixed table of mode and
 * section pairs. Only edit modes enable more than the user information section, and an unknown
 * section name is always disabled.
 */
namespace Ascom.Unite.Presentation.Users.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Data;
    using Ascom.Unite.Presentation.Users.ViewModels;

    /// <summary>
    /// This converter determine wether the element is enabled or not.
    /// </summary>
    public class EnumToBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A value that is not a ModeEnum, including null, falls back to the enum's zero value,
            // so its outcome depends on which member has that value.
            UserDetailsViewModel.ModeEnum mode = value is UserDetailsViewModel.ModeEnum modeEnum ? modeEnum : default;

            switch (mode)
            {
                // Without a site every section is disabled, and the parameter is not read, so a
                // null parameter does not throw here.
                case UserDetailsViewModel.ModeEnum.NoSite:
                    return false;
                case UserDetailsViewModel.ModeEnum.CreateNormal:
                    // Section names match exactly and are case-sensitive; in this and the other
                    // modes a null parameter throws on ToString.
                    switch (parameter.ToString())
                    {
                        case "UserInformation":
                            return true;
                        case "OrganizationAndRole":
                            return false;
                        case "UserAccount":
                            return false;
                        case "DevicesAndNumbers":
                            return false;
                        case "AccessRights":
                            return false;
                        case "AccessGroups":
                            return false;
                        case "CompetenceCredentials":
                            return false;
                        default:
                            return false;
                    }

                // Creating a unit gives the same result as a normal create: only the user
                // information section is enabled.
                case UserDetailsViewModel.ModeEnum.CreateUnit:
                    switch (parameter.ToString())
                    {
                        case "UserInformation":
                            return true;
                        case "OrganizationAndRole":
                            return false;
                        case "UserAccount":
                            return false;
                        case "DevicesAndNumbers":
                            return false;
                        case "AccessRights":
                            return false;
                        case "AccessGroups":
                            return false;
                        case "CompetenceCredentials":
                            return false;
                        default:
                            return false;
                    }

                // Normal editing enables all seven named sections; for example, "AccessGroups"
                // gives true, and an unlisted name still gives false.
                case UserDetailsViewModel.ModeEnum.EditNormal:
                    switch (parameter.ToString())
                    {
                        case "UserInformation":
                            return true;
                        case "OrganizationAndRole":
                            return true;
                        case "UserAccount":
                            return true;
                        case "DevicesAndNumbers":
                            return true;
                        case "AccessRights":
                            return true;
                        case "AccessGroups":
                            return true;
                        case "CompetenceCredentials":
                            return true;
                        default:
                            return false;
                    }

                // Editing a unit enables only the user information and user account sections, so
                // "UserAccount" gives true and "DevicesAndNumbers" gives false.
                case UserDetailsViewModel.ModeEnum.EditUnit:
                    switch (parameter.ToString())
                    {
                        case "UserInformation":
                            return true;
                        case "OrganizationAndRole":
                            return false;
                        case "UserAccount":
                            return true;
                        case "DevicesAndNumbers":
                            return false;
                        case "AccessRights":
                            return false;
                        case "AccessGroups":
                            return false;
                        case "CompetenceCredentials":
                            return false;
                        default:
                            return false;
                    }

                // Any other mode value, such as an undefined number cast to the enum, disables
                // everything.
                default:
                    return false;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
