/*
 * Obsolete notification type codes, kept with their explicit values 200 and 260.
 */
namespace Ascom.Unite.Services.DataContracts.Notification
{
    [System.Obsolete("These notification types have been moved into the notifier itself")]
    public enum EventManagementNotificationType
    {
        RefreshData = 200,
        ReloadDatabase = 260,
    }
}
