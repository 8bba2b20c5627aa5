/*
 * Message statuses in numbered bands: 0 to 3, then 10 and 11 for sent, and 20 for Error.
 */
namespace Ascom.Unite.Presentation.Facades.Models
{
    public enum UniteMessageStatusKindModel
    {
        Unsent = 0,
        Ok = 1,
        Accepted = 2,
        Rejected = 3,
        Sent = 10,
        SentWithConfirmation = 11,
        Error = 20
    }
}
