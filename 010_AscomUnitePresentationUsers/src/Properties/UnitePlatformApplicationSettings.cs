using System.Linq;
using Ascom.Unite.Services.Commands.DataContracts;

namespace Ascom.Unite.Presentation.Users.ViewModels
{
    /// <summary>
    /// Keys of the "uniteadmin" application settings the user details read.
    /// </summary>
    internal sealed class UnitePlatformApplicationSettings
    {
        public static UnitePlatformApplicationSettings Default { get; } = new UnitePlatformApplicationSettings();

        public string PredefinedAccessRightsMode => nameof(PredefinedAccessRightsMode);

        public string PredefinedAccessRightsCompatibilityMode => nameof(PredefinedAccessRightsCompatibilityMode);
    }

    internal static class ApplicationSettingCategoryExtensions
    {
        /// <summary>
        /// The text value of the category's setting with the given key, or the default when the
        /// category has no such setting or it holds no text.
        /// </summary>
        public static string GetValue(this ApplicationSettingCategoryContract category, string defaultValue, string settingKey)
        {
            var value = category.Settings?.FirstOrDefault(setting => setting.SettingKey == settingKey)?.StringValue;
            return string.IsNullOrEmpty(value) ? defaultValue : value;
        }
    }
}
