/*
 * Lists a receiver's response to an alert: Accepted (0) or Rejected (1).
 */
namespace Ascom.Unite.Services.Data.Models
{
    public enum AlertResponseStatus
    {
        Accepted = 0,
        Rejected = 1
    }
}
