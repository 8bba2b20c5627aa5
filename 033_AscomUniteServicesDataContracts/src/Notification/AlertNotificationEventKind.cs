/*
 * Stages of sending an alert notification, numbered 0 to 7, with ErrorSending taking 0, the enum
 * default.
 */
namespace Ascom.Unite.Services.DataContracts.Notification
{
    public enum AlertNotificationEventKind
    {
        ErrorSending = 0,
        Sending = 1,
        AcceptedByModule = 2,
        AddressRedirected = 3,
        DeliveredToAddress = 4,
        AddressFinished = 5,
        SendingFinished = 6,
        ResponseReceived = 7,
    }
}
