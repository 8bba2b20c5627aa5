/*
 * Treats call connect as enabled only when the global settings hold a service URL that is not
 * blank.
 */
using System.Linq;

namespace Ascom.Unite.EventView.Presentation.Models
{
    public static class GlobalSettingsModelExtensions
    {
        public static bool IsCallConnectEnabled(this GlobalSettingsModel globalSettingsModel)
        {
            // A missing key gives null, and a duplicated key makes SingleOrDefault throw.
            var callConnect = globalSettingsModel.Settings.SingleOrDefault(s => s.Key == GlobalSettingTypeEnumModel.CallConnectServiceUrl);
            return callConnect != null && !string.IsNullOrWhiteSpace(callConnect.Value);
        }
    }
}
