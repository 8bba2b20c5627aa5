/*
 * Where a numerical user id is held; None is 0, the default.
 */
namespace Ascom.Unite.Presentation.Facades.Models
{
    public enum NumericalUserIdAttributeContainerModel
    {
        None,
        EmployeeID,
        EmployeeNumber
    }
}
