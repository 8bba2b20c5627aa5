/*
 * Names the global setting keys, which are feature switches plus the call connect service URL.
 */
namespace Ascom.Unite.EventView.Presentation.Models
{
    public enum GlobalSettingTypeEnumModel
    {
        /// <summary>
        /// Values are implicit, counting from 0 in declaration order.
        /// </summary>
        EnableDismiss,

        EnableRtls,

        CallConnectServiceUrl,

        ShowTimeAccepted,

        EnableAcceptorReminders,

        AllowDispatchToAnyLevel,

        AllowStartAutomaticRedirectionAtUserSelectedLevel,

        ShouldPassAuthenticationHeaderCallConnect,
    }
}
