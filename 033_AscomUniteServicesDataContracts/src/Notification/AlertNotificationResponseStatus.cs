/*
 * The recipient's answer to an alert; Accepted is 0, the default value.
 */
namespace Ascom.Unite.Services.DataContracts.Notification
{
    public enum AlertNotificationResponseStatus
    {
        Accepted = 0,
        Rejected = 1,
    }
}
