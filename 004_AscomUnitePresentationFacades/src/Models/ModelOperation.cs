/*
 * Model operation states; None is 0, the default, then Adding through Cancelled as 1 to 4.
 */
namespace Ascom.Unite.Presentation.Facades.Models
{
    public enum ModelOperation
    {
        None,
        Adding,
        Updating,
        Faulted,
        Cancelled
    }
}
