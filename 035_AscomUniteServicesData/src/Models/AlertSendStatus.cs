/*
 * Lists the progress and failure states of sending an alert, from NotSent (0).
 */
namespace Ascom.Unite.Services.Data.Models
{
    public enum AlertSendStatus
    {
        NotSent = 0,
        Sending = 1,
        Finished = 2,
        SendQueueFull = 3,
        DataError = 4
    }
}
