/*
 * Multicast status kinds Ok, Pending and Error, numbered 0 to 2, so Ok is the default.
 */
namespace Ascom.Unite.Presentation.Facades.Models
{
    public enum MessagingGroupMulticastStatusKindModel
    {
        Ok,
        Pending,
        Error
    }
}
