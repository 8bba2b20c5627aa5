/*
 * Licensing roles, numbered 0 to 2; None is 0, so an unset role reads as None.
 */
namespace Ascom.Unite.Presentation.Facades.Models
{
    public enum LicensingRoleModel
    {
        None,
        Client,
        Server
    }
}
