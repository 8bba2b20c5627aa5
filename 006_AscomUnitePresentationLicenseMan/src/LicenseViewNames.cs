/*
 * Holds the view name that the widget's navigation URI points to.
 */
namespace Ascom.Unite.Presentation.LicenseManagement
{
    public static class LicenseViewNames
    {
        public const string LicenceManagementMain = @"LicenseManagementMain";
    }
}
