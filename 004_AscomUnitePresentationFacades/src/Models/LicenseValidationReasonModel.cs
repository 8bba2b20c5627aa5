/*
 * License validation reasons, numbered 0 to 2; None is 0 and so the default.
 */
namespace Ascom.Unite.Presentation.Facades.Models
{
    public enum LicenseValidationReasonModel
    {
        None,
        SoftwareType,
        SiteNotFound
    }
}
